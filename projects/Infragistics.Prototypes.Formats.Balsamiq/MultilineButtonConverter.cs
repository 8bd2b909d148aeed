/*
 * Fills a two-part button from Balsamiq properties: the first text line becomes the title and the
 * remaining lines the hint. Size, bold/italic/underline flags and foreground color are applied to
 * both parts. The four setters touch separate members, so their order does not change the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class MultilineButtonConverter : BalsamiqControlConverter
    {
        private readonly FontSizeMapper _fontSizeMapper = new FontSizeMapper();
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var multilineButton = targetObject as MultilineButton;
            SetText(multilineButton, properties);
            SetFontStyles(multilineButton, properties);
            SetFontSize(multilineButton, properties);
            SetForeground(multilineButton, properties);
        }

        private void SetForeground(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            // The same "foreground" value colors both the hint and the title.
            new BalsamiqColorConverter().ConvertAndAssign(multilineButton, MultilineButton.HintForegroundProperty, "foreground", properties["foreground"]);
            new BalsamiqColorConverter().ConvertAndAssign(multilineButton, MultilineButton.TitleForegroundProperty, "foreground", properties["foreground"]);
        }

        private void SetText(MultilineButton multilineButton, IDictionary<string,string> properties)
        {
            var paragraphs = properties["text"].Split('\n');
            if(paragraphs.Length>0)
            {
                multilineButton.Title = paragraphs[0];
            }
            if(paragraphs.Length>1)
            {
                // Every remaining line is joined with a leading newline, and Substring(1) drops
                // the first one, so "Save\nNow\nLater" gives the hint "Now\nLater".
                multilineButton.Hint = paragraphs.Skip(1).Aggregate(string.Empty, (current, add) => current + "\n" + add).Substring(1);
            }
        }

        private void SetFontSize(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            string fontSize;
            int result;

            // A missing or non-numeric "size" leaves both font sizes unchanged.
            if (properties.TryGetValue("size", out fontSize) && int.TryParse(fontSize, out result))
            {
                multilineButton.TitleFontSize = result;
                // The title uses the size as given, while the hint gets the size mapped through
                // FontSizeMapper.
                multilineButton.HintFontSize = _fontSizeMapper.MapFontSize(result);
            }
        }

        private void SetFontStyles(MultilineButton multilineButton, IDictionary<string, string> properties)
        {
            string value;
            FontStyle fontStyle;

            // Each style whose property equals "true" in any case is parsed, ignoring case, into a
            // FontStyle flag. The flag is added to both parts with OR, so flags already set are
            // kept.
            foreach (string styleName in new[] { "bold", "italic", "underline" })
            {
                if (properties.TryGetValue(styleName, out value) &&
                    string.Compare(value, "true", StringComparison.OrdinalIgnoreCase) == 0 && 
                    Enum.TryParse(styleName, true, out fontStyle))
                {
                    multilineButton.TitleFontStyle |= fontStyle;
                    multilineButton.HintFontStyle |= fontStyle;
                }
            }
        }
    }
}
