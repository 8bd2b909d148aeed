using System;
using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

using VisualTree = System.Windows.Controls.Control;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region Text

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class Text : Control
    {
        #region Generated

        #region Static

        #region Fields

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        public static readonly Infragistics.Models.Data.DataProperty ForegroundProperty;

        public static readonly Infragistics.Models.Data.DataProperty FontSizeProperty;

        public static readonly Infragistics.Models.Data.DataProperty FontFamilyProperty;

        public static readonly Infragistics.Models.Data.DataProperty FontStyleProperty;

        #endregion // Fields

        #region Constructor

        static Text()
        {
            Text.DataTypeInstance = new Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Controls", "Text",
                DataTypeKind.CompositeType, typeof(Text), typeof(Control),
                null,
                Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported,
                Text.LoadTypeMembers,
                null);
            Text.ForegroundProperty = Infragistics.Models.Data.DataProperty.Create<Text, System.Windows.Media.Color>(
                Text.DataTypeInstance,
                "Foreground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
                obj => { return Text.GetDefaultForegroundFor(obj); },
                Infragistics.Models.Data.DataPropertyFlags.None);
            Text.FontSizeProperty = Infragistics.Models.Data.DataProperty.Create<Text, System.Double>(
                Text.DataTypeInstance,
                "FontSize",
                obj => { return Text.GetDefaultFontSizeFor(obj); },
                Infragistics.Models.Data.DataPropertyFlags.None);
            Text.FontFamilyProperty = Infragistics.Models.Data.DataProperty.Create(
                Text.DataTypeInstance,
                "FontFamily", typeof(System.String),
                "Open Sans",
                Infragistics.Models.Data.DataPropertyFlags.None);
            Text.FontStyleProperty = Infragistics.Models.Data.DataProperty.Create<Text, FontStyle>(
                Text.DataTypeInstance,
                "FontStyle", FontStyleDataType.Instance,
                obj => { return Text.GetDefaultFontStyleFor(obj); },
                Infragistics.Models.Data.DataPropertyFlags.None);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                Text.ForegroundProperty, 1);
            var ForegroundPropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ForegroundPropertyDM.Description = Prototypes.Model.Views.SR.Foreground;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(Text.ForegroundProperty, ForegroundPropertyDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                Text.FontSizeProperty, 1);
            var FontSizePropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            FontSizePropertyDM.Description = Prototypes.Model.Views.SR.FontSize;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(Text.FontSizeProperty, FontSizePropertyDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                Text.FontFamilyProperty, 1);
            var FontFamilyPropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            FontFamilyPropertyDM.Description = Prototypes.Model.Views.SR.Font;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(Text.FontFamilyProperty, FontFamilyPropertyDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                Text.FontStyleProperty, 1);
            var FontStylePropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            FontStylePropertyDM.Description = Prototypes.Model.Views.SR.Formatting;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(Text.FontStyleProperty, FontStylePropertyDM);
        }

        #endregion // Constructor

        #region Methods

        private static void LoadTypeMembers(
            Infragistics.Models.Data.DataType type,
            Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(Text.ForegroundProperty);
            collection.Add(Text.FontSizeProperty);
            collection.Add(Text.FontFamilyProperty);
            collection.Add(Text.FontStyleProperty);
        }

        #endregion // Methods

        #endregion // Static

        #region Instance
        #region Properties
        public Infragistics.Prototypes.Model.Primitives.Bounds Bounds
        {
            get
            {
                return BoundsHelper.GetBounds(this);
            }
        }
        #endregion

        #region Methods

        protected virtual double GetDefaultFontSize()
        {
            return 13;
        }

        protected virtual System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb(255, 40, 40, 40);  
        }

        protected virtual FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Normal;
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return Text.DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(Text.ForegroundProperty, this._foreground);
            writer.WriteDouble(Text.FontSizeProperty, this._fontSize);
            writer.WriteString(Text.FontFamilyProperty, this._fontFamily);
            writer.WriteEnum(Text.FontStyleProperty, this._fontStyle, FontStyleDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (object.ReferenceEquals(prop, Text.FontSizeProperty))
                    {
                        return this.FontSize;
                    }
                    break;
                case 9:
                    if (object.ReferenceEquals(prop, Text.FontStyleProperty))
                    {
                        return this.FontStyle;
                    }
                    break;
                case 10:
                    if (object.ReferenceEquals(prop, Text.ForegroundProperty))
                    {
                        return this.Foreground;
                    }
                    if (object.ReferenceEquals(prop, Text.FontFamilyProperty))
                    {
                        return this.FontFamily;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (object.ReferenceEquals(prop, Text.FontSizeProperty))
                    {
                        this.FontSize = (double)value;
                        return;
                    }
                    break;
                case 9:
                    if (object.ReferenceEquals(prop, Text.FontStyleProperty))
                    {
                        this.FontStyle = (FontStyle)value;
                        return;
                    }
                    break;
                case 10:
                    if (object.ReferenceEquals(prop, Text.ForegroundProperty))
                    {
                        this.Foreground = (System.Windows.Media.Color)value;
                        return;
                    }
                    if (object.ReferenceEquals(prop, Text.FontFamilyProperty))
                    {
                        this.FontFamily = (System.String)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        #endregion // Methods

        #endregion // Instance
        #endregion // Generated

        #region Methods

        static System.Windows.Media.Color GetDefaultForegroundFor(Text obj)
        {
            return obj.GetDefaultForeground();
        }

        static double GetDefaultFontSizeFor(Text obj)
        {
            return obj.GetDefaultFontSize();
        }

        static FontStyle GetDefaultFontStyleFor(Text obj)
        {
            return obj.GetDefaultFontStyle();
        }
        #endregion // Methods

        #region Constructor

        public Text() : base()
        {
            this.Initialize();
        }

        #endregion // Constructor

        #region Properties
        #region Foreground

        private System.Windows.Media.Color _foreground;

        public System.Windows.Media.Color Foreground
        {
            get
            {
                return this._foreground;
            }
            set
            {
                if (this._foreground != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, Text.ForegroundProperty, value, null, ref this._foreground);
                }
            }
        }

        #endregion // Foreground

        #region FontSize

        private double _fontSize;

        public double FontSize
        {
            get
            {
                return this._fontSize;
            }
            set
            {
                if (this._fontSize != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, Text.FontSizeProperty, value, null, ref this._fontSize);
                }
            }
        }

        #endregion // FontSize

        #region FontFamily

        private string _fontFamily;

        public string FontFamily
        {
            get
            {
                return this._fontFamily;
            }
            set
            {
                if (this._fontFamily != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "FontFamily");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, Text.FontFamilyProperty, value, null, ref this._fontFamily);
                }
            }
        }

        #endregion // FontFamily

        #region FontStyle

        private FontStyle _fontStyle;

        public FontStyle FontStyle
        {
            get
            {
                return this._fontStyle;
            }
            set
            {
                if (this._fontStyle != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, Text.FontStyleProperty, value, null, ref this._fontStyle);
                }
            }
        }

        #endregion // FontStyle
        #endregion // Properties

        #region Methods

        void Initialize()
        {
            this.Foreground = this.GetDefaultForeground();
            this.FontSize = this.GetDefaultFontSize();
            this.FontFamily = "Open Sans";
            this.FontStyle = this.GetDefaultFontStyle();
        }

        #endregion // Methods
    }

    #endregion // Text
}
