using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Defines common properties for a ios7 SegmentedToggleItem data object.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedToggleItem : Infragistics.Prototypes.IOS.Model.SegmentedToggleItem
	{
		/// <summary>
		/// The data type of the ios7 SegmentedToggleItem.
		/// </summary>
		public static new readonly DataType DataTypeInstance;

		static SegmentedToggleItem()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedToggleItem", DataTypeKind.CompositeType, typeof(SegmentedToggleItem), typeof(Infragistics.Prototypes.IOS.Model.SegmentedToggleItem), null, type => new SegmentedToggleItem(), null, null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var metadata = new DesignMetadata();
			metadata.DisplayInToolbox = false;
			metadata.ResizeDirection = ResizeDirections.None;
			metadata.IsMovable = false;
			metadata.IsSelectable = false;
			metadata.IsCollapsable = false;
			metadata.TextProperty = ButtonBarItem.TextProperty;
			metadata.IsSubSelectable = true;
			metadata.CanDropInAnotherParentInElementsAndLayers = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}

		/// <summary>
		/// Gets the data type of this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
