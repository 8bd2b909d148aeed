/*
 * Holds the shared property editor categories as static values, each built once with a resource
 * name and an Index: SizeAndPosition 0, Shape and Canvas 10, Text 20, Layout 1000.
 */
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Controls.Design
{
	public static class PropertyEditorCategories
	{
		public static EditablePropertyCategory Shape
		{
			get
			{
				return _Shape;
			}
		}
		private static readonly EditablePropertyCategory _Shape = new EditablePropertyCategory()
		{
			Name = SR.Shape,
			Index = 10,
		};

		public static EditablePropertyCategory Layout
		{
			get
			{
				return _Layout;
			}
		}
		private static readonly EditablePropertyCategory _Layout = new EditablePropertyCategory()
		{
			Name = SR.Layout,
			Index = 1000,
		};

		/// <summary>
		/// Canvas, Text and SizeAndPosition expose their backing fields publicly as well, so the
		/// field and the property give the same value.
		/// </summary>
		public static readonly EditablePropertyCategory _Canvas = new EditablePropertyCategory()
		{
			Name = SR.Canvas,
			Index = 10,
		};
		public static EditablePropertyCategory Canvas { get { return _Canvas; } }

		public static readonly EditablePropertyCategory _Text = new EditablePropertyCategory()
		{
			Name = SR.Text,
			Index = 20,
		};
		public static EditablePropertyCategory Text { get { return _Text; } }

		public static readonly EditablePropertyCategory _SizeAndPosition = new EditablePropertyCategory()
		{
			Name = SR.SizeAndPosition,
			Index = 0,
		};
		public static EditablePropertyCategory SizeAndPosition { get { return _SizeAndPosition; } }
	}
}
