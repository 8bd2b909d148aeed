/*
 * Turns a string and font settings into a Size by letting a TextBlock lay out the text, mapping
 * the model's FontStyle to the platform's through FontStyleConverter.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls.Views.Bindings.Converters;
using Infragistics.Prototypes.Model.Views.Controls;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
using FontStyleConverter = Infragistics.Prototypes.Controls.Views.Bindings.Converters.FontStyleConverter;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Measures text by building an unparented TextBlock with the given font and reading its actual
    /// size.
    /// </summary>
    public class CharacterWidthMapper
    {
        /// <summary>
        /// The result is whatever ActualWidth and ActualHeight report for the block, and family is
        /// passed unchanged to a new FontFamily.
        /// </summary>
        public Size Measure(string str, string family, FontStyle style, double size)
        {
            var textSize = new Size();
            // The text is set last, after all font properties.
            var textBlock = new TextBlock{ FontFamily = new System.Windows.Media.FontFamily(family), FontSize = size, FontStyle = new FontStyleConverter().Convert(style, null), Text = str};
            textSize.Height = textBlock.ActualHeight;
            textSize.Width = textBlock.ActualWidth;
            return textSize;
        }
    }
}
