/*
 * Registers an iOS 7 picker item as a subtype of the base picker item with the same design
 * metadata, so the iOS 7 picker's CreateItem can hand out items that report their own data type.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using DeviceBaseModel = Infragistics.Prototypes.IOS.Model.PickerItem;

	public class PickerItem : DeviceBaseModel
	{
		#region Fields
		/// <summary>
		/// Hides the base field; GetDataType returns this one instead.
		/// </summary>
		public static new readonly DataType DataTypeInstance;
		#endregion //Fields

		#region Constructors
		static PickerItem()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model.IOS7", "PickerItem", DataTypeKind.Object, typeof( PickerItem ), typeof( DeviceBaseModel ), null, t => new PickerItem(), null, null );

			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
			DesignMetadata metadata = new DesignMetadata();
			// Items are flagged not selectable as a whole but sub-selectable, cannot define
			// interactions, and take their text from Item.TextProperty.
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
