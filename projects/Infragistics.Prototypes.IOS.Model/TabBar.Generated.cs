using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents a tab bar, which is repsonsible for allowing the user to change quickly between views of the application.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class TabBar : global::Infragistics.Prototypes.Model.Views.Controls.Tabs
	{
		// <summary>
		// The default icon name to use for a new <see cref="TabBar"/>'s first tab item.
		// </summary>
		public const string DefaultIcon = "Star";

		// <summary>
		// The default icon name to use for a new <see cref="TabBar"/>'s second tab item.
		// </summary>
		public const string SecondaryIcon = "Circled Down Arrow";
		
		// <summary>
		// Metadata for the properties of TabBar objects.
		// </summary>
		
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Defines the IconFillProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty IconFillProperty;
		
		/// <summary>
		/// Defines the SelectedIconFillProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty SelectedIconFillProperty;
		
		/// <summary>
		/// Defines the SelectedForegroundProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty SelectedForegroundProperty;
		
		/// <summary>
		/// Defines the GradientTypeProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty GradientTypeProperty;
		
		/// <summary>
		/// Defines the StripBackgroundProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty StripBackgroundProperty;
		
		/// <summary>
		/// Defines the ItemsModeProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty ItemsModeProperty;
		
		/// <summary>
		/// Defines the StripHeightProperty member.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty StripHeightProperty;
		
		/// <summary>
		/// Gets the default background for a new <see cref="TabBar"/>.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultBackground()
		{
			return global::System.Windows.Media.Colors.Transparent;
		}

		/// <summary>
		/// Gets the default foreground for a new <see cref="TabBar"/> item.
		/// </summary>
		protected override global::System.Windows.Media.Color GetDefaultForeground()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)155, (byte)155, (byte)155);
		}

		/// <summary>
		/// Gets the default font size for a new <see cref="TabBar"/> item.
		/// </summary>
		protected override double GetDefaultFontSize()
		{
			return 10d;
		}

		
		/// <summary>
		/// Creates the event args for a given tab item.
		/// </summary>
		protected override Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs CreateItemEventArgs(Infragistics.Prototypes.Model.Views.Controls.TabItem item)
		{
			return new Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs(item);
		}

		/// <summary>
		/// Gets the default <c>IconFill</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected virtual global::System.Windows.Media.Color GetDefaultIconFill()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)90, (byte)90, (byte)90);
		}

		/// <summary>
		/// Gets the default <c>SelectedIconFill</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected virtual global::System.Windows.Media.Color GetDefaultSelectedIconFill()
		{
			return global::System.Windows.Media.Color.FromArgb((byte)255, (byte)41, (byte)138, (byte)226);
		}

		/// <summary>
		/// Gets the default <c>SelectedForeground</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected virtual global::System.Windows.Media.Color GetDefaultSelectedForeground()
		{
			return global::System.Windows.Media.Colors.White;
		}

		/// <summary>
		/// Gets the default <c>StripBackground</c> for a new <see cref="TabBar"/>.
		/// </summary>
		protected virtual global::System.Windows.Media.Color GetDefaultStripBackground()
		{
			return global::System.Windows.Media.Colors.Black;
		}
		

		/// <summary>
		/// Adds the default tab items to a new <see cref="TabBar"/>.
		/// </summary>
		private static void LoadDefault(DataObject obj)
		{
			TabBar target = (TabBar)obj;

			target.Items.Add(new TabBarItem
			{
				Header = "Item 1",
				IsSelected = true,

				Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon
				{
					CatalogId = DefaultIcon,
				}
			});


			target.Items.Add(new TabBarItem
			{
				Header = "Item 2",
				Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon
				{
					CatalogId = SecondaryIcon,
				}
			});
		}
		static TabBar()
		{
			DataTypeInstance = new DataType
			(
				"Infragistics.Prototypes.IOS.Model",
				"TabBar",
				global::Infragistics.Models.Data.DataTypeKind.Object,
				typeof(TabBar),
				typeof(global::Infragistics.Prototypes.Model.Views.Controls.Tabs),
				null,
				(type) => new TabBar(),
				LoadTypeMembers,
				null
			);

			IconFillProperty = global::Infragistics.Models.Data.DataProperty.Create<TabBar, System.Windows.Media.Color>(
				DataTypeInstance, 
				"IconFill",
				global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
				(obj) => GetDefaultIconFillFor(obj), 
				global::Infragistics.Models.Data.DataPropertyFlags.None);

			SelectedIconFillProperty = global::Infragistics.Models.Data.DataProperty.Create<TabBar, System.Windows.Media.Color>(
				DataTypeInstance, 
				"SelectedIconFill",
				global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
				(obj) => GetDefaultSelectedIconFillFor(obj), 
				global::Infragistics.Models.Data.DataPropertyFlags.None);

			SelectedForegroundProperty = global::Infragistics.Models.Data.DataProperty.Create<TabBar, System.Windows.Media.Color>(
				DataTypeInstance, 
				"SelectedForeground",
				global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
				(obj) => GetDefaultSelectedForegroundFor(obj), 
				global::Infragistics.Models.Data.DataPropertyFlags.None);

			GradientTypeProperty = global::Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance, 
				"GradientType", 
				GradientTypeDataType.Instance, 
				GradientType.Smooth, 
				global::Infragistics.Models.Data.DataPropertyFlags.None);

			StripBackgroundProperty = global::Infragistics.Models.Data.DataProperty.Create<TabBar, System.Windows.Media.Color>(
				DataTypeInstance, 
				"StripBackground",
				global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
				(obj) => GetDefaultStripBackgroundFor(obj), 
				global::Infragistics.Models.Data.DataPropertyFlags.None);

			ItemsModeProperty = global::Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance, 
				"ItemsMode", 
				TabBarItemsModeDataType.Instance, 
				TabBarItemsMode.Stretch, 
				global::Infragistics.Models.Data.DataPropertyFlags.None);

			StripHeightProperty = global::Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance, 
				"StripHeight", 
				StripHeightDataType.Instance, 
				StripHeight.Small, 
				global::Infragistics.Models.Data.DataPropertyFlags.None);


			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			global::Infragistics.Prototypes.Model.Primitives.Position addSlideMenuBuilderToolboxDraggingPos1 = new Infragistics.Prototypes.Model.Primitives.Position(0, -24);

			ControlDesignMetadata metadata_tabsDesignBuilder = new ControlDesignMetadata
			{
				Width = 300d,
				Height = 350d,
				MinHeight = 70,
				MinWidth = 130,
				Index = 1,
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Container,
				ControlName = "Tabs",
				LoadDefault = LoadDefault,
				BlocksSelectionBehind = true,
				ToolboxDraggingPosition = Infragistics.Prototypes.Model.Design.ToolboxDraggingPositions.CenterBottom,
				ToolboxDraggingOffset = addSlideMenuBuilderToolboxDraggingPos1,
				CanDropInAnotherParentInElementsAndLayers = false,
				Fixed = true,
				ImageResource = "IOSTabBarImage"
			};
			metadata_tabsDesignBuilder.SearchTerms.Capacity = 2;
			metadata_tabsDesignBuilder.SearchTerms.Add("Container");
			metadata_tabsDesignBuilder.SearchTerms.Add("Layout");

			DataObjectImpl.AddMetadata(DataTypeInstance, metadata_tabsDesignBuilder);
			DataObjectImpl.SetMetadataCapacity(IconFillProperty, 1);

			PropertyDesignMetadata metadata_IconFillNested = new PropertyDesignMetadata
			{
				Description = SR.IconFill
			};
			DataObjectImpl.AddMetadata(IconFillProperty, metadata_IconFillNested);

			DataObjectImpl.SetMetadataCapacity(SelectedIconFillProperty, 1);

			PropertyDesignMetadata metadata_SelectedIconFillNested = new PropertyDesignMetadata
			{
				Description = SR.SelectedIconFill
			};
			DataObjectImpl.AddMetadata(SelectedIconFillProperty, metadata_SelectedIconFillNested);

			DataObjectImpl.SetMetadataCapacity(SelectedForegroundProperty, 1);

			PropertyDesignMetadata metadata_SelectedForegroundNested = new PropertyDesignMetadata
			{
				Description = SR.SelectedForeground
			};
			DataObjectImpl.AddMetadata(SelectedForegroundProperty, metadata_SelectedForegroundNested);

			DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);

			PropertyDesignMetadata metadata_GradientTypeNested = new PropertyDesignMetadata
			{
				Description = SR.Gradient
			};
			DataObjectImpl.AddMetadata(GradientTypeProperty, metadata_GradientTypeNested);

			DataObjectImpl.SetMetadataCapacity(StripBackgroundProperty, 1);

			PropertyDesignMetadata metadata_StripBackgroundNested = new PropertyDesignMetadata
			{
				Description = SR.StripBackground
			};
			DataObjectImpl.AddMetadata(StripBackgroundProperty, metadata_StripBackgroundNested);

			DataObjectImpl.SetMetadataCapacity(ItemsModeProperty, 1);

			PropertyDesignMetadata metadata_ItemsModeNested = new PropertyDesignMetadata
			{
				Description = SR.ItemsMode
			};
			DataObjectImpl.AddMetadata(ItemsModeProperty, metadata_ItemsModeNested);

			DataObjectImpl.SetMetadataCapacity(StripHeightProperty, 1);

			PropertyDesignMetadata metadata_StripHeightNested = new PropertyDesignMetadata
			{
				Description = SR.StripHeight
			};
			DataObjectImpl.AddMetadata(StripHeightProperty, metadata_StripHeightNested);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="global::Infragistics.Prototypes.IOS.Model.TabBar"/>.
		/// </summary>
		public TabBar()
		{
			this.Initialize();
		}

		/// <summary>
		/// Adds the <see cref="DataMember"/> objects for TabBar to the provided collection.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 7;
			collection.Add(IconFillProperty);
			collection.Add(SelectedIconFillProperty);
			collection.Add(SelectedForegroundProperty);
			collection.Add(GradientTypeProperty);
			collection.Add(StripBackgroundProperty);
			collection.Add(ItemsModeProperty);
			collection.Add(StripHeightProperty);
		}

		/// <summary>
		/// Gets the <see cref="DataType"/> that represents the type of the instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Serializes the values of the instance to a <see cref="IDataPropertyWriter"/>.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(IconFillProperty, this._iconFill);
			writer.WriteObject(SelectedIconFillProperty, this._selectedIconFill);
			writer.WriteObject(SelectedForegroundProperty, this._selectedForeground);
			writer.WriteEnum(GradientTypeProperty, this._gradientType, GradientTypeDataType.Instance.Flags);
			writer.WriteObject(StripBackgroundProperty, this._stripBackground);
			writer.WriteEnum(ItemsModeProperty, this._itemsMode, TabBarItemsModeDataType.Instance.Flags);
			writer.WriteEnum(StripHeightProperty, this._stripHeight, StripHeightDataType.Instance.Flags);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the specified property.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch ((prop).Name.Length)
			{
				case 8:
					if ((prop == IconFillProperty))
						return this.IconFill;
					break;
				case 9:
					if ((prop == ItemsModeProperty))
						return this.ItemsMode;
					break;
				case 11:
					if ((prop == StripHeightProperty))
						return this.StripHeight;
					break;
				case 12:
					if ((prop == GradientTypeProperty))
						return this.GradientType;
					break;
				case 15:
					if ((prop == StripBackgroundProperty))
						return this.StripBackground;
					break;
				case 16:
					if ((prop == SelectedIconFillProperty))
						return this.SelectedIconFill;
					break;
				case 18:
					if ((prop == SelectedForegroundProperty))
						return this.SelectedForeground;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch ((prop).Name.Length)
			{
				case 8:
					if ((prop == IconFillProperty))
					{
						this.IconFill = (System.Windows.Media.Color)(value);
						return;
					}
					break;
				case 9:
					if ((prop == ItemsModeProperty))
					{
						this.ItemsMode = (TabBarItemsMode)(value);
						return;
					}
					break;
				case 11:
					if ((prop == StripHeightProperty))
					{
						this.StripHeight = (StripHeight)(value);
						return;
					}
					break;
				case 12:
					if ((prop == GradientTypeProperty))
					{
						this.GradientType = (GradientType)(value);
						return;
					}
					break;
				case 15:
					if ((prop == StripBackgroundProperty))
					{
						this.StripBackground = (System.Windows.Media.Color)(value);
						return;
					}
					break;
				case 16:
					if ((prop == SelectedIconFillProperty))
					{
						this.SelectedIconFill = (System.Windows.Media.Color)(value);
						return;
					}
					break;
				case 18:
					if ((prop == SelectedForegroundProperty))
					{
						this.SelectedForeground = (System.Windows.Media.Color)(value);
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}

		private static global::System.Windows.Media.Color GetDefaultIconFillFor(TabBar obj)
		{
			return obj.GetDefaultIconFill();
		}

		private static global::System.Windows.Media.Color GetDefaultSelectedIconFillFor(TabBar obj)
		{
			return obj.GetDefaultSelectedIconFill();
		}

		private static global::System.Windows.Media.Color GetDefaultSelectedForegroundFor(TabBar obj)
		{
			return obj.GetDefaultSelectedForeground();
		}

		private static global::System.Windows.Media.Color GetDefaultStripBackgroundFor(TabBar obj)
		{
			return obj.GetDefaultStripBackground();
		}

		/// <summary>
		/// Sets the default values of the properties.
		/// </summary>
		private void Initialize()
		{
			this.IconFill = this.GetDefaultIconFill();
			this.SelectedIconFill = this.GetDefaultSelectedIconFill();
			this.SelectedForeground = this.GetDefaultSelectedForeground();
			this.GradientType = GradientType.Smooth;
			this.StripBackground = this.GetDefaultStripBackground();
			this.ItemsMode = TabBarItemsMode.Stretch;
			this.StripHeight = StripHeight.Small;
		}

		#region IconFill

		private global::System.Windows.Media.Color _iconFill;

		public global::System.Windows.Media.Color IconFill
		{
			get
			{
				return this._iconFill;
			}
			set
			{
				if ((_iconFill != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::System.Windows.Media.Color>(this, IconFillProperty, value, null, ref this._iconFill);
				}
			}
		}
		#endregion
		#region SelectedIconFill

		private global::System.Windows.Media.Color _selectedIconFill;

		public global::System.Windows.Media.Color SelectedIconFill
		{
			get
			{
				return this._selectedIconFill;
			}
			set
			{
				if ((_selectedIconFill != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::System.Windows.Media.Color>(this, SelectedIconFillProperty, value, null, ref this._selectedIconFill);
				}
			}
		}
		#endregion
		#region SelectedForeground

		private global::System.Windows.Media.Color _selectedForeground;

		public global::System.Windows.Media.Color SelectedForeground
		{
			get
			{
				return this._selectedForeground;
			}
			set
			{
				if ((_selectedForeground != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::System.Windows.Media.Color>(this, SelectedForegroundProperty, value, null, ref this._selectedForeground);
				}
			}
		}
		#endregion
		#region GradientType

		private GradientType _gradientType;

		public GradientType GradientType
		{
			get
			{
				return this._gradientType;
			}
			set
			{
				if ((_gradientType != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<GradientType>(this, GradientTypeProperty, value, null, ref this._gradientType);
				}
			}
		}
		#endregion
		#region StripBackground

		private global::System.Windows.Media.Color _stripBackground;

		public global::System.Windows.Media.Color StripBackground
		{
			get
			{
				return this._stripBackground;
			}
			set
			{
				if ((_stripBackground != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::System.Windows.Media.Color>(this, StripBackgroundProperty, value, null, ref this._stripBackground);
				}
			}
		}
		#endregion
		#region ItemsMode

		private TabBarItemsMode _itemsMode;

		public TabBarItemsMode ItemsMode
		{
			get
			{
				return this._itemsMode;
			}
			set
			{
				if ((_itemsMode != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<TabBarItemsMode>(this, ItemsModeProperty, value, null, ref this._itemsMode);
				}
			}
		}
		#endregion
		#region StripHeight

		private StripHeight _stripHeight;

		public StripHeight StripHeight
		{
			get
			{
				return this._stripHeight;
			}
			set
			{
				if ((_stripHeight != value))
				{ 
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<StripHeight>(this, StripHeightProperty, value, null, ref this._stripHeight);
				}
			}
		}
		#endregion
	}
}
