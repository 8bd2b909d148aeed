using System;
using Infragistics.Models.Data.Bindings;
using System.Windows;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a converter that magagess double to CornerRadious conversions.
    /// </summary>
    public class DoubleCornerRadiusConverter : DataConverter<double, CornerRadius>
    {
        #region Methods
        #region Public
        /// <summary>
        /// Converts a double value to a CornerRadius.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override CornerRadius Convert(double value, IConvertContext context)
        {
            // Zero and positive values give a uniform radius. Negative values, and NaN because it
            // fails the comparison, throw NotSupportedException.
            if (value >= 0)
            {
                return new CornerRadius(value);
            }
            throw new NotSupportedException();
        }
        /// <summary>
        /// Converts a CornerRadius to a double value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override double ConvertBack(CornerRadius value, IConvertContext context)
        {
            throw new NotSupportedException();
        } 
        #endregion
        #endregion
    }
}
