using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// The container a bootstrap box lays its rows out in (fluid layout); it also holds the extension properties that
	/// place the elements inside its columns.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class BootstrapContainer : Container
	{
		public static new readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Controls.Bootstrap", "BootstrapContainer", DataTypeKind.CompositeType,
			typeof(BootstrapContainer), typeof(Container), null, t => new BootstrapContainer(), LoadTypeMembers, null);

		/// <summary>
		/// How an element is aligned horizontally inside its column.
		/// </summary>
		public static readonly DataProperty HorizontalAlignmentExtensionProperty = DataProperty.Create(
			DataTypeInstance, "HorizontalAlignment", typeof(HorizontalAlignment), HorizontalAlignment.Left, DataPropertyFlags.Extension);

		/// <summary>
		/// How many of the grid's columns an element spans, and by how many it is pushed right, per form factor; -1 takes the smaller form factor's value.
		/// </summary>
		public static readonly DataProperty SpanXsExtensionProperty = Extension("SpanXs", typeof(int), 12), SpanSmExtensionProperty = Extension("SpanSm", typeof(int), -1),
			SpanMdExtensionProperty = Extension("SpanMd", typeof(int), -1), SpanLgExtensionProperty = Extension("SpanLg", typeof(int), -1),
			OffsetXsExtensionProperty = Extension("OffsetXs", typeof(int), 0), OffsetSmExtensionProperty = Extension("OffsetSm", typeof(int), -1),
			OffsetMdExtensionProperty = Extension("OffsetMd", typeof(int), -1), OffsetLgExtensionProperty = Extension("OffsetLg", typeof(int), -1);

		/// <summary>
		/// Whether an element shows at each form factor.
		/// </summary>
		public static readonly DataProperty VisibilityXsExtensionProperty = Extension("VisibilityXs", typeof(BootstrapVisibility), BootstrapVisibility.Default),
			VisibilitySmExtensionProperty = Extension("VisibilitySm", typeof(BootstrapVisibility), BootstrapVisibility.Default),
			VisibilityMdExtensionProperty = Extension("VisibilityMd", typeof(BootstrapVisibility), BootstrapVisibility.Default),
			VisibilityLgExtensionProperty = Extension("VisibilityLg", typeof(BootstrapVisibility), BootstrapVisibility.Default);

		/// <summary>
		/// The element's margin inside its column.
		/// </summary>
		public static readonly DataProperty MarginExtensionProperty = Extension("Margin", typeof(Thickness), new Thickness(0));

		private static DataProperty Extension(string name, System.Type type, object defaultValue)
		{
			return DataProperty.Create(DataTypeInstance, name, type, defaultValue, DataPropertyFlags.Extension);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.AddRange(new DataMember[] { HorizontalAlignmentExtensionProperty, SpanXsExtensionProperty, SpanSmExtensionProperty, SpanMdExtensionProperty,
				SpanLgExtensionProperty, OffsetXsExtensionProperty, OffsetSmExtensionProperty, OffsetMdExtensionProperty, OffsetLgExtensionProperty,
				VisibilityXsExtensionProperty, VisibilitySmExtensionProperty, VisibilityMdExtensionProperty, VisibilityLgExtensionProperty, MarginExtensionProperty });
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		public static HorizontalAlignment GetHorizontalAlignment(DataObject obj)
		{
			return (HorizontalAlignment)HorizontalAlignmentExtensionProperty.GetValue(obj);
		}

		public static void SetHorizontalAlignment(DataObject obj, HorizontalAlignment value)
		{
			HorizontalAlignmentExtensionProperty.SetValue(obj, value);
		}

		/// <summary>
		/// Whether the element is laid out by a bootstrap container's grid rather than placed by its bounds.
		/// </summary>
		public static bool ParentHasFluidLayout(DataObject obj)
		{
			var element = obj as ViewElement;
			return element != null && element.GetFirstAncestor<BootstrapContainer>() != null;
		}

		/// <summary>
		/// Whether the element fills the width of the column it is in.
		/// </summary>
		public static bool StretchedInsideColumn(DataObject obj)
		{
			return ParentHasFluidLayout(obj) && GetHorizontalAlignment(obj) == HorizontalAlignment.Stretch;
		}
	}
}
