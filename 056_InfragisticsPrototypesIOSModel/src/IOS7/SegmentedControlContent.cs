using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Interactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Shapes;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Defines common properties for a ios7 SegmentedControlContent data object.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedControlContent : Infragistics.Prototypes.IOS.Model.SegmentedControlContent
	{
		/// <summary>
		/// The data type of the ios7 SegmentedControlContent.
		/// </summary>
		public static new readonly DataType DataTypeInstance;

		static SegmentedControlContent()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedControlContent", DataTypeKind.CompositeType, typeof(SegmentedControlContent), typeof(Infragistics.Prototypes.IOS.Model.SegmentedControlContent), null, type => new SegmentedControlContent(), null, null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var metadata = new ContainerDesignMetadata();
			metadata.Width = 320;
			metadata.Height = 350;
			metadata.ResizeDirection = ResizeDirections.All;
			metadata.DisplayInToolbox = false;
			metadata.ControlName = SR.SegmentedTabsContent;
			metadata.HideEnableDisableAllIteractionsAction = true;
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
