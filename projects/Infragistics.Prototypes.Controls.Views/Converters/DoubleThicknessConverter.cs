using System;
using System.Linq;
using Infragistics.Models.Data.Bindings;
using System.Windows;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a converter that can convert from double to Thickness value. 
    /// </summary>
    public class DoubleThicknessConverter: DataConverter<double, Thickness>
    {
        #region Methods
        #region Public
        /// <summary>
        /// Converts a double value to a thickness value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value</returns>
        public override Thickness Convert(double value, IConvertContext context)
        {
            // The same value goes to all four sides. For example, 2 becomes a Thickness of
            // 2,2,2,2.
            return new Thickness(value);
        }

        /// <summary>
        /// Converts a Thickness value to a double value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value</returns>
        public override double ConvertBack(Thickness value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
