/*
 * Exposes a tree item's icon to the contextual property editor as one composite Data value made of
 * catalog id, visibility and color. GetValue reads ShowIcon and, when present, the Icon into Data.
 * SetValue writes it back: an empty catalog id removes the item's Icon, and otherwise the Icon is
 * created or updated. ConvertFrom returns its input unchanged, and Data compares equal only when
 * all three fields match.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class TreeItemIconEditableProperty : EditablePropertyBase
    {
        public const string TreeItemIconEditablePropertyName = "TreeItemIconEditableProperty";

        public override string Name
        {
            get
            {
                return "TreeItemIcon";
            }
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(Data);
            }
        }

        public override bool IsDefinedFor(object obj)
        {
            // Applies only to TreeItem instances; GetValue and SetValue cast their argument to
            // TreeItem.
            return obj is TreeItem;
        }

        public override object ConvertFrom(object value, MetadataService metadataService)
        {
            return value;
        }

        public override object GetValue(object obj)
        {
            var treeItem = (TreeItem)obj;

            // With no Icon of its own, only IsVisible is set, leaving CatalogId and Color null.
            if (treeItem.Icon == null)
            {
                return new Data
                {
                    IsVisible = treeItem.ShowIcon
                };
            }
            else
            {
                return new Data
                {
                    CatalogId = treeItem.Icon.CatalogId,
                    IsVisible = treeItem.ShowIcon,
                    Color = treeItem.Icon.Color
                };
            }
        }

        public override void SetValue(object obj, object value)
        {
            var treeItem = (TreeItem)obj;
            var data = (Data)value;
            // ShowIcon is written first, so it takes effect even when the Icon is removed just
            // below.
            treeItem.ShowIcon = data.IsVisible;

            // A null or empty catalog id removes the item's Icon, and any color in the data is
            // discarded.
            if (string.IsNullOrEmpty(data.CatalogId))
            {
                treeItem.Icon = null;
                return;
            }

            if (treeItem.Icon == null)
            {
                treeItem.Icon = new Icon
                {
                    CatalogId = data.CatalogId
                };
            }
            else
            {
                treeItem.Icon.CatalogId = data.CatalogId;
                // When an existing Icon is reused, its Path is cleared along with the new catalog
                // id.
                treeItem.Icon.Path = string.Empty;
            }

            if (data.Color.HasValue)
            {
                treeItem.Icon.Color = data.Color.Value;
            }
            else
            {
                // A null color resets Icon.ColorProperty on the icon rather than assigning a
                // color.
                Icon.ColorProperty.Reset(treeItem.Icon);
            }
        }

        public struct Data
        {
            public string CatalogId;
            public bool IsVisible;
            public Color? Color;

            public static bool operator ==(Data value1, Data value2)
            {
                return value1.CatalogId == value2.CatalogId && value1.IsVisible == value2.IsVisible && value1.Color == value2.Color;
            }

            public static bool operator !=(Data value1, Data value2)
            {
                return !(value1 == value2);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                else
                {
                    return obj is Data && (Data)obj == this;
                }
            }

            public override int GetHashCode()
            {
                // The catalog id and color hashes are summed and then negated when IsVisible is
                // false. Equal Data always hash alike; a sum of 0 gives the same hash in both
                // visibility states.
                int hashCode = (CatalogId != null ? CatalogId.GetHashCode() : 0) + (Color.HasValue ? Color.GetHashCode() : 0);
                return IsVisible ? hashCode : -hashCode;
            }
        }
    }
}
