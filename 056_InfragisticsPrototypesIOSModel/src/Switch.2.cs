using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;


#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Model
{
    [SuppressMessage("Microsoft.Design", "CA1710")]
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Switch : Control
    {
        #region Static

        /// <summary>
        /// Provides reflection data for the <see cref="Switch"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.IOS.Model",
            "Switch",
            DataTypeKind.CompositeType,
            typeof(Switch),
            typeof(Control),
            null,
            t => new Switch(),
            LoadTypeMembers,
            null);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.On"/> property.
        /// </summary>
        public static readonly DataProperty OnProperty = DataProperty.Create(DataTypeInstance, "On", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.FontSize"/> property.
        /// </summary>
        public static readonly DataProperty FontSizeProperty = DataProperty.Create(DataTypeInstance, "FontSize", typeof(double), 11.0, DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.FontFamily"/> property.
        /// </summary>
        public static readonly DataProperty FontFamilyProperty = DataProperty.Create(DataTypeInstance, "FontFamily", typeof(string), "Open Sans", DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.FontStyle"/> property.
        /// </summary>
        public static readonly DataProperty FontStyleProperty = DataProperty.Create(DataTypeInstance, "FontStyle", FontStyleDataType.Instance, 0, DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.OnText"/> property.
        /// </summary>
        public static readonly DataProperty OnTextProperty = DataProperty.Create(DataTypeInstance, "OnText", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.OnForeground"/> property.
        /// </summary>
        public static readonly DataProperty OnForegroundProperty = DataProperty.Create(DataTypeInstance, "OnForeground", ColorDataType.Instance, Color.FromArgb(255, 255, 255, 255), DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.OnBackground"/> property.
        /// </summary>
        public static readonly DataProperty OnBackgroundProperty = DataProperty.Create(DataTypeInstance, "OnBackground", ColorDataType.Instance, Color.FromArgb(255, 87, 151, 199), DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.OffText"/> property.
        /// </summary>
        public static readonly DataProperty OffTextProperty = DataProperty.Create(DataTypeInstance, "OffText", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Provides reflection data for the <see cref="Switch.OffForeground"/> property.
        /// </summary>
        public static readonly DataProperty OffForegroundProperty = DataProperty.Create(DataTypeInstance, "OffForeground", ColorDataType.Instance, Color.FromArgb(255, 40, 40, 40), DataPropertyFlags.None);

        static Switch()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata typeMetadata = new ControlDesignMetadata();
            typeMetadata.Width = double.NaN;
            typeMetadata.Height = double.NaN;
            typeMetadata.ResizeDirection = ResizeDirections.None;
            typeMetadata.Index = 1;
            typeMetadata.Category = ControlCategory.Common;
            DataCollection<string> searchTerms = typeMetadata.SearchTerms;
            searchTerms.Capacity = 1;
            searchTerms.Add("Switch");
            typeMetadata.DefaultEvent = Control.ClickEvent;
            typeMetadata.LoadDefault = LoadDefault;
            typeMetadata.ImageResource = "IOSSwitchImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, typeMetadata);

            DataObjectImpl.SetMetadataCapacity(FontSizeProperty, 1);
            PropertyDesignMetadata fontSizeMetadata = new PropertyDesignMetadata();
            fontSizeMetadata.Description = SR.FontSize;
            DataObjectImpl.AddMetadata(FontSizeProperty, fontSizeMetadata);

            DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);
            PropertyDesignMetadata fontFamilyMetadata = new PropertyDesignMetadata();
            fontFamilyMetadata.Description = SR.FontFamily;
            DataObjectImpl.AddMetadata(FontFamilyProperty, fontFamilyMetadata);

            DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);
            PropertyDesignMetadata fontStyleMetadata = new PropertyDesignMetadata();
            fontStyleMetadata.Description = SR.FontStyle;
            DataObjectImpl.AddMetadata(FontStyleProperty, fontStyleMetadata);

            DataObjectImpl.SetMetadataCapacity(OnForegroundProperty, 1);
            PropertyDesignMetadata onForegroundMetadata = new PropertyDesignMetadata();
            onForegroundMetadata.Description = SR.OnColor;
            DataObjectImpl.AddMetadata(OnForegroundProperty, onForegroundMetadata);

            DataObjectImpl.SetMetadataCapacity(OnBackgroundProperty, 1);
            PropertyDesignMetadata onBackgroundMetadata = new PropertyDesignMetadata();
            onBackgroundMetadata.Description = SR.OnBackground;
            DataObjectImpl.AddMetadata(OnBackgroundProperty, onBackgroundMetadata);

            DataObjectImpl.SetMetadataCapacity(OffForegroundProperty, 1);
            PropertyDesignMetadata offForegroundMetadata = new PropertyDesignMetadata();
            offForegroundMetadata.Description = SR.OffColor;
            DataObjectImpl.AddMetadata(OffForegroundProperty, offForegroundMetadata);
        }
        #endregion // Static

        #region Defaults

        private static void LoadDefault(DataObject dataObject)
        {
            Switch instance = (Switch)dataObject;
            instance.FontFamily = ThemeDefaultValues.FontFamily;
            instance.OnText = SR.On;
            instance.OffText = SR.Off;
        }

        #endregion // Defaults

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the Switch class.
        /// </summary>
        /// <remarks>
        /// This constructor is available for use in XAML. In code, it is recommended that you use the object initializer. 
        /// For example:
        /// <code>var instance = new Switch { Property = value, ... };</code>
        /// </remarks>
        public Switch()
        {
            Initialize();
        }

        /// <summary>
        /// Ensures the mambers of the <see cref="Switch"/> type have been loaded.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 9;

            collection.Add(OnProperty);
            collection.Add(FontSizeProperty);
            collection.Add(FontFamilyProperty);
            collection.Add(FontStyleProperty);
            collection.Add(OnTextProperty);
            collection.Add(OnForegroundProperty);
            collection.Add(OnBackgroundProperty);
            collection.Add(OffTextProperty);
            collection.Add(OffForegroundProperty);
        }

        /// <summary>
        /// Gets the <see cref="DataObject" /> metadata for this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="DataType"/> object describing this instance.
        /// </returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Saves property values to the specified <see cref="IDataPropertyWriter"/> for this instance.
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> to save values to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteBool(OnProperty, this._on);
            writer.WriteDouble(FontSizeProperty, this._fontSize);
            writer.WriteString(FontFamilyProperty, this._fontFamily);
            writer.WriteEnum(FontStyleProperty, this._fontStyle, FontStyleDataType.Instance.Flags);
            writer.WriteString(OnTextProperty, this._onText);
            writer.WriteObject(OnForegroundProperty, this._onForeground);
            writer.WriteObject(OnBackgroundProperty, this._onBackground);
            writer.WriteString(OffTextProperty, this._offText);
            writer.WriteObject(OffForegroundProperty, this._offForeground);

            base.WriteValues(writer);
        }

        #endregion // Initialization

        #region Property Getters/Setters

        /// <summary>
        /// Gets the value for the specified property on this instance.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> whose value should be returned.</param> 
        /// <param name="createDefaultInstance">A value indicating whether an instance of a default object should be created when unset.</param> 
        /// <returns>
        /// The value of the specified property.
        /// </returns>
        protected override object GetValue(DataProperty prop, Boolean createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 2: //  { On }
                    if (prop == Switch.OnProperty)
                        return this.On;
                    break;
                case 6: //  { OnText }
                    if (prop == Switch.OnTextProperty)
                        return this.OnText;
                    break;
                case 7: //  { OffText }
                    if (prop == Switch.OffTextProperty)
                        return this.OffText;
                    break;
                case 8: //  { FontSize }
                    if (prop == Switch.FontSizeProperty)
                        return this.FontSize;
                    break;
                case 9: //  { FontStyle }
                    if (prop == Switch.FontStyleProperty)
                        return this.FontStyle;
                    break;
                case 10: //  { FontFamily }
                    if (prop == Switch.FontFamilyProperty)
                        return this.FontFamily;
                    break;
                case 12: //  { OnForeground, OnBackground }
                    if (prop == Switch.OnForegroundProperty)
                        return this.OnForeground;
                    else if (prop == Switch.OnBackgroundProperty)
                        return this.OnBackground;
                    break;
                case 13: //  { OffForeground }
                    if (prop == Switch.OffForegroundProperty)
                        return this.OffForeground;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified property on this instance.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> whose value should be set.</param>
        /// <param name="value">The value to set on the property.</param>
        protected override void SetValue(DataProperty prop, Object value)
        {
            switch (prop.Name.Length)
            {
                case 2: //  { On }
                    if (prop == Switch.OnProperty)
                    {
                        this.On = (bool)value;
                        return;
                    }
                    break;
                case 6: //  { OnText }
                    if (prop == Switch.OnTextProperty)
                    {
                        this.OnText = (string)value;
                        return;
                    }
                    break;
                case 7: //  { OffText }
                    if (prop == Switch.OffTextProperty)
                    {
                        this.OffText = (string)value;
                        return;
                    }
                    break;
                case 8: //  { FontSize }
                    if (prop == Switch.FontSizeProperty)
                    {
                        this.FontSize = (double)value;
                        return;
                    }
                    break;
                case 9: //  { FontStyle }
                    if (prop == Switch.FontStyleProperty)
                    {
                        this.FontStyle = (FontStyle)value;
                        return;
                    }
                    break;
                case 10: //  { FontFamily }
                    if (prop == Switch.FontFamilyProperty)
                    {
                        this.FontFamily = (string)value;
                        return;
                    }
                    break;
                case 12: //  { OnForeground, OnBackground }
                    if (prop == Switch.OnForegroundProperty)
                    {
                        this.OnForeground = (Color)value;
                        return;
                    }
                    else if (prop == Switch.OnBackgroundProperty)
                    {
                        this.OnBackground = (Color)value;
                        return;
                    }
                    break;
                case 13: //  { OffForeground }
                    if (prop == Switch.OffForegroundProperty)
                    {
                        this.OffForeground = (Color)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion // Property Getters/Setters

        #region Members

        private bool _on;
        private double _fontSize;
        private string _fontFamily;
        private FontStyle _fontStyle;
        private string _onText;
        private Color _onForeground;
        private Color _onBackground;
        private string _offText;
        private Color _offForeground;

        private void Initialize()
        {
            this.FontSize = 11.0;
            this.FontFamily = "Open Sans";
            this.OnText = string.Empty;
            this.OnForeground = Color.FromArgb(255, 255, 255, 255);
            this.OnBackground = Color.FromArgb(255, 87, 151, 199);
            this.OffText = string.Empty;
            this.OffForeground = Color.FromArgb(255, 40, 40, 40);
        }
        #endregion // Members

        #region Properties

        /// <summary>
        /// Gets or sets the value of the on property.
        /// </summary>
        public bool On
        {
            get { return this._on; }
            set
            {
                if (this._on != value)
                {
                    DataObjectImpl.SetValue<bool>(this, OnProperty, value, null, ref this._on);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the font size property.
        /// </summary>
        public double FontSize
        {
            get { return this._fontSize; }
            set
            {
                if (this._fontSize != value)
                {
                    DataObjectImpl.SetValue<double>(this, FontSizeProperty, value, null, ref this._fontSize);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the font family property.
        /// </summary>
        public string FontFamily
        {
            get { return this._fontFamily; }
            set
            {
                if (this._fontFamily != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "FontFamily");
                    DataObjectImpl.SetValue<string>(this, FontFamilyProperty, value, null, ref this._fontFamily);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the font style property.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return this._fontStyle; }
            set
            {
                if (this._fontStyle != value)
                {
                    DataObjectImpl.SetValue<FontStyle>(this, FontStyleProperty, value, null, ref this._fontStyle);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the on text property.
        /// </summary>
        public string OnText
        {
            get { return this._onText; }
            set
            {
                if (this._onText != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "OnText");
                    DataObjectImpl.SetValue<string>(this, OnTextProperty, value, null, ref this._onText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the on foreground property.
        /// </summary>
         [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Color")]
       public Color OnForeground
        {
            get { return this._onForeground; }
            set
            {
                if (this._onForeground != value)
                {
                    DataObjectImpl.SetValue<Color>(this, OnForegroundProperty, value, null, ref this._onForeground);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the on background property.
        /// </summary>
         [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Color")]
       public Color OnBackground
        {
            get { return this._onBackground; }
            set
            {
                if (this._onBackground != value)
                {
                    DataObjectImpl.SetValue<Color>(this, OnBackgroundProperty, value, null, ref this._onBackground);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the off text property.
        /// </summary>
        public string OffText
        {
            get { return this._offText; }
            set
            {
                if (this._offText != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "OffText");
                    DataObjectImpl.SetValue<string>(this, OffTextProperty, value, null, ref this._offText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the off foreground property.
        /// </summary>
         [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Media.Color")]
       public Color OffForeground
        {
            get { return this._offForeground; }
            set
            {
                if (this._offForeground != value)
                {
                    DataObjectImpl.SetValue<Color>(this, OffForegroundProperty, value, null, ref this._offForeground);
                }
            }
        }
        #endregion // Properties
    }
}

#pragma warning restore 1591
