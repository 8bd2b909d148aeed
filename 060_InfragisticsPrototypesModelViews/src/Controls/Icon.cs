/*
 * Adds hand-written behavior to the Icon control. Its bounds are kept square, and it supplies the
 * design-time callbacks that the generated static constructor registers: the default catalog id,
 * display text looked up in the icon catalog, and a description for IsSelected changes.
 * HasDefaultText is true only while CatalogId still holds the placeholder id that LoadDefault
 * assigns.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.UI;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.UI;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class Icon
    {
        public override bool HasDefaultText { get { return this.CatalogId == Icon.DefaultIcon; } } 

        protected override void SetControlBounds(Bounds bounds)
        {
            // The smaller side becomes both width and height, so a 40x24 request yields 24x24 at
            // the same top-left corner. The min and max limits pass through unchanged.
            Bounds squareIconBounds = Bounds.Create(
                bounds.Left, bounds.Top, Math.Min(bounds.Width, bounds.Height), Math.Min(bounds.Width, bounds.Height),
                bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false);

            Panel.SetBounds(this, squareIconBounds);
        }

        private static string GetSetDescription(DataProperty property, object value)
        {
            // Only an IsSelected change with a bool value gets a description; any other property
            // or value type returns null.
            if (property == IsSelectedProperty && value is bool)
            {
                bool isSelectedValue = (bool)value;
                return isSelectedValue == false ? SR.SetIconIsSelectedFalse : SR.SetIconIsSelectedTrue;
            }

            return null;
        }

        public const string DefaultIcon = "Placeholder";
        public const string UnknownIcon = "Unknown";

        private static void LoadDefault(DataObject obj)
        {
            Icon icon = (Icon)obj;
            icon.CatalogId = Icon.DefaultIcon;
        }

        private static string GetTextValue(DataObject obj)
        {
            Icon icon = (Icon)obj;

            IconCatalogEntry entry;
            // Falls back to Name when DisplayName is null or empty. A CatalogId missing from the
            // catalog gives empty text.
            if (IconCatalog.GetDictionaryInstance().TryGetValue(icon.CatalogId, out entry))
            {
                if (!string.IsNullOrEmpty(entry.DisplayName))
                {
                    return entry.DisplayName;
                }
                else
                {
                    return entry.Name;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        private void OnInitialized()
        {
            this.CatalogId = string.Empty;
        }
    }
}
