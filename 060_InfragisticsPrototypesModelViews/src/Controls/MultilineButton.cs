namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class MultilineButton : Control
    {
        public static readonly DataType DataTypeInstance;
    
        public static readonly DataProperty TitleProperty;
        
        public static readonly DataProperty TitleForegroundProperty;
        
        public static readonly DataProperty TitleFontSizeProperty;
        
        public static readonly DataProperty TitleFontFamilyProperty;
        
        public static readonly DataProperty TitleFontStyleProperty;
        
        public static readonly DataProperty HintProperty;
        
        public static readonly DataProperty HintForegroundProperty;
        
        public static readonly DataProperty HintFontSizeProperty;
        
        public static readonly DataProperty HintFontFamilyProperty;
        
        public static readonly DataProperty HintFontStyleProperty;
        
        public static readonly DataProperty BackgroundProperty;
        
        public static readonly DataProperty BorderColorProperty;
        
        public static readonly DataProperty CornerRadiusProperty;
        
        public static readonly DataProperty BorderThicknessProperty;
        
        private String _title;
        
        private Color _titleForeground;
        
        private Double _titleFontSize;
        
        private String _titleFontFamily;
        
        private FontStyle _titleFontStyle;
        
        private String _hint;
        
        private Color _hintForeground;
        
        private Double _hintFontSize;
        
        private String _hintFontFamily;
        
        private FontStyle _hintFontStyle;
        
        private Color _background;
        
        private Color _borderColor;
        
        private CornerRadius _cornerRadius;
        
        private Thickness _borderThickness;
        
        private static void LoadDefault(DataObject obj)
        {
            MultilineButton o = (MultilineButton)obj;
            o.Title = "Multiline Button";
            o.TitleFontStyle = (FontStyle.Bold);
            o.Hint = "Second line of text";
        }
        
        static MultilineButton()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "MultilineButton", DataTypeKind.CompositeType, typeof(MultilineButton), typeof(Control), null, ((Func<DataType, Object>)((t) => { return new MultilineButton(); })), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);
            TitleProperty = DataProperty.Create(DataTypeInstance, "Title", typeof(String), String.Empty, DataPropertyFlags.None);
            TitleForegroundProperty = DataProperty.Create(DataTypeInstance, "TitleForeground", ColorDataType.Instance, (Color.FromArgb(255, 40, 40, 40)), DataPropertyFlags.None);
            TitleFontSizeProperty = DataProperty.Create(DataTypeInstance, "TitleFontSize", typeof(Double), 15.0, DataPropertyFlags.None);
            TitleFontFamilyProperty = DataProperty.Create(DataTypeInstance, "TitleFontFamily", typeof(String), "Open Sans", DataPropertyFlags.None);
            TitleFontStyleProperty = DataProperty.Create(DataTypeInstance, "TitleFontStyle", FontStyleDataType.Instance, FontStyle.Normal, DataPropertyFlags.None);
            HintProperty = DataProperty.Create(DataTypeInstance, "Hint", typeof(String), String.Empty, DataPropertyFlags.None);
            HintForegroundProperty = DataProperty.Create(DataTypeInstance, "HintForeground", ColorDataType.Instance, (Color.FromArgb(255, 40, 40, 40)), DataPropertyFlags.None);
            HintFontSizeProperty = DataProperty.Create(DataTypeInstance, "HintFontSize", typeof(Double), 11.0, DataPropertyFlags.None);
            HintFontFamilyProperty = DataProperty.Create(DataTypeInstance, "HintFontFamily", typeof(String), "Open Sans", DataPropertyFlags.None);
            HintFontStyleProperty = DataProperty.Create(DataTypeInstance, "HintFontStyle", FontStyleDataType.Instance, FontStyle.Normal, DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, (Color.FromArgb(255, 249, 249, 249)), DataPropertyFlags.None);
            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, (Color.FromArgb(255, 185, 185, 185)), DataPropertyFlags.None);
            CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", CornerRadiusDataType.Instance, (CreateCornerRadiusPropertyDefaultValue()), DataPropertyFlags.None);
            BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", ThicknessDataType.Instance, (CreateBorderThicknessPropertyDefaultValue()), DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata { Width = 165, Height = 70, Category = ControlCategory.CommonContent, LoadDefault = LoadDefault, Index = 17 };
            controlMetadata.SearchTerms.Capacity = 2;
            controlMetadata.SearchTerms.Add("Button");
            controlMetadata.SearchTerms.Add("Command");
            controlMetadata.ControlName = SR.MultilineButtonControlName;
            controlMetadata.TextProperty = TitleProperty;
            controlMetadata.FontStylePropertyNames.Capacity = 2;
            controlMetadata.FontStylePropertyNames.Add("TitleFontStyle");
            controlMetadata.FontStylePropertyNames.Add("HintFontStyle");
            controlMetadata.SupportsResponsive = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);
            DataObjectImpl.SetMetadataCapacity(TitleForegroundProperty, 1);
            DataObjectImpl.AddMetadata(TitleForegroundProperty, new PropertyDesignMetadata { Description = SR.TitleForeground });
            DataObjectImpl.SetMetadataCapacity(TitleFontSizeProperty, 1);
            DataObjectImpl.AddMetadata(TitleFontSizeProperty, new PropertyDesignMetadata { Description = SR.TitleSize });
            DataObjectImpl.SetMetadataCapacity(TitleFontFamilyProperty, 1);
            DataObjectImpl.AddMetadata(TitleFontFamilyProperty, new PropertyDesignMetadata { Description = SR.TitleFont, InitsWithDefaultProjectFontValue = true });
            DataObjectImpl.SetMetadataCapacity(TitleFontStyleProperty, 1);
            DataObjectImpl.AddMetadata(TitleFontStyleProperty, new PropertyDesignMetadata { Description = SR.TitleFormatting });
            DataObjectImpl.SetMetadataCapacity(HintForegroundProperty, 1);
            DataObjectImpl.AddMetadata(HintForegroundProperty, new PropertyDesignMetadata { Description = SR.HintForeground });
            DataObjectImpl.SetMetadataCapacity(HintFontSizeProperty, 1);
            DataObjectImpl.AddMetadata(HintFontSizeProperty, new PropertyDesignMetadata { Description = SR.HintSize });
            DataObjectImpl.SetMetadataCapacity(HintFontFamilyProperty, 1);
            DataObjectImpl.AddMetadata(HintFontFamilyProperty, new PropertyDesignMetadata { Description = SR.HintFont, InitsWithDefaultProjectFontValue = true });
            DataObjectImpl.SetMetadataCapacity(HintFontStyleProperty, 1);
            DataObjectImpl.AddMetadata(HintFontStyleProperty, new PropertyDesignMetadata { Description = SR.HintFormatting });
            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            DataObjectImpl.AddMetadata(CornerRadiusProperty, new PropertyDesignMetadata { Description = SR.CornerRounding });
            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            DataObjectImpl.AddMetadata(BorderThicknessProperty, new PropertyDesignMetadata { Description = SR.BorderThickness });
        }
        
        public MultilineButton()
        {
            this.Initialize();
        }
        
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 14;
            collection.Add(TitleProperty);
            collection.Add(TitleForegroundProperty);
            collection.Add(TitleFontSizeProperty);
            collection.Add(TitleFontFamilyProperty);
            collection.Add(TitleFontStyleProperty);
            collection.Add(HintProperty);
            collection.Add(HintForegroundProperty);
            collection.Add(HintFontSizeProperty);
            collection.Add(HintFontFamilyProperty);
            collection.Add(HintFontStyleProperty);
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(CornerRadiusProperty);
            collection.Add(BorderThicknessProperty);
        }
    
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(MultilineButton.TitleProperty, _title);
            writer.WriteObject(MultilineButton.TitleForegroundProperty, _titleForeground);
            writer.WriteDouble(MultilineButton.TitleFontSizeProperty, _titleFontSize);
            writer.WriteString(MultilineButton.TitleFontFamilyProperty, _titleFontFamily);
            writer.WriteEnum(MultilineButton.TitleFontStyleProperty, _titleFontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteString(MultilineButton.HintProperty, _hint);
            writer.WriteObject(MultilineButton.HintForegroundProperty, _hintForeground);
            writer.WriteDouble(MultilineButton.HintFontSizeProperty, _hintFontSize);
            writer.WriteString(MultilineButton.HintFontFamilyProperty, _hintFontFamily);
            writer.WriteEnum(MultilineButton.HintFontStyleProperty, _hintFontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteObject(MultilineButton.BackgroundProperty, _background);
            writer.WriteObject(MultilineButton.BorderColorProperty, _borderColor);
            writer.WriteObject(MultilineButton.CornerRadiusProperty, _cornerRadius);
            writer.WriteObject(MultilineButton.BorderThicknessProperty, _borderThickness);
            base.WriteValues(writer);
        }
        
        protected override Object GetValue(DataProperty prop, Boolean createDefaultInstance)
        {
            String propName = prop.Name; int propLength = propName.Length;
            switch (propLength)
            {
                case 4:
                    if ((Object)prop == (Object)MultilineButton.HintProperty) return this.Hint;
                    break;
                case 5:
                    if ((Object)prop == (Object)MultilineButton.TitleProperty) return this.Title;
                    break;
                case 10:
                    if ((Object)prop == (Object)MultilineButton.BackgroundProperty) return this.Background;
                    break;
                case 11:
                    if ((Object)prop == (Object)MultilineButton.BorderColorProperty) return this.BorderColor;
                    break;
                case 12:
                    if ((Object)prop == (Object)MultilineButton.HintFontSizeProperty) return this.HintFontSize;
                    else if ((Object)prop == (Object)MultilineButton.CornerRadiusProperty) return this.CornerRadius;
                    break;
                case 13:
                    if ((Object)prop == (Object)MultilineButton.TitleFontSizeProperty) return this.TitleFontSize;
                    else if ((Object)prop == (Object)MultilineButton.HintFontStyleProperty) return this.HintFontStyle;
                    break;
                case 14:
                    if ((Object)prop == (Object)MultilineButton.TitleFontStyleProperty) return this.TitleFontStyle;
                    else if ((Object)prop == (Object)MultilineButton.HintForegroundProperty) return this.HintForeground;
                    else if ((Object)prop == (Object)MultilineButton.HintFontFamilyProperty) return this.HintFontFamily;
                    break;
                case 15:
                    if ((Object)prop == (Object)MultilineButton.TitleForegroundProperty) return this.TitleForeground;
                    else if ((Object)prop == (Object)MultilineButton.TitleFontFamilyProperty) return this.TitleFontFamily;
                    else if ((Object)prop == (Object)MultilineButton.BorderThicknessProperty) return this.BorderThickness;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        protected override void SetValue(DataProperty prop, Object value)
        {
            String propName = prop.Name; int propLength = propName.Length;
            switch (propLength)
            {
                case 4:
                    if ((Object)prop == (Object)MultilineButton.HintProperty) { this.Hint = (String)value; return; }
                    break;
                case 5:
                    if ((Object)prop == (Object)MultilineButton.TitleProperty) { this.Title = (String)value; return; }
                    break;
                case 10:
                    if ((Object)prop == (Object)MultilineButton.BackgroundProperty) { this.Background = (Color)value; return; }
                    break;
                case 11:
                    if ((Object)prop == (Object)MultilineButton.BorderColorProperty) { this.BorderColor = (Color)value; return; }
                    break;
                case 12:
                    if ((Object)prop == (Object)MultilineButton.HintFontSizeProperty) { this.HintFontSize = (Double)value; return; }
                    else if ((Object)prop == (Object)MultilineButton.CornerRadiusProperty) { this.CornerRadius = (CornerRadius)value; return; }
                    break;
                case 13:
                    if ((Object)prop == (Object)MultilineButton.TitleFontSizeProperty) { this.TitleFontSize = (Double)value; return; }
                    else if ((Object)prop == (Object)MultilineButton.HintFontStyleProperty) { this.HintFontStyle = (FontStyle)value; return; }
                    break;
                case 14:
                    if ((Object)prop == (Object)MultilineButton.TitleFontStyleProperty) { this.TitleFontStyle = (FontStyle)value; return; }
                    else if ((Object)prop == (Object)MultilineButton.HintForegroundProperty) { this.HintForeground = (Color)value; return; }
                    else if ((Object)prop == (Object)MultilineButton.HintFontFamilyProperty) { this.HintFontFamily = (String)value; return; }
                    break;
                case 15:
                    if ((Object)prop == (Object)MultilineButton.TitleForegroundProperty) { this.TitleForeground = (Color)value; return; }
                    else if ((Object)prop == (Object)MultilineButton.TitleFontFamilyProperty) { this.TitleFontFamily = (String)value; return; }
                    else if ((Object)prop == (Object)MultilineButton.BorderThicknessProperty) { this.BorderThickness = (Thickness)value; return; }
                    break;
            }
            base.SetValue(prop, value);
        }
        
        private void Initialize()
        {
            CornerRadius defVal_0 = (new CornerRadius(0.0));
            Thickness defVal_1 = (new Thickness(1.0));
            this.Title = String.Empty;
            this.TitleForeground = (Color.FromArgb(255, 40, 40, 40));
            this.TitleFontSize = 15.0;
            this.TitleFontFamily = "Open Sans";
            this.Hint = String.Empty;
            this.HintForeground = (Color.FromArgb(255, 40, 40, 40));
            this.HintFontSize = 11.0;
            this.HintFontFamily = "Open Sans";
            this.Background = (Color.FromArgb(255, 249, 249, 249));
            this.BorderColor = (Color.FromArgb(255, 185, 185, 185));
            this.CornerRadius = defVal_0;
            this.BorderThickness = defVal_1;
        }

        private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            CornerRadius defVal_0 = (new CornerRadius(0.0));
            return defVal_0;
        }

        private static Thickness CreateBorderThicknessPropertyDefaultValue()
        {
            Thickness defVal_0 = (new Thickness(1.0));
            return defVal_0;
        }
        
        public String Title
        {
            get 
            {
                return _title;
            }
            set 
            {
                if (_title != value) {
                    DataObjectImpl.ValidateStringValue(value, "Title");
                    DataObjectImpl.SetValue(this, TitleProperty, value, null, ref _title);
                }
            }
        }
        
        public Color TitleForeground
        {
            get 
            {
                return _titleForeground;
            }
            set 
            {
                if (_titleForeground != value) {
                    DataObjectImpl.SetValue(this, TitleForegroundProperty, value, null, ref _titleForeground);
                }
            }
        }
        
        public Double TitleFontSize
        {
            get 
            {
                return _titleFontSize;
            }
            set 
            {
                if (_titleFontSize != value) {
                    DataObjectImpl.SetValue(this, TitleFontSizeProperty, value, null, ref _titleFontSize);
                }
            }
        }
        
        public String TitleFontFamily
        {
            get 
            {
                return _titleFontFamily;
            }
            set 
            {
                if (_titleFontFamily != value) {
                    DataObjectImpl.ValidateStringValue(value, "TitleFontFamily");
                    DataObjectImpl.SetValue(this, TitleFontFamilyProperty, value, null, ref _titleFontFamily);
                }
            }
        }
        
        public FontStyle TitleFontStyle
        {
            get 
            {
                return _titleFontStyle;
            }
            set 
            {
                if (_titleFontStyle != value) {
                    DataObjectImpl.SetValue(this, TitleFontStyleProperty, value, null, ref _titleFontStyle);
                }
            }
        }
        
        public String Hint
        {
            get 
            {
                return _hint;
            }
            set 
            {
                if (_hint != value) {
                    DataObjectImpl.ValidateStringValue(value, "Hint");
                    DataObjectImpl.SetValue(this, HintProperty, value, null, ref _hint);
                }
            }
        }
        
        public Color HintForeground
        {
            get 
            {
                return _hintForeground;
            }
            set 
            {
                if (_hintForeground != value) {
                    DataObjectImpl.SetValue(this, HintForegroundProperty, value, null, ref _hintForeground);
                }
            }
        }
        
        public Double HintFontSize
        {
            get 
            {
                return _hintFontSize;
            }
            set 
            {
                if (_hintFontSize != value) {
                    DataObjectImpl.SetValue(this, HintFontSizeProperty, value, null, ref _hintFontSize);
                }
            }
        }
        
        public String HintFontFamily
        {
            get 
            {
                return _hintFontFamily;
            }
            set 
            {
                if (_hintFontFamily != value) {
                    DataObjectImpl.ValidateStringValue(value, "HintFontFamily");
                    DataObjectImpl.SetValue(this, HintFontFamilyProperty, value, null, ref _hintFontFamily);
                }
            }
        }
        
        public FontStyle HintFontStyle
        {
            get 
            {
                return _hintFontStyle;
            }
            set 
            {
                if (_hintFontStyle != value) {
                    DataObjectImpl.SetValue(this, HintFontStyleProperty, value, null, ref _hintFontStyle);
                }
            }
        }
        
        public Color Background
        {
            get 
            {
                return _background;
            }
            set 
            {
                if (_background != value) {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }
        
        public Color BorderColor
        {
            get 
            {
                return _borderColor;
            }
            set 
            {
                if (_borderColor != value) {
                    DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref _borderColor);
                }
            }
        }
        
        public CornerRadius CornerRadius
        {
            get 
            {
                return _cornerRadius;
            }
            set 
            {
                if (_cornerRadius != value) {
                    DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
                }
            }
        }
        
        public Thickness BorderThickness
        {
            get 
            {
                return _borderThickness;
            }
            set 
            {
                if (_borderThickness != value) {
                    DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref _borderThickness);
                }
            }
        }
    }
}
