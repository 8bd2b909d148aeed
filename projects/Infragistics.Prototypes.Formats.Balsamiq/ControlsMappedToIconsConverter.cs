/*
 * Copies the "icon" attribute into the target's CatalogId. The key must exist and the target must
 * be an Icon.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ControlsMappedToIconsConverter : BalsamiqControlConverter
    {
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var icon = properties["icon"];

            var control = targetObject as Icon;

            control.CatalogId = icon;
        }
    }
}
