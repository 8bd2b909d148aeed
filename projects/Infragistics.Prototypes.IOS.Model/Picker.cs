/*
 * Defines the base iOS picker model, a text items control of PickerItem entries with two extra
 * data properties, ShowPicker and Align. The static constructor registers the data type, both
 * properties and their design metadata, and the type's member loader lists the two properties.
 * GetValue and SetValue dispatch by property identity to the CLR properties, and WriteValues
 * serializes the two fields before the base control's values. New default content is built by
 * LoadDefault through the virtual CreateItem, so subclasses choose the item type.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using TextAlignment = System.Windows.TextAlignment;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// A Picker is an iOS control used to provide users with options of what to choose from, this control has a drop-down button that allows you to show or hide 
	/// the picker UI for making selections.
	/// </summary>
	public class Picker : TextItemsControl<PickerItem, ItemEventArgs>, IDisplaysPicker
	{
		#region Fields
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty ShowPickerProperty;
		public static readonly DataProperty AlignProperty;

		private bool _showPicker;
		private TextAlignment _align;
		#endregion //Fields

		#region Constructors
		static Picker()
		{
			// DataTypeInstance must be assigned first, since both DataProperty.Create calls below
			// register on it.
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model", "Picker", DataTypeKind.Object, typeof( Picker ), typeof( TextItemsControl<PickerItem, ItemEventArgs> ), null, t => new Picker(), LoadTypeMembers, null );
			ShowPickerProperty = DataProperty.Create( DataTypeInstance, "ShowPicker", typeof( bool ), false, DataPropertyFlags.None );
			AlignProperty = DataProperty.Create( DataTypeInstance, "Align", TextAlignmentDataType.Instance, TextAlignment.Left, DataPropertyFlags.None );

			// Capacity 1 matches the single AddMetadata call for this type; each property below
			// follows the same pattern.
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
			metadata.LoadDefault = LoadDefault;
			metadata.HasHorizontalAutoSize = true;
			metadata.HasVerticalAutoSize = true;
			metadata.ImageResource = "IOSPickerImage";
			DataObjectImpl.AddMetadata( DataTypeInstance, metadata );

			DataObjectImpl.SetMetadataCapacity( ShowPickerProperty, 1 );
			PropertyDesignMetadata showPickerMetadata = new PropertyDesignMetadata();
			showPickerMetadata.Description = SR.ShowPicker;
			DataObjectImpl.AddMetadata( ShowPickerProperty, showPickerMetadata );

			DataObjectImpl.SetMetadataCapacity( AlignProperty, 1 );
			PropertyDesignMetadata alignMetadata = new PropertyDesignMetadata();
			alignMetadata.Description = SR.TextAlignment;
			DataObjectImpl.AddMetadata( AlignProperty, alignMetadata );
		}

		public Picker()
		{
			Initialize();
		}
		#endregion //Constructors

		#region Properties
		public bool ShowPicker
		{
			get
			{
				return _showPicker;
			}
			set
			{
				// An equal value returns early without calling DataObjectImpl.SetValue; the
				// backing field is passed by ref, and this call is the setter's only write to it.
				if ( _showPicker != value )
				{
					DataObjectImpl.SetValue( this, ShowPickerProperty, value, null, ref _showPicker );
				}
			}
		}

		public TextAlignment Align
		{
			get
			{
				return _align;
			}
			set
			{
				if ( _align != value )
				{
					DataObjectImpl.SetValue( this, AlignProperty, value, null, ref _align );
				}
			}
		}
		#endregion //Properties

		#region Methods
		protected static void LoadDefault( DataObject obj )
		{
			// The cast throws InvalidCastException if the object passed in is not a Picker.
			Picker picker = (Picker)obj;

			// CreateItem is virtual, so a subclass picker gets its own item type here; the iOS 7
			// picker, for example, yields its own PickerItem.
			PickerItem item1 = picker.CreateItem();
			item1.Text = "Item 1";
			item1.IsSelected = true;

			PickerItem item2 = picker.CreateItem();
			item2.Text = "Item 2";

			// Item 1 is marked selected through its own flag and through SelectItem before either
			// item joins Items. The default picker ends with two items, the first one selected,
			// and ShowPicker set to true.
			picker.SelectItem( item1 );
			picker.Items.Add( item1 );
			picker.Items.Add( item2 );
			picker.FontFamily = Model.ThemeDefaultValues.FontFamily;
			picker.ShowPicker = true;
		}

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 2;
			collection.Add( ShowPickerProperty );
			collection.Add( AlignProperty );
		}

		private void Initialize()
		{
			// Keeps the instance value aligned with the registered default of Left; because the
			// setter compares first, no SetValue call happens when the field already holds that
			// value.
			Align = TextAlignment.Left;
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues( IDataPropertyWriter writer )
		{
			// Own fields are written before base.WriteValues, so the base control's values follow
			// them.
			writer.WriteBool( ShowPickerProperty, _showPicker );
			writer.WriteObject( AlignProperty, _align );
			base.WriteValues( writer );
		}

		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			// Properties are matched by reference to the static DataProperty instances; anything
			// else falls through to the base control.
			if ( prop == AlignProperty )
				return Align;

			if ( prop == ShowPickerProperty )
				return ShowPicker;

			return base.GetValue( prop, createDefaultInstance );
		}

		protected override void SetValue( DataProperty prop, object value )
		{
			if ( prop == AlignProperty )
			{
				// These are unboxing casts: a value of another type, or null, throws before the
				// setter runs.
				Align = (TextAlignment)value;
				return;
			}

			if ( prop == ShowPickerProperty )
			{
				ShowPicker = (bool)value;
				return;
			}

			base.SetValue( prop, value );
		}

		protected virtual PickerItem CreateItem()
		{
			return new PickerItem();
		}

		protected override ItemEventArgs CreateItemEventArgs( PickerItem item )
		{
			return new ItemEventArgs( item );
		}

		protected override Color GetDefaultForeground()
		{
			return Color.FromArgb( 255, 0x3e, 0x45, 0x57 );
		}

		protected override double GetDefaultFontSize()
		{
			return 16d;
		}

		protected override FontStyle GetDefaultFontStyle()
		{
			return FontStyle.Default;
		}
		#endregion //Methods
	}
}
