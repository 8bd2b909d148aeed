using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.UX.Interfaces;
using Infragistics.Prototypes.Extensions.Portable;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views 
{
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class AnnotationsLayer : Layer
	{
		public static new readonly DataType DataTypeInstance;

		static AnnotationsLayer()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "AnnotationsLayer", DataTypeKind.Class, typeof(AnnotationsLayer), typeof(Layer), (Type[])null, new Func<DataType, object>(t => new AnnotationsLayer()), (Action<DataType, DataCollection<DataMember>>)null, (DataSerializer)null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DesignMetadata design = new DesignMetadata();
			design.IsDropSupported = false;
			design.DisplayInToolbox = false;
			design.SupportsLayering = true;
			design.IsCollapsable = false;
			design.ControlName = "ANNOTATIONS";
			design.BlocksElementsDroppedOverContainers = false;
			design.CanDragInElementsAndLayers = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, design);
		}

		public AnnotationsLayer()
		{
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}	
}
