using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Interactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Shapes;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedControlContent : ContainerList
	{
		/// <summary>
		/// The data type of the SegmentedControlContent.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		static SegmentedControlContent()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "SegmentedControlContent", DataTypeKind.CompositeType, typeof(SegmentedControlContent), typeof(ContainerList), null, type => new SegmentedControlContent(), null, null);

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
