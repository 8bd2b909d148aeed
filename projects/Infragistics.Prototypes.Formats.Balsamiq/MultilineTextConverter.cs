/*
 * Splits text into lines for a two-part button: the first line becomes a bold title and the second
 * becomes the hint, while any further lines are dropped. Setting the title style replaces any
 * earlier style flags with Bold alone.
 */
using System;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class MultilineTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Model.Views.Control targetObject, object value)
        {
            var values = value.ToString();
            var multilineButton = (MultilineButton)targetObject;
            var paragraphs = values.Split('\n');
            multilineButton.Title = paragraphs[0];
            multilineButton.TitleFontStyle = FontStyle.Bold;
            if (paragraphs.Length > 1)
            {
                multilineButton.Hint = paragraphs[1];
            }
        }
    }
}
