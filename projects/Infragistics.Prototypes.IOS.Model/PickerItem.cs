/*
 * Registers the base picker item as a subtype of Item. Its design metadata marks items as not
 * selectable as a whole but sub-selectable and unable to define interactions, with their text
 * edited through Item.TextProperty. The base Picker creates these items in its default CreateItem.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Model
{
	public class PickerItem : Item
	{
		#region Fields
		public static readonly DataType DataTypeInstance;
		#endregion //Fields

		#region Constructors
		static PickerItem()
		{
			// No member loader is passed, so the item adds no data members beyond those of Item.
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model", "PickerItem", DataTypeKind.Object, typeof( PickerItem ), typeof( Item ), null, t => new PickerItem(), null, null );

			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
			DesignMetadata metadata = new DesignMetadata();
			metadata.IsSelectable = false;
			metadata.IsCollapsable = false;
			metadata.ControlName = SR.ItemControlName;
			metadata.IsSubSelectable = true;
			metadata.CanDefineInteractions = false;
			metadata.TextProperty = Item.TextProperty;
			DataObjectImpl.AddMetadata( DataTypeInstance, metadata );
		}

		public PickerItem()
		{
		}
		#endregion //Constructors

		#region Methods
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion //Methods
	}
}
