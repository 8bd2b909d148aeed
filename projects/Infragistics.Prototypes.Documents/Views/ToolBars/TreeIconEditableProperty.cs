/*
 * Exposes a Tree's ItemsIcon to the property editor as a Data value made of a catalog id and an
 * optional native color. GetValue turns the model icon into Data, and SetValue turns Data back
 * into a new Icon with an empty Path. A null or empty catalog id clears the icon, so the empty
 * Data returned for a missing icon round-trips to no icon. ConvertFrom passes values through
 * unchanged.
 */
using System;
using System.Windows.Media;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views.Controls;
using Type = System.Type;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
	public class TreeIconEditableProperty : EditablePropertyBase {
		public const string TreeIconEditablePropertyName = "TreeIconEditableProperty";

		public override string Name {
			get {
				return "TreeIcon";
			}
		}

		public override Type PropertyType {
			get {
				return typeof(Data);
			}
		}

		/// <summary>
		/// GetValue and SetValue cast without checking, so callers must only use them on objects
		/// this accepts.
		/// </summary>
		public override bool IsDefinedFor(object obj) {
			return obj is Tree;
		}


		public override object ConvertFrom(object value, IMetadataService metadataService) {
			return value;
		}

		public override object GetValue(object obj) {
			var tree = (Tree)obj;

			if(tree.ItemsIcon == null) {
				return new Data();
			}

			return new Data(tree.ItemsIcon.CatalogId, tree.ItemsIcon.Color.ToNative());
		}

		public override void SetValue(object obj, object value) {
			var tree = (Tree)obj;
			// An unboxing cast, so a null or non-Data value throws here.
			var data = (Data)value;

			if(string.IsNullOrEmpty(data.CatalogId)) {
				tree.ItemsIcon = null;

				return;
			}

			tree.ItemsIcon = BuildIcon(data);
		}

		/// <summary>
		/// When Data has no color, the new icon keeps its default color.
		/// </summary>
		private static Icon BuildIcon(Data data) {
			var icon = new Icon {
				CatalogId = data.CatalogId,
				Path = string.Empty
			};

			if(data.Color != null) {
				icon.Color = data.Color.Value.ToModel();
			}

			return icon;
		}

		public struct Data {
			public readonly string CatalogId;

			public readonly Color? Color;

			public Data(string catalogId, Color? color) {
				this.CatalogId = catalogId;

				this.Color = color;
			}

			public static bool operator ==(Data value1, Data value2) {
				return value1.Color == value2.Color 
					&& value1.CatalogId == value2.CatalogId;
			}

			public static bool operator !=(Data value1, Data value2) {
				return !(value1 == value2);
			}

			public override bool Equals(object obj) {
				if(obj == null) {
					return false;
				}

				return obj is Data && (Data)obj == this;
			}

			/// <summary>
			/// Consistent with ==: equal fields give equal sums, and a null field contributes 0.
			/// </summary>
			public override int GetHashCode() {
				return (CatalogId != null ? CatalogId.GetHashCode() : 0)
					+ (Color != null ? Color.Value.GetHashCode() : 0);
			}
		}
	}
}
