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
			DataTypeInstance, "HorizontalAlignment", Primitives.HorizontalAlignmentDataType.Instance, HorizontalAlignment.Left, DataPropertyFlags.Extension);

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
		public static readonly DataProperty MarginExtensionProperty = DataProperty.Create(DataTypeInstance, "Margin", Primitives.ThicknessDataType.Instance, new Thickness(0), DataPropertyFlags.Extension);

		/// <summary>
		/// Whether the designer shows an element that its form factor visibility hides.
		/// </summary>
		public static readonly DataProperty IgnoreFormFactorVisibilityExtensionProperty = Extension("IgnoreFormFactorVisibility", typeof(bool), false);

		/// <summary>
		/// The space between the contents of side by side columns (the visual container's default, 30), and the space between
		/// the container's vertical borders and its rows.
		/// </summary>
		public static readonly DataProperty GutterProperty = DataProperty.Create(DataTypeInstance, "Gutter", typeof(int), 30),
			PaddingProperty = DataProperty.Create(DataTypeInstance, "Padding", Primitives.ThicknessDataType.Instance, new Thickness(0));

		private int _gutter = 30;
		private Thickness _padding;

		public int Gutter
		{
			get { return _gutter; }
			set { if (_gutter != value) DataObjectImpl.SetValue(this, GutterProperty, value, null, ref _gutter); }
		}

		public Thickness Padding
		{
			get { return _padding; }
			set { if (_padding != value) DataObjectImpl.SetValue(this, PaddingProperty, value, null, ref _padding); }
		}

		public static bool GetIgnoreFormFactorVisibility(DataObject obj)
		{
			return (bool)IgnoreFormFactorVisibilityExtensionProperty.GetValue(obj);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == GutterProperty) return Gutter;
			if (prop == PaddingProperty) return Padding;
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == GutterProperty) Gutter = (int)value;
			else if (prop == PaddingProperty) Padding = (Thickness)value;
			else base.SetValue(prop, value);
		}

		protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteInt(GutterProperty, _gutter);
			writer.WriteObject(PaddingProperty, _padding);
			base.WriteValues(writer);
		}

		private static DataProperty Extension(string name, System.Type type, object defaultValue)
		{
			return DataProperty.Create(DataTypeInstance, name, type, defaultValue, DataPropertyFlags.Extension);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.AddRange(new DataMember[] { HorizontalAlignmentExtensionProperty, SpanXsExtensionProperty, SpanSmExtensionProperty, SpanMdExtensionProperty,
				SpanLgExtensionProperty, OffsetXsExtensionProperty, OffsetSmExtensionProperty, OffsetMdExtensionProperty, OffsetLgExtensionProperty,
				VisibilityXsExtensionProperty, VisibilitySmExtensionProperty, VisibilityMdExtensionProperty, VisibilityLgExtensionProperty, MarginExtensionProperty,
				IgnoreFormFactorVisibilityExtensionProperty, GutterProperty, PaddingProperty });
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

		public static Thickness GetMargin(DataObject obj)
		{
			return (Thickness)MarginExtensionProperty.GetValue(obj);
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
