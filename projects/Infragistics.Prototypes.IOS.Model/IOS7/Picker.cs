/*
 * Registers an iOS 7 variant of the base picker model under its own data type and design metadata,
 * and changes only the item type and the default text look. Design-time default content comes from
 * the base LoadDefault, which calls the virtual CreateItem, so pickers of this type are filled
 * with items of this namespace's PickerItem.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using DeviceBaseModel = Infragistics.Prototypes.IOS.Model.Picker;
	using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

	public class Picker : DeviceBaseModel
	{
		#region Fields
		/// <summary>
		/// Hides the base DataTypeInstance so GetDataType can report this subtype; code that names
		/// the base class field still gets the base type.
		/// </summary>
		public static new readonly DataType DataTypeInstance;
		#endregion //Fields

		#region Constructors
		static Picker()
		{
			// No member loader is passed, so this type adds no data members of its own; its
			// registered base type is the base Picker.
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model.IOS7", "Picker", DataTypeKind.Object, typeof( Picker ), typeof( DeviceBaseModel ), null, t => new Picker(), null, null );

			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
			ControlDesignMetadata metadata = new ControlDesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.Index = 3;
			metadata.Category = ControlCategory.Input;
			DataCollection<string> searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add( "Selector" );
			searchTerms.Add( "Combobox" );
			metadata.ControlName = SR.Picker;
			metadata.HasHorizontalAutoSize = true;
			metadata.HasVerticalAutoSize = true;
			metadata.LoadDefault = DeviceBaseModel.LoadDefault;
			metadata.ImageResource = "IOSPickerImage";
			DataObjectImpl.AddMetadata( DataTypeInstance, metadata );
		}

		public Picker()
		{
		}
		#endregion //Constructors

		#region Methods

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override Infragistics.Prototypes.IOS.Model.PickerItem CreateItem()
		{
			return new PickerItem();
		}

		/// <summary>
		/// These three defaults replace the base picker's size 16, Default style and its own
		/// foreground colour.
		/// </summary>
		protected override FontStyle GetDefaultFontStyle()
		{
			return FontStyle.Light;
		}

		protected override double GetDefaultFontSize()
		{
			return 14d;
		}

		protected override Color GetDefaultForeground()
		{
			return Color.FromArgb( 255, 0x58, 0x55, 0x55 );
		}
		#endregion //Methods
	}
}
