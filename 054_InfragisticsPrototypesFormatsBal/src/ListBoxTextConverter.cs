/*
 * Replaces a list box's items with one item per line of the given text, with markup removed from
 * each line; existing items are cleared first, so repeated calls do not accumulate.
 */
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class ListBoxTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, object value)
        {
            string lines = value.ToString();
            var listBox = targetObject as ListBox;
            listBox.Items.Clear();
            listBox.Items.AddRange( lines.Split('\n').Select(v => new Item{Text = new MarkupRemover().RemoveAll(v)}));
        }
    }
}
