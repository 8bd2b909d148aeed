namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Models.Injection;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedToggle : TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>, IButtonBar
    {
        #region Public Constants
        
        public const string DefaultIconId = "Star";
        #endregion

        #region Public Static Members
        public static readonly DataType DataTypeInstance;
        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty;
        public static readonly Infragistics.Models.Data.DataProperty SelectedForegroundProperty;
        public static readonly Infragistics.Models.Data.DataProperty SelectedBackgroundProperty;
        public static readonly Infragistics.Models.Data.DataProperty GradientTypeProperty;     
        public static readonly Infragistics.Models.Data.DataProperty ContentTypeProperty;     
		#endregion

		#region Private Members
		private System.Windows.Media.Color _background;
		private System.Windows.Media.Color _selectedForeground;
		private System.Windows.Media.Color _selectedBackground;
		private GradientType _gradientType;
		private SegmentedToggleContentType _contentType; 

        #endregion 

        #region Constructors
        static SegmentedToggle()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.IOS.Model",
                "SegmentedToggle",
                DataTypeKind.Class,
                typeof(SegmentedToggle),
                typeof(TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>),
                null,
                t => new SegmentedToggle(),
                LoadTypeMembers,
                null);

            BackgroundProperty = DataProperty.Create<SegmentedToggle, Color>(
                DataTypeInstance, "Background", ColorDataType.Instance, GetDefaultBackgroundFor, DataPropertyFlags.None);
            SelectedForegroundProperty = DataProperty.Create<SegmentedToggle, Color>(
                DataTypeInstance, "SelectedForeground", ColorDataType.Instance, GetDefaultSelectedForegroundFor, DataPropertyFlags.None);
            SelectedBackgroundProperty = DataProperty.Create<SegmentedToggle, Color>(
                DataTypeInstance, "SelectedBackground", ColorDataType.Instance, GetDefaultSelectedBackgroundFor, DataPropertyFlags.None);
            GradientTypeProperty = DataProperty.Create(
                DataTypeInstance, "GradientType", GradientTypeDataType.Instance, Infragistics.Prototypes.IOS.Model.GradientType.Smooth, DataPropertyFlags.None);
            ContentTypeProperty = DataProperty.Create(
                DataTypeInstance, "ContentType", SegmentedToggleContentTypeDataType.Instance, SegmentedToggleContentType.Text, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            metadata.Width = 160d;
            metadata.MinWidth = 30;
            metadata.Height = 43d;
            metadata.Index = 0;
            metadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Both;
            metadata.DisplayInToolbox = true;
            metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
            metadata.ControlName = SR.SegmentedToggle;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add("Options");
            searchTerms.Add("Radio");
            metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Input;
            metadata.ImageResource = "IOSSegmentedControlImage";
            metadata.LoadDefault = LoadDefault;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

            DataObjectImpl.SetMetadataCapacity(SelectedForegroundProperty, 1);
            var selectedForegroundMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            selectedForegroundMetadata.Description = SR.SelectedForeground;
            DataObjectImpl.AddMetadata(SelectedForegroundProperty, selectedForegroundMetadata);

            DataObjectImpl.SetMetadataCapacity(SelectedBackgroundProperty, 1);
            var selectedBackgroundMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            selectedBackgroundMetadata.Description = SR.SelectedBackground;
            DataObjectImpl.AddMetadata(SelectedBackgroundProperty, selectedBackgroundMetadata);

            DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
            var gradientTypeMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            gradientTypeMetadata.Description = SR.Gradient;
            DataObjectImpl.AddMetadata(GradientTypeProperty, gradientTypeMetadata);

            DataObjectImpl.SetMetadataCapacity(ContentTypeProperty, 1);
            var contentTypeMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            contentTypeMetadata.SetDescription = GetSetContentDescription;
            DataObjectImpl.AddMetadata(ContentTypeProperty, contentTypeMetadata);
        }

        public SegmentedToggle()
        {
            Initialize();
        }
        #endregion

        #region Properties
        public System.Windows.Media.Color Background
        {
            get { return _background; }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }

        public System.Windows.Media.Color SelectedForeground
        {
            get { return _selectedForeground; }
            set
            {
                if (_selectedForeground != value)
                {
                    DataObjectImpl.SetValue<Color>(this, SelectedForegroundProperty, value, null, ref _selectedForeground);
                }
            }
        }

        public System.Windows.Media.Color SelectedBackground
        {
            get { return _selectedBackground; }
            set
            {
                if (_selectedBackground != value)
                {
                    DataObjectImpl.SetValue<Color>(this, SelectedBackgroundProperty, value, null, ref _selectedBackground);
                }
            }
        }

        public GradientType GradientType
        {
            get { return _gradientType; }
            set
            {
                if (_gradientType != value)
                {
                    DataObjectImpl.SetValue<GradientType>(this, GradientTypeProperty, value, null, ref _gradientType);
                }
            }
        }

        public SegmentedToggleContentType ContentType
        {
            get { return _contentType; }
            set
            {
                if (_contentType != value)
                {
                    DataObjectImpl.SetValue<SegmentedToggleContentType>(this, ContentTypeProperty, value, null, ref _contentType);
                }
            }
        }
        #endregion

        #region Data Members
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

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteObject(SelectedForegroundProperty, _selectedForeground);
            writer.WriteObject(SelectedBackgroundProperty, _selectedBackground);
            writer.WriteEnum(GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags);
            writer.WriteEnum(ContentTypeProperty, _contentType, SegmentedToggleContentTypeDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == BackgroundProperty)
            {
                return Background;
            }
            if (prop == ContentTypeProperty)
            {
                return ContentType;
            }
            if (prop == GradientTypeProperty)
            {
                return this.GradientType;
            }
            if (prop == SelectedForegroundProperty)
            {
                return SelectedForeground;
            }
            if (prop == SelectedBackgroundProperty)
            {
                return SelectedBackground;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == BackgroundProperty)
            {
                Background = (Color)value;
                return;
            }
            if (prop == ContentTypeProperty)
            {
                ContentType = (SegmentedToggleContentType)value;
                return;
            }
            if (prop == GradientTypeProperty)
            {
                this.GradientType = (GradientType)value;
                return;
            }
            if (prop == SelectedForegroundProperty)
            {
                SelectedForeground = (Color)value;
                return;
            }
            if (prop == SelectedBackgroundProperty)
            {
                SelectedBackground = (Color)value;
                return;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            Background = GetDefaultBackground();
            SelectedForeground = GetDefaultSelectedForeground();
            SelectedBackground = GetDefaultSelectedBackground();
            this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
            ContentType = SegmentedToggleContentType.Text;
        }
        #endregion

        #region Methods
        public static void LoadDefault(DataObject obj)
        {
            SegmentedToggle segmentedControl = (SegmentedToggle)obj;

            // add default items
            segmentedControl.Items.Add(new SegmentedToggleItem()
            {
                Text = SR.First,
                IsSelected = true
            });
            segmentedControl.Items.Add(new SegmentedToggleItem()
            {
                Text = SR.Second,
            });
        }

        public virtual ButtonBarItem CreateItem(string content, bool isSelected)
        {
            return new SegmentedToggleItem()
            {
                Text = content,
                IsSelected = isSelected
            };
        }

        #region IButtonBar Members

        public void AddItem(ButtonBarItem bbi)
        {
            var ssi = bbi as SegmentedToggleItem;
            if (ssi != null)
            {
                this.Items.Add(ssi);
            }
        }

        public  void  Remove(ButtonBarItem bbi)
        {
            this.Items.Remove(bbi as SegmentedToggleItem);
        }

        public ButtonBarItem ElementAt(int index)
        {
            return this.Items[index];
        }

        public ButtonBarItem FindItem(Func<ButtonBarItem, bool> condition)
        {
            return this.Items.FirstOrDefault(condition);
        }

        void IButtonBar.SelectItem(ButtonBarItem item)
        {
            base.SelectItem(item);
        }
        #endregion

        protected override ButtonBarItemEventArgs CreateItemEventArgs(ButtonBarItem item)
        {
            return new ButtonBarItemEventArgs(item);
        }
        #endregion 
 
		#region Default Initializers


		protected override System.Windows.Media.Color GetDefaultForeground()
		{
            return Color.FromArgb(0xff, 0x75, 0x75, 0x75);
		}

        protected override double GetDefaultFontSize()
        {
            return 17;
        }

        protected override FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Bold;
        }

		protected virtual System.Windows.Media.Color GetDefaultBackground()
		{
            return Color.FromArgb(0xff, 0xbc, 0xbc, 0xbc);
		}

        protected virtual System.Windows.Media.Color GetDefaultSelectedForeground()
		{
            return Color.FromArgb(0xff, 0xff, 0xff, 0xff);
		}

		protected virtual System.Windows.Media.Color GetDefaultSelectedBackground()
		{
            return Color.FromArgb(0xff, 0x3a, 0x7b, 0xe3);
		}

        private static System.Windows.Media.Color GetDefaultBackgroundFor(SegmentedToggle obj)
        {
            return obj.GetDefaultBackground();
        }

        private static System.Windows.Media.Color GetDefaultSelectedForegroundFor(SegmentedToggle obj)
        {
            return obj.GetDefaultSelectedForeground();
        }

        private static System.Windows.Media.Color GetDefaultSelectedBackgroundFor(SegmentedToggle obj)
        {
            return obj.GetDefaultSelectedBackground();
        }

        private static string GetSetContentDescription(DataProperty property, object value)
        {
            SegmentedToggleContentType contentType = value == null ? SegmentedToggleContentType.Text : (SegmentedToggleContentType)value;
            switch (contentType)
            {
                case SegmentedToggleContentType.Icon:
                    return SR.IconContentType;
                case SegmentedToggleContentType.Text:
                default:
                    return SR.TextContentType;
            }
        }
		#endregion // Default Initializers

    }
}
