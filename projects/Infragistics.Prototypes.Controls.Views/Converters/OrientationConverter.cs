using System;
using System.Windows.Controls;
using Infragistics.Models.Data.Bindings;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a converter that can convert Infragistics.Prototypes.Model.Views.Controls.Orientation values to Orientation values and vice versa
    /// </summary>
    public class OrientationConverter : DataConverter<Infragistics.Prototypes.Model.Views.Controls.Orientation, Orientation>
    {
        #region Methods
        #region Public

        /// <summary>
        /// Converts a Infragistics.Prototypes.Model.Views.Controls.Orientation to a Orientation value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override Orientation Convert(Infragistics.Prototypes.Model.Views.Controls.Orientation value, IConvertContext context)
        {
            // Horizontal stays Horizontal. Every other model value, including any value outside
            // the defined range, becomes Vertical.
            return value != Infragistics.Prototypes.Model.Views.Controls.Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>
        /// Converts a Orientation to a Infragistics.Prototypes.Model.Views.Controls.Orientation value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        /// <exception cref="NotSupportedException"></exception>
        /// <remarks>Method currently not supported.</remarks>
        public override Infragistics.Prototypes.Model.Views.Controls.Orientation ConvertBack(Orientation value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
