using System;
using System.ComponentModel;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.IOS.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class PageControlContent : ContainerList
	{

		/// <summary>
		/// The <see cref="DataType"/> that represents this <see cref="DataObject"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance;
		
		static PageControlContent()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model", "PageControlContent",  DataTypeKind.CompositeType, typeof(  PageControlContent ),  typeof(ContainerList), null, new Func<Infragistics.Models.Data.DataType, object>( t => new PageControlContent() ), null, (Infragistics.Models.Data.Serialization.DataSerializer)null );
			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );

			var metadata_0 = new ControlDesignMetadata()
				{
					Width = 320.0
,
					Height = 350.0
,
					ResizeDirection = ResizeDirections.All
,
					DisplayInToolbox = false
,
					Fixed = true
,
					ControlName = SR.PageControlContent

				};
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata_0);

		}

		public PageControlContent() : base() { }

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}


	}
}
