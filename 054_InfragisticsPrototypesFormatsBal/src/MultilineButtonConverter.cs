/*
 * Converts a two-part button from its property set. The text's first line becomes the title and
 * the remaining lines become the hint. Font styles, font size and foreground are then applied to
 * both parts, with the hint's size derived from the title size through the font size mapper.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class MultilineButtonConverter : BalsamiqControlConverter
    {
        private readonly FontSizeMapper _fontSizeMapper = new FontSizeMapper();

        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            var multilineButton = targetObject as MultilineButton;
            SetText(multilineButton, properties);
            SetFontStyles(multilineButton, properties);
            SetFontSize(multilineButton, properties);
            SetForeground(multilineButton, properties);
        }

        /// <summary>
        /// The same foreground property colors both the hint and the title.
        /// </summary>
        private void SetForeground(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            new BalsamiqColorConverter().ConvertAndAssign(multilineButton, MultilineButton.HintForegroundProperty, "foreground", properties["foreground"]);
            new BalsamiqColorConverter().ConvertAndAssign(multilineButton, MultilineButton.TitleForegroundProperty, "foreground", properties["foreground"]);
        }

        private void SetText(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            string[] lines = properties["text"].Split('\n');
            if (lines.Length > 0)
            {
                multilineButton.Title = lines[0];
            }
            if (lines.Length > 1)
            {
                // Aggregate puts a newline before every line, so Substring(1) removes the leading
                // one. For example, "Save\nAll files\nNow" gives the title "Save" and the hint
                // "All files\nNow".
                multilineButton.Hint = lines.Skip(1).Aggregate(string.Empty, (current, add) => current + "\n" + add).Substring(1);
            }
        }

        private void SetFontSize(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            string fontSizeString;
            int fontSize;
            // Both sizes change only when a size property exists and parses as an integer;
            // otherwise the button keeps its sizes.
            if (properties.TryGetValue("size", out fontSizeString) && int.TryParse(fontSizeString, out fontSize))
            {
                multilineButton.TitleFontSize = fontSize;
                multilineButton.HintFontSize = _fontSizeMapper.MapFontSize(fontSize);
            }
        }

        private void SetFontStyles(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            string isCorrespondingStyleSetStr;
            foreach (var styleType in new[] { "bold", "italic", "underline" })
            {
                // A style applies only when its property equals "true", ignoring case. Its name is
                // then parsed, ignoring case, into the matching style flag.
                if (properties.TryGetValue(styleType, out isCorrespondingStyleSetStr) && string.Compare(isCorrespondingStyleSetStr, "true", System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Model.Views.Controls.FontStyle fontStyle;
                    if (Infragistics.Prototypes.Model.Views.Controls.FontStyle.TryParse(styleType, true, out fontStyle))
                    {
                        // Styles are combined with OR, so flags already set on the button are kept
                        // and several styles can stack.
                        multilineButton.TitleFontStyle |= fontStyle;
                        multilineButton.HintFontStyle |= fontStyle;
                    }
                }
            }
        }
    }
}
