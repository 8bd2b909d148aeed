/*
 * Replaces a list box's items with one item per line of the given text, removing markup from each
 * line. Existing items are cleared first, so repeated calls do not accumulate.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ListBoxTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Model.Views.Control targetObject, object value)
        {
            var values = value.ToString();

            var list = targetObject as ListBox;

            list.Items.Clear();
            list.Items.AddRange(values.Split('\n').Select(v => new Model.Views.Controls.Item() { Text = new MarkupRemover().RemoveAll(v) }));
        }
    }
}
