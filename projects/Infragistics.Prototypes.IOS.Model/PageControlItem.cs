using System;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.IOS.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class PageControlItem : ButtonBarItem
	{
		public PageControlButtons PageControlButtons
		{
			get
			{
				return (IOS.Model.PageControlButtons)ParentElement;
			}

		}

		/// <summary>
		/// The <see cref="DataType"/> that represents this <see cref="DataObject"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance;
		
		static PageControlItem()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model", "PageControlItem",  DataTypeKind.CompositeType, typeof(  PageControlItem ),  typeof(ButtonBarItem), null, new Func<Infragistics.Models.Data.DataType, object>( t => new PageControlItem() ), null, (Infragistics.Models.Data.Serialization.DataSerializer)null );
			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );

			var metadata_0 = new DesignMetadata()
				{
					DisplayInToolbox = false
,
					ResizeDirection = ResizeDirections.None
,
					IsMovable = false
,
					IsSelectable = false
,
					IsCollapsable = false
,
					TextProperty = ButtonBarItem.TextProperty
,
					IsSubSelectable = true
,
					CanDropInAnotherParentInElementsAndLayers = false

				};
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata_0);

		}

		public PageControlItem() : base() { }

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}


	}
}
