/*
 * Exposes a TreeItem's icon as one editable property. GetValue packs the catalog id, the ShowIcon
 * flag and the colour into a Data value, and SetValue unpacks a Data value back onto the item,
 * creating, updating or removing its Icon as needed. Data has value equality over all three
 * fields.
 */
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class TreeItemIconEditableProperty : EditablePropertyBase
    {
        public const string TreeItemIconEditablePropertyName = "TreeItemIconEditableProperty";

        public override string Name
        {
            get { return "TreeItemIcon"; }
        }

        public override System.Type PropertyType
        {
            get { return typeof(Data); }
        }

        public override bool IsDefinedFor(object obj)
        {
            return obj is TreeItem;
        }

        public override object ConvertFrom(object value, IMetadataService metadataService)
        {
            // The incoming value is returned unchanged, so callers must already pass a Data
            // instance for SetValue to cast.
            return value;
        }

        public override object GetValue(object obj)
        {
            TreeItem ti = (TreeItem)obj;
            // An item without an icon yields Data with a null CatalogId and a null Color, carrying
            // only the visibility flag.
            if (ti.Icon == null)
                return new Data { IsVisible = ti.ShowIcon };

            return new Data { CatalogId = ti.Icon.CatalogId, IsVisible = ti.ShowIcon, Color = ti.Icon.Color.ToNative() };
        }

        public override void SetValue(object obj, object value)
        {
            TreeItem ti = (TreeItem)obj;
            Data icon = (Data)value;
            ti.ShowIcon = icon.IsVisible;
            // A null or empty catalog id removes the icon entirely; the visibility flag is still
            // applied above.
            if (string.IsNullOrEmpty(icon.CatalogId))
                ti.Icon = null;
            else
            {
                if (ti.Icon == null)
                {
                    ti.Icon = new Icon
                    {
                        CatalogId = icon.CatalogId
                    };
                }
                else
                {
                    ti.Icon.CatalogId = icon.CatalogId;
                    // When an existing icon is reused, setting a new catalog id also clears its
                    // Path.
                    ti.Icon.Path = string.Empty;
                }

                // A null colour resets the icon's Color property instead of assigning a value.
                if (icon.Color != null)
                    ti.Icon.Color = icon.Color.Value.ToModel();
                else
                    Icon.ColorProperty.Reset(ti.Icon);
            }
        }

        public struct Data
        {
            public string CatalogId;
            public bool IsVisible;
            public Color? Color;

            public static bool operator ==(Data value1, Data value2)
            {
                // Two values are equal only when the catalog id, the visibility flag and the
                // nullable colour all match, and two null colours count as equal.
                return value1.CatalogId == value2.CatalogId
                    && value1.IsVisible == value2.IsVisible
                    && value1.Color == value2.Color;
            }

            public static bool operator !=(Data value1, Data value2)
            {
                return !(value1 == value2);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                // Boxed values of other types, and null, compare unequal.
                return obj is Data && (Data)obj == this;
            }

            public override int GetHashCode()
            {
                // Equal values always produce equal hashes because the same fields are used. For
                // example, parts hashing to 5 and 7 give 12 when visible and -12 when hidden; a
                // missing id or colour contributes 0.
                var hashCode = (CatalogId != null ? CatalogId.GetHashCode() : 0) + (Color.HasValue ? Color.GetHashCode() : 0);
                if (!IsVisible)
                {
                    hashCode = -hashCode;
                }

                return hashCode;
            }
        }
    }
}
