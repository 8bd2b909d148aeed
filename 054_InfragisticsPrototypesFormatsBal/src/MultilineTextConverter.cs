/*
 * Splits a text value into lines and writes the first to the button's title, which is always made
 * bold, and the second, when present, to its hint; later lines are discarded.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class MultilineTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, object value)
        {
            string lines = value.ToString();
            // A direct cast, so a target of any other type throws instead of yielding null.
            var multilineButton = (MultilineButton)targetObject;
            string[] titleAndHint = lines.Split('\n');
            multilineButton.Title = titleAndHint[0];
            multilineButton.TitleFontStyle = Model.Views.Controls.FontStyle.Bold;
            if (titleAndHint.Length > 1)
            {
                multilineButton.Hint = titleAndHint[1];
            }
        }
    }
}
