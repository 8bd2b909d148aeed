/*
 * Turns the Underline flag of the model's font style into a WPF TextDecorationCollection for a
 * one-way binding.
 */
using System;
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class FontStyleTextDecorationsConverter : DataConverter<FontStyle, TextDecorationCollection>
    {
        /// <summary>
        /// Flags are tested by masking, so Underline|Bold still yields TextDecorations.Underline,
        /// while Bold or Italic alone falls through to null.
        /// </summary>
        public override TextDecorationCollection Convert(FontStyle value, IConvertContext context)
        {
            // Returns null rather than an empty collection when Underline is not set, which clears
            // any decoration.
            return ((value & FontStyle.Underline) == FontStyle.Underline) ? TextDecorations.Underline : null;
        }

        /// <summary>
        /// Throws NotSupportedException, so bindings using this converter can only carry values
        /// from model to view.
        /// </summary>
        public override FontStyle ConvertBack(TextDecorationCollection value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
