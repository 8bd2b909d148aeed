using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.Editors;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedControl : Infragistics.Prototypes.IOS.Model.SegmentedControl
    {
		private SegmentedControlButtons _segmentedControlButtons;
		private SegmentedControlContent _segmentedControlContent;
		
		///<summary>
		///Gets the DataTypeInstance for the SegmentedControl.
		///</summary>
		public static readonly DataType DataTypeInstance;

        #region Static Designer Properties


		
        public const int HeaderButtonsDefaultVisualWidth = 160;
        public const int HeaderButtonsDefaultVisualHeight = 42;

        #endregion

		#region Container
        public override ContainerList Container
        {
            get { return this._segmentedControlContent; }
        }
        #endregion

        #region SegmentedControlButtons
        public override Infragistics.Prototypes.IOS.Model.SegmentedToggle SegmentedControlButtons
        {
            get
            {
                return _segmentedControlButtons;
            }
        }
        #endregion

        #region HeaderButtons
        public override IButtonBar HeaderButtons
        {
            get
            {
                return _segmentedControlButtons;
            }
        }
        #endregion

		#region Inherited From Control

		#region LoadDefault

        public static void LoadDefault(DataObject dataObject)
        {
            var button = (SegmentedControl)dataObject;

            button._segmentedControlButtons = new SegmentedControlButtons();
			button._segmentedControlContent = new SegmentedControlContent
            {
                CompositeParts = new List<Infragistics.Prototypes.Model.Views.Control> { button.SegmentedControlButtons },
            };

            button._segmentedControlButtons.CompositeParts = new List<Infragistics.Prototypes.Model.Views.Control> { button.Container };
            button.Models = new Infragistics.Prototypes.Model.Views.Control[] 
            {
                button.Container,
                button.SegmentedControlButtons,
            };

            // Set positions
            CompositeControl.SetX(button.SegmentedControlButtons, 95);
            CompositeControl.SetY(button.SegmentedControlButtons, 0);

            CompositeControl.SetX(button.Container, 0);
            CompositeControl.SetY(button.Container, 42);

            // add the same key to make sure it shows and hides together
            var key = Guid.NewGuid().ToString();
            CompositeControl.SetKey(button.SegmentedControlButtons, key);
            CompositeControl.SetKey(button.Container, key);

            button.Container.AddItem("First", true);
            button.Container.AddItem("Second");
            
        }
        #endregion //LoadDefault

		#endregion //Inherited From Control

		static SegmentedControl()
        {
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedControl", DataTypeKind.Custom, typeof(SegmentedControl), typeof(Infragistics.Prototypes.IOS.Model.SegmentedControl), null, t => new SegmentedControl(),null,null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            {
                var metadata = new ControlDesignMetadata
                {
                    Width = 320,
                    Height = 390,
					Index = 5,
					Category = ControlCategory.AllControls,
                };

                metadata.SearchTerms.Capacity = 2;
                metadata.SearchTerms.Add(SR.SegmentedControl);
                metadata.SearchTerms.Add(SR.SegmentedTabs);
                metadata.LoadDefault = LoadDefault;
                metadata.ControlName = SR.SegmentedTabs;
                metadata.ImageResource = "IOS7SegmentedTabsImage";
                DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
            }

        }

        public SegmentedControl()
        {

        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
namespace Infragistics.Prototypes.IOS.Model
{
	#region Base Class
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedToggle : Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>, IButtonBar
	{
		#region Members
		
		private System.Windows.Media.Color _background;
		private System.Windows.Media.Color _selectedForeground;
		private System.Windows.Media.Color _selectedBackground;
		private GradientType _gradientType;
		private SegmentedToggleContentType _contentType;

		public const String DefaultIconId = "Star";

		///<summary>
		///Gets the DataTypeInstance for the SegmentedToggle.
		///</summary>
		public static readonly DataType DataTypeInstance;
		#endregion //Members
		
		#region Properties
		#region Background
		///<summary>
		///Gets/sets the value for the Background property.
		///</summary>
		///<seealso cref="BackgroundProperty"/>
		public System.Windows.Media.Color Background
		{
			get { return _background; }
			set 
			{
				// notification latch
				if(_background == value) return;
				DataObjectImpl.SetValue( this, BackgroundProperty, value, ref _background );
			}
		}
		///<summary>
		///Identifies the Background DataProperty, which enables two-way data binding scenarios.
		///</summary>
		///<seealso cref="SegmentedToggle.Background"/>
		public static readonly DataProperty BackgroundProperty;
		#endregion //Background

		#region SelectedForeground
		///<summary>
		///Gets/sets the value for the SelectedForeground property.
		///</summary>
		///<seealso cref="SelectedForegroundProperty"/>
		public System.Windows.Media.Color SelectedForeground
		{
			get { return _selectedForeground; }
			set 
			{
				// notification latch
				if(_selectedForeground == value) return;
				DataObjectImpl.SetValue( this, SelectedForegroundProperty, value, ref _selectedForeground );
			}
		}
		///<summary>
		///Identifies the SelectedForeground DataProperty, which enables two-way data binding scenarios.
		///</summary>
		///<seealso cref="SegmentedToggle.SelectedForeground"/>
		public static readonly DataProperty SelectedForegroundProperty;
		#endregion //SelectedForeground

		#region SelectedBackground
		///<summary>
		///Gets/sets the value for the SelectedBackground property.
		///</summary>
		///<seealso cref="SelectedBackgroundProperty"/>
		public System.Windows.Media.Color SelectedBackground
		{
			get { return _selectedBackground; }
			set 
			{
				// notification latch
				if(_selectedBackground == value) return;
				DataObjectImpl.SetValue( this, SelectedBackgroundProperty, value, ref _selectedBackground );
			}
		}
		///<summary>
		///Identifies the SelectedBackground DataProperty, which enables two-way data binding scenarios.
		///</summary>
		///<seealso cref="SegmentedToggle.SelectedBackground"/>
		public static readonly DataProperty SelectedBackgroundProperty;
		#endregion //SelectedBackground

		#region GradientType
		///<summary>
		///Gets/sets the value for the GradientType property.
		///</summary>
		///<seealso cref="GradientTypeProperty"/>
		public GradientType GradientType
		{
			get { return _gradientType; }
			set 
			{
				// notification latch
				if(_gradientType == value) return;
				DataObjectImpl.SetValue( this, GradientTypeProperty, value, ref _gradientType );
			}
		}
		///<summary>
		///Identifies the GradientType DataProperty, which enables two-way data binding scenarios.
		///</summary>
		///<seealso cref="SegmentedToggle.GradientType"/>
		public static readonly DataProperty GradientTypeProperty;
		#endregion //GradientType
		
		#region ContentType
		///<summary>
		///Gets/sets the value for the ContentType property.
		///</summary>
		///<seealso cref="ContentTypeProperty"/>
		public SegmentedToggleContentType ContentType
		{
			get { return _contentType; }
			set 
			{
				// notification latch
				if(_contentType == value) return;
				DataObjectImpl.SetValue( this, ContentTypeProperty, value, ref _contentType );
			}
		}
		///<summary>
		///Identifies the ContentType DataProperty, which enables two-way data binding scenarios.
		///</summary>
		///<seealso cref="SegmentedToggle.ContentType"/>
		public static readonly DataProperty ContentTypeProperty;
		#endregion //ContentType
		
		#endregion //Properties
		
		#region Methods

		#region LoadDefault
		public static void LoadDefault(DataObject obj)
		{
			var toggle = (SegmentedToggle)obj;
				toggle.Items.Add(new SegmentedToggleItem { Text = SR.First, IsSelected = true });
				toggle.Items.Add(new SegmentedToggleItem { Text = SR.Second });

		}
		#endregion //LoadDefault

		#endregion //Methods
			
		#region Static Constructor
		static SegmentedToggle()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model", "SegmentedToggle", DataTypeKind.Custom, typeof(SegmentedToggle), typeof(Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>), null, t => new SegmentedToggle(),LoadTypeMembers,null);
			BackgroundProperty = DataProperty.Create<SegmentedToggle, System.Windows.Media.Color>(DataTypeInstance, "Background", ColorDataType.Instance, obj => GetDefaultBackgroundFor(obj), DataPropertyFlags.None);

			SelectedForegroundProperty = DataProperty.Create<SegmentedToggle, System.Windows.Media.Color>(DataTypeInstance, "SelectedForeground", ColorDataType.Instance, (obj) => GetDefaultSelectedForegroundFor(obj), DataPropertyFlags.None);

			SelectedBackgroundProperty = DataProperty.Create<SegmentedToggle, System.Windows.Media.Color>(DataTypeInstance, "SelectedBackground", ColorDataType.Instance, obj => GetDefaultSelectedBackgroundFor(obj), DataPropertyFlags.None);

			GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, GradientType.Smooth);

			ContentTypeProperty = DataProperty.Create(DataTypeInstance, "ContentType", SegmentedToggleContentTypeDataType.Instance, SegmentedToggleContentType.Text);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			{
				var metadata = new ControlDesignMetadata
				{
					Width = 160,
					MinWidth = 30,
					Height = 43,
					Index = 0,
					ResizeDirection = ResizeDirections.Horizontal,
					DisplayInToolbox = true,
                    Category = ControlCategory.AllControls,
				};

				metadata.ControlName = SR.SegmentedToggle;
				metadata.SearchTerms.Capacity = 2;
				metadata.SearchTerms.Add("Options");
				metadata.SearchTerms.Add("Radio");

				metadata.Category = ControlCategory.iOS;
				metadata.ImageResource = "IOSSegmentedControlImage";
				metadata.LoadDefault = LoadDefault;
				DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
				
			}

			// Property metadata for SelectedForeground
			DataObjectImpl.SetMetadataCapacity(SelectedForegroundProperty, 1);
			{
				var metadata = new PropertyDesignMetadata();
				metadata.Description = SR.SelectedForeground;
				DataObjectImpl.AddMetadata(SelectedForegroundProperty, metadata);
			}

			// Property metadata for SelectedBackground
			DataObjectImpl.SetMetadataCapacity(SelectedBackgroundProperty, 1);
			{
				var metadata = new PropertyDesignMetadata();
				metadata.Description = SR.SelectedBackground;
				DataObjectImpl.AddMetadata(SelectedBackgroundProperty, metadata);
			}

			// Property metadata for GradientType
			DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
			{
				var metadata = new PropertyDesignMetadata();
				metadata.Description = SR.Gradient;
				DataObjectImpl.AddMetadata(GradientTypeProperty, metadata);
			}

			// Property metadata for ContentType
			DataObjectImpl.SetMetadataCapacity(ContentTypeProperty, 1);
			{
				var metadata = new PropertyDesignMetadata 
				{
					SetDescription = GetSetContentDescription
				};

				DataObjectImpl.AddMetadata(ContentTypeProperty, metadata);
			}

		}
		#endregion //Static Constructor
		
		#region Constructors
		public SegmentedToggle()
		{
			this.Initialize();
		}
		#endregion //Constructors
		
		#region Methods
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 5;
			collection.Add(BackgroundProperty);
			collection.Add(SelectedForegroundProperty);
			collection.Add(SelectedBackgroundProperty);
			collection.Add(GradientTypeProperty);
			collection.Add(ContentTypeProperty);

		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#region WriteValues
		/// <summary>
		/// Writes the values for each of the properties of this object for which there are explicitly set local values.
		/// </summary>
		protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteObject( BackgroundProperty, this._background );
			writer.WriteObject( SelectedForegroundProperty, this._selectedForeground );
			writer.WriteObject( SelectedBackgroundProperty, this._selectedBackground );
			writer.WriteEnum( GradientTypeProperty, this._gradientType, GradientTypeDataType.Instance.Flags );
			writer.WriteEnum( ContentTypeProperty, this._contentType, SegmentedToggleContentTypeDataType.Instance.Flags );
			base.WriteValues(writer);
		}
		#endregion //WriteValues
		#region DeserializeValue
		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">Property for which to retrieve the value.</param>
		/// <param name="createDefaultInstance">Indicates whether a default instance should be created.</param>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch(prop.Name.Length)
			{
				case 10: 
				{
					if (prop == BackgroundProperty) 
						return this.Background;

					break;
				}
				case 11: 
				{
					if (prop == ContentTypeProperty) 
						return this.ContentType;

					break;
				}
				case 12: 
				{
					if (prop == GradientTypeProperty) 
						return this.GradientType;

					break;
				}
				case 18: 
				{
					if (prop == SelectedForegroundProperty) 
						return this.SelectedForeground;

					if (prop == SelectedBackgroundProperty) 
						return this.SelectedBackground;

					break;
				}
			}
			return base.GetValue( prop, createDefaultInstance );
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">Property for which to set the value.</param>
		/// <param name="value">Value to set.</param>
		/// <exception cref="ArgumentException"/>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch(prop.Name.Length)
			{
				case 10: 
				{
					if (prop == BackgroundProperty) 
					{
						this.Background = (System.Windows.Media.Color)value;

						return;
					}

					break;
				}
				case 11: 
				{
					if (prop == ContentTypeProperty) 
					{
						this.ContentType = (SegmentedToggleContentType)value;

						return;
					}

					break;
				}
				case 12: 
				{
					if (prop == GradientTypeProperty) 
					{
						this.GradientType = (GradientType)value;

						return;
					}

					break;
				}
				case 18: 
				{
					if (prop == SelectedForegroundProperty) 
					{
						this.SelectedForeground = (System.Windows.Media.Color)value;

						return;
					}

					if (prop == SelectedBackgroundProperty) 
					{
						this.SelectedBackground = (System.Windows.Media.Color)value;

						return;
					}

					break;
				}
			}
			base.SetValue( prop, value );
		}  
        #endregion //DeserializeValue 


        #region ProtectedMethods
        #region ctor
		static System.Windows.Media.Color GetDefaultBackgroundFor(SegmentedToggle obj)
		{
			return obj.GetDefaultBackground();
		}
		static System.Windows.Media.Color GetDefaultSelectedForegroundFor(SegmentedToggle obj)
		{
			return obj.GetDefaultSelectedForeground();
		}
		static System.Windows.Media.Color GetDefaultSelectedBackgroundFor(SegmentedToggle obj)
		{
			return obj.GetDefaultSelectedBackground();
		}
		#endregion //ctor

		#region GetDefaultXXXXXX
		protected virtual System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 188, 188, 188);
		}
		protected virtual System.Windows.Media.Color GetDefaultSelectedForeground()
		{
			return System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
		}
		protected virtual System.Windows.Media.Color GetDefaultSelectedBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 58, 123, 227);
		}
		#endregion //GetDefaultXXXXXX
		#endregion //Protected Methods

		#region PrivateMethods

		private void Initialize()
		{
			this.Background = this.GetDefaultBackground();

			this.SelectedForeground = this.GetDefaultSelectedForeground();

			this.SelectedBackground = this.GetDefaultSelectedBackground();

			this.GradientType = GradientType.Smooth;

			this.ContentType = SegmentedToggleContentType.Text;
		}

		#endregion //PrivateMethods


		#endregion //Methods

        
        #region Internal Methods

        void IButtonBar.SelectItem(ButtonBarItem t)
        {
            this.SelectItem(t);
        }

		#region HoldOvers
		#region CreateItem
		public virtual ButtonBarItem CreateItem(String content, bool isSelected)
		{
			return new SegmentedToggleItem
			{
				Text = content,
				IsSelected = isSelected
			};
		}
		#endregion
		#region AddItem
		public void AddItem(ButtonBarItem bbi)
		{
			ButtonBarItem item = bbi as SegmentedToggleItem;
			if (item != null)
			{
				this.Items.Add(item);
			}
		}
		#endregion
		#region Remove
		public void Remove(ButtonBarItem bbi)
		{
			this.Items.Remove(bbi as SegmentedToggleItem);
		}
		#endregion
		#region ElementAt
		public ButtonBarItem ElementAt(int index)
		{
			return this.Items[index];
		}
		#endregion
		#region FindItem
		public ButtonBarItem FindItem(Func<ButtonBarItem, bool> condition)
		{
			return this.Items.FirstOrDefault(condition);
		}
		#endregion


		#endregion

		#endregion


		#region Event Generators
		protected override ButtonBarItemEventArgs CreateItemEventArgs(ButtonBarItem item)
		{
			return new ButtonBarItemEventArgs(item);
		}
		#endregion

		#region Overrides
		protected override double GetDefaultFontSize()
        {
            return 17;
        }
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
        {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Medium;
        }
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			  return System.Windows.Media.Color.FromArgb(255, 117, 117, 117);
		}
		#endregion //Overrides
		#region Static Methods
		private static String GetSetContentDescription(DataProperty property, object value)
		{
			SegmentedToggleContentType type = (value == null ? SegmentedToggleContentType.Text : (SegmentedToggleContentType)value);
			switch (type)
			{
				case SegmentedToggleContentType.Icon:
					return SR.IconContentType;
				default:
					return SR.TextContentType;
			}
		}
        #endregion
    }
	#endregion //Base Class
}
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedToggle : Infragistics.Prototypes.IOS.Model.SegmentedToggle
    {
		
		
		
		///<summary>
		///Gets the DataTypeInstance for the SegmentedToggle.
		///</summary>
		public static readonly DataType DataTypeInstance;
        public const String DefaultIconId = "iOS 7 Favorites";

        #region LoadDefault
		public static void LoadDefault(DataObject obj)
		{
			var toggle = (SegmentedToggle)obj;
				toggle.Items.Add(new SegmentedToggleItem { Text = SR.First, IsSelected = true });
				toggle.Items.Add(new SegmentedToggleItem { Text = SR.Second });
		}
        #endregion //LoadDefault

        #region CreateItem
        public override ButtonBarItem CreateItem(String content, bool isSelected)
        {
            return new SegmentedToggleItem
            {
                Text = content,
                IsSelected = isSelected
            };
        }
        #endregion //CreateItem

        #region Overrides
        protected override System.Windows.Media.Color GetDefaultSelectedBackground()
        {
            return System.Windows.Media.Color.FromArgb(255, 0, 122, 255);
        }

        protected override System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.White;
        }
        protected override double GetDefaultFontSize()
        {
            return 12;
        }
        #endregion //Overrides
		#region Static Constructor
		static SegmentedToggle()
		{
			DataTypeInstance = new DataType( "Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedToggle", DataTypeKind.Custom, typeof(SegmentedToggle), typeof(Infragistics.Prototypes.IOS.Model.SegmentedToggle), null, t => new SegmentedToggle(),null,null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			{
				var metadata = new ControlDesignMetadata
				{
					Width = 160,
					MinWidth = 30,
					Height = 29,
					Index = 0,
					ResizeDirection = ResizeDirections.Horizontal,
					DisplayInToolbox = true,
                    Category = ControlCategory.AllControls,
				};

				metadata.ControlName = SR.SegmentedToggle;
				metadata.SearchTerms.Capacity = 2;
				metadata.SearchTerms.Add("Options");
				metadata.SearchTerms.Add("Radio");
				metadata.Category = ControlCategory.iOS;
				metadata.ImageResource = "IOS7SegmentedControlImage";
				metadata.LoadDefault = LoadDefault;
				DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
				
			}

		}
		#endregion //Static Constructor
		public SegmentedToggle()
		{

		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
    }
}
