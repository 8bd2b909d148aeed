/*
 * Replaces an Icon's catalog id and bounds with those IconMapper builds from the "icon" property
 * at the icon's current left and top. When the mapper returns "Unknown", the icon is colored red
 * and the "color" property is not applied.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using If = Infragistics;
using Infragistics.Prototypes.Services;
using System.Windows.Media;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class IconConverter : BalsamiqControlConverter
    {
        private readonly IconMapper _iconMapper = new IconMapper();

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            Icon icon = targetObject as Icon;
            Icon generatedIcon = _iconMapper.MapIcon(properties["icon"], icon.GetBounds().Left, icon.GetBounds().Top);
            if (generatedIcon.CatalogId == "Unknown")
            {
                icon.Color = Colors.Red;
            }
            else
            {
                new BalsamiqColorConverter().ConvertAndAssign(icon, Icon.ColorProperty, "color", properties["color"]);
            }

            icon.CatalogId = generatedIcon.CatalogId;
            // Only the position is passed in, so the size comes from the mapped icon.
            icon.SetBounds(generatedIcon.GetBounds());
        }
    }
}
