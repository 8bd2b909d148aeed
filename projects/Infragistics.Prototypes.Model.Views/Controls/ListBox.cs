/*
 * Defines ListBox as a data-model control with four appearance values: background, border color,
 * corner radius and border thickness. The static DataType ties the class to its four DataProperty
 * descriptors, and LoadTypeMembers lists them. The static constructor attaches designer metadata,
 * including a LoadDefault hook that fills a new box with two sample items. Generic GetValue and
 * SetValue calls are routed to the typed properties, and each setter stores into its backing field
 * through DataObjectImpl.SetValue. WriteValues writes the same four fields before handing off to
 * the base class.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media.Effects;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	public class ListBox : TextItemsControl<Item, ItemEventArgs>
	{
		#region Class Metadata

		#region Static Fields

		/// <summary>
		/// Gets the <see cref="DataType"/> for the <see cref="ListBox"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType
		(
			ns: "Infragistics.Prototypes.Model.Views.Controls",
			name: "ListBox",
			kind: DataTypeKind.Concrete,
			instanceType: typeof(ListBox),
			baseType: typeof(TextItemsControl<Item, ItemEventArgs>),
			typeArguments: null,
			createInstanceFunc: t => new ListBox(),
			loadMembersAction: LoadTypeMembers,
			serializer: null
		);

		/// <summary>
		/// Identifies the <see cref="Background"/> property.
		/// </summary>
		public static readonly DataProperty BackgroundProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "Background",
			dataType: ColorDataType.Instance,
			defaultValue: System.Windows.Media.Colors.White,
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="BorderColor"/> property.
		/// </summary>
		public static readonly DataProperty BorderColorProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "BorderColor",
			dataType: ColorDataType.Instance,
			defaultValue: System.Windows.Media.Color.FromArgb(255, 185, 185, 185),
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> property.
		/// </summary>
		public static readonly DataProperty CornerRadiusProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "CornerRadius",
			dataType: CornerRadiusDataType.Instance,
			defaultValue: CreateCornerRadiusPropertyDefaultValue(),
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="BorderThickness"/> property.
		/// </summary>
		public static readonly DataProperty BorderThicknessProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "BorderThickness",
			dataType: ThicknessDataType.Instance,
			defaultValue: CreateBorderThicknessPropertyDefaultValue(),
			flags: DataPropertyFlags.None
		);

		#endregion  //Static Fields

		#region Methods

		/// <summary>
		/// Supplies the concrete ItemEventArgs that the generic base class needs for item events.
		/// </summary>
		protected override ItemEventArgs CreateItemEventArgs(Item item)
		{
			return new ItemEventArgs(item);
		}

		/// <summary>
		/// Registered as the design metadata's LoadDefault hook in the static constructor. The cast
		/// throws InvalidCastException if it is given any object that is not a ListBox.
		/// </summary>
		private static void LoadDefault(DataObject obj)
		{
		  // load sample data here
		  ListBox typedTarget = (ListBox)obj;

		  var item1 = new Item { Text = "Item 1" };
		  var item2 = new Item { Text = "Item 2" };

		  // Items are appended in this order, so "Item 1" comes before "Item 2".
		  typedTarget.Items.Add(item1);
		  typedTarget.Items.Add(item2);
		}

		#endregion  //Methods

		#endregion	//Class Metadata

		#region Members

		/// <summary>
		/// Backing fields for the four properties below. Initialize sets them when an instance is
		/// built, and WriteValues reads them directly.
		/// </summary>
		private System.Windows.Media.Color _background;
		private System.Windows.Media.Color _borderColor;
		private System.Windows.CornerRadius _cornerRadius;
		private System.Windows.Thickness _borderThickness;
        #endregion  //Members

        #region Constructor

		static ListBox()
		{
			// Reserves room for the single ControlDesignMetadata added below; each property also
			// reserves room for exactly one PropertyDesignMetadata.
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var controlMetadata = new ControlDesignMetadata();
			controlMetadata.Width = 110;
			controlMetadata.Height = 200;
			controlMetadata.Index = 11;
			controlMetadata.Category = ControlCategory.ListsPickers;
			controlMetadata.ControlName = "List Box";
			var searchTerms = controlMetadata.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add("Selector");
			searchTerms.Add("Picker");
			// Hooks the sample-data loader into the control's design metadata, so the metadata
			// carries it wherever it is used.
			controlMetadata.LoadDefault = LoadDefault;
			DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

			DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
			var cornerRadiusMetadata = new PropertyDesignMetadata();
			cornerRadiusMetadata.Description = SR.CornerRounding;
			DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusMetadata);

			DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
			var borderThicknessMetadata = new PropertyDesignMetadata();
			borderThicknessMetadata.Description = SR.BorderThickness;
			DataObjectImpl.AddMetadata(BorderThicknessProperty, borderThicknessMetadata);
		}

        /// <summary>
        /// Initializes a new instance of <see cref="ListBox"/>
        /// </summary>
        public ListBox()
		{
			this.Initialize();
		}
		#endregion  //Constructor

		#region Base class overrides

			#region LoadTypeMembers

			/// <summary>
			/// Populates the collection with the members of the associated data type.
			/// </summary>
			private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
			{
				// Capacity matches the four members added, so the collection does not need to
				// grow.
				collection.Capacity = 4;
				collection.Add(BackgroundProperty);
				collection.Add(BorderColorProperty);
				collection.Add(CornerRadiusProperty);
				collection.Add(BorderThicknessProperty);
			}

			#endregion //LoadTypeMembers	
    
			#region GetDataType

		/// <summary>
		/// Returns the <see cref="DataType"/> of the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

			#endregion //GetDataType	
    
			#region WriteValues

		/// <summary>
		/// Populates the specified data writer with the values of each property of the current instance.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// Writes this class's four fields before calling base.WriteValues, so the base class's
			// values come after them.
			writer.WriteObject(BackgroundProperty, _background);
			writer.WriteObject(BorderColorProperty, _borderColor);
			writer.WriteObject(CornerRadiusProperty, _cornerRadius);
			writer.WriteObject(BorderThicknessProperty, _borderThickness);
			base.WriteValues(writer);
		}

			#endregion //WriteValues	
    
			#region GetValue

		/// <summary>
		/// Gets the value of the specified data property.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Switching on name length narrows the search before the reference comparisons. For
			// example, "BorderThickness" has 15 characters and reaches only case 15. A name whose
			// length matches but whose property differs breaks out to the base call, as do all
			// other lengths.
			switch (prop.Name.Length)
			{
				case 10:
					if (prop == BackgroundProperty)
						return Background;
					break;
				case 11:
					if (prop == BorderColorProperty)
						return BorderColor;
					break;
				case 12:
					if (prop == CornerRadiusProperty)
						return CornerRadius;
					break;
				case 15:
					if (prop == BorderThicknessProperty)
						return BorderThickness;
					break;
			}

			// Handles every property not owned by ListBox; createDefaultInstance is used only
			// here.
			return base.GetValue(prop, createDefaultInstance);
		}

			#endregion //GetValue	
    
 			#region SetValue

		/// <summary>
		/// Sets the value of the specified data property.
		/// </summary>
		protected override void SetValue(DataProperty prop, object value)
		{
			// Uses the same name-length dispatch as GetValue. Each cast unboxes to a struct, so a
			// null value throws NullReferenceException and a boxed value of another type throws
			// InvalidCastException.
			switch (prop.Name.Length)
			{
				case 10:
					if (prop == BackgroundProperty)
					{
						this.Background = (System.Windows.Media.Color)value;
						return;
					}
					break;
				case 11:
					if (prop == BorderColorProperty)
					{
						this.BorderColor = (System.Windows.Media.Color)value;
						return;
					}
					break;
				case 12:
					if (prop == CornerRadiusProperty)
					{
						this.CornerRadius = (System.Windows.CornerRadius)value;
						return;
					}
					break;
				case 15:
					if (prop == BorderThicknessProperty)
					{
						this.BorderThickness = (System.Windows.Thickness)value;
						return;
					}
					break;
			}
			
			// Any property not matched above, including a same-length name that belongs to another
			// property, is passed to the base class.
			base.SetValue(prop, value);
		}

			#endregion //SetValue	
    
		#endregion //Base class overrides

		#region Instance Methods

			#region Initialize

		/// <summary>
		/// Assigns the same values as each DataProperty's defaultValue, so a new instance starts at
		/// its declared defaults: White, ARGB (255,185,185,185), a corner radius of 0 and a uniform
		/// thickness of 1.
		/// </summary>
		private void Initialize()
		{
			var defaultCornerRadius = new System.Windows.CornerRadius(0);
			var defaultThickness = new System.Windows.Thickness(1);

			// Initialize Values
			this.Background = System.Windows.Media.Colors.White;
			this.BorderColor = System.Windows.Media.Color.FromArgb(255, 185, 185, 185);
			this.CornerRadius = defaultCornerRadius;
			this.BorderThickness = defaultThickness;
		}

		#endregion //Initialize	
    
			#region CreateCornerRadiusPropertyDefaultValue

		/// <summary>
		/// Called while the static CornerRadiusProperty field is initialized, to produce its
		/// default of uniform radius 0.
		/// </summary>
		private static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			var	newValue = new System.Windows.CornerRadius(0);
			return newValue;
		}

			#endregion //CreateCornerRadiusPropertyDefaultValue	
    
			#region CreateBorderThicknessPropertyDefaultValue

		/// <summary>
		/// Called while the static BorderThicknessProperty field is initialized, to produce its
		/// default of uniform thickness 1 on all four sides.
		/// </summary>
		private static System.Windows.Thickness CreateBorderThicknessPropertyDefaultValue()
		{
			var	newValue = new System.Windows.Thickness(1);
			return newValue;
		}

			#endregion //CreateBorderThicknessPropertyDefaultValue	
    
		#endregion //Instance Methods

		#region Properties

			#region Background

		/// <summary>
		/// Gets/sets the color value which determines the color behind the content of the item.
		/// </summary>
		public System.Windows.Media.Color Background
		{
			get { return _background; }
			set
			{
				// Returns early when the struct is equal to the current value, so assigning an
				// unchanged color never reaches DataObjectImpl.
				if (_background == value) return;

				// The field is passed by ref, so DataObjectImpl.SetValue performs the store
				// instead of this setter.
				DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
			}
		}

			#endregion //Background	
    
			#region BorderColor

		/// <summary>
		/// Gets/sets the value of which will be used to display the border surrounding the item
		/// </summary>
		public System.Windows.Media.Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				// Same early return on equal values as Background, compared with Color's ==
				// operator.
				if (_borderColor == value) return;

				DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref _borderColor);
			}
		}

			#endregion //BorderColor	
    
			#region CornerRadius

		/// <summary>
		/// Gets/sets the value which will be used to determine the corner radius of the item.
		/// </summary>
		public System.Windows.CornerRadius CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				// CornerRadius equality compares all four corners, so changing even one corner
				// proceeds to the store.
				if (_cornerRadius == value) return;

				DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
			}
		}

			#endregion //CornerRadius	
    
			#region BorderThickness

		/// <summary>
		/// Gets/sets the value which will be used to determine the border thickness of the item.
		/// </summary>
		public System.Windows.Thickness BorderThickness
		{
			get { return _borderThickness; }
			set
			{
				// Thickness equality compares all four sides. For example, Thickness(1) compared
				// with Thickness(1,1,1,2) is unequal and goes through the store.
				if (_borderThickness == value) return;

				DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref _borderThickness);
			}
		}

			#endregion //BorderThickness	
    
		#endregion //Properties
	}
}
