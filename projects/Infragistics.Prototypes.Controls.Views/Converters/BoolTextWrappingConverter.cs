using System.Windows;
using Infragistics.Models.Data.Bindings;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a converter that can convert boolean values to TextWrapping values and vice versa.
    /// </summary>
    public class BoolTextWrappingConverter : DataConverter<bool, TextWrapping>
    {
        #region Public

        /// <summary>
        /// Converts a bool value to TextWrapping value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override TextWrapping Convert(bool value, IConvertContext context)
        {
            // Only Wrap maps back to true. Any other TextWrapping value converts back to false.
            return value ? TextWrapping.Wrap : TextWrapping.NoWrap;
        }

        /// <summary>
        /// Converts a TextWrapping value to a bool value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override bool ConvertBack(TextWrapping value, IConvertContext context)
        {
            return value == TextWrapping.Wrap;
        }
        #endregion
    }
}
