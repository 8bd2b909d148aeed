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

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(HorizontalAlignmentExtensionProperty);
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
