/*
 * Casts the control to Text and the value to string, and passes both to
 * TextPropertySetter.SetProperties.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class MarkupTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Control targetObject, object value)
        {
            new TextPropertySetter((Text)targetObject).SetProperties((string)value);
        }
    }
}
