/*
 * Copies the Balsamiq "icon" property into the target Icon's CatalogId. The target must be an Icon
 * and the "icon" key must exist.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ControlsMappedToIconsConverter : BalsamiqControlConverter
    {
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var iconId = properties["icon"];
            var icon = targetObject as Icon;

            icon.CatalogId = iconId;
        }
    }
}
