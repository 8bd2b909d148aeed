/*
 * Checks a CheckBox only when the value's text is exactly "selected" and unchecks it otherwise.
 * The cast throws for any other control.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using If = Infragistics;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class CheckBoxSelectedConverter : BalsamiqPropertyConverter
    {
		public override void ConvertAndAssign(Model.Views.Control targetObject, object value)
		{
            CheckBox checkBox = (CheckBox)targetObject;
            checkBox.IsChecked = value.ToString() == "selected";
		}
    }
}
