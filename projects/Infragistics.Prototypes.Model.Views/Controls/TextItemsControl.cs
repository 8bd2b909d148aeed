using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class TextItemsControl<TItem, TItemEventArgs> : ItemsControl<TItem, TItemEventArgs>
        where TItem : ItemBase
        where TItemEventArgs : EventArgs
    {
        public static readonly new DataType DataTypeInstance;
        public static readonly DataProperty ForegroundProperty;
        public static readonly DataProperty FontSizeProperty;
        public static readonly DataProperty FontFamilyProperty;
        public static readonly DataProperty FontStyleProperty;

        private Color _foreground;
        private double _fontSize;
        private string _fontFamily;
        private FontStyle _fontStyle;

        static TextItemsControl()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "TextItemsControl",
                DataTypeKind.Normal,
                typeof(TextItemsControl<TItem, TItemEventArgs>),
                typeof(ItemsControl<TItem, TItemEventArgs>),
                new[] { typeof(TItem), typeof(TItemEventArgs) },
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                LoadTypeMembers,
                null);

            ForegroundProperty = DataProperty.Create<TextItemsControl<TItem, TItemEventArgs>, Color>(DataTypeInstance, "Foreground", ColorDataType.Instance, obj => GetDefaultForegroundFor(obj), DataPropertyFlags.None);
            FontSizeProperty = DataProperty.Create<TextItemsControl<TItem, TItemEventArgs>, Double>(DataTypeInstance, "FontSize", obj => GetDefaultFontSizeFor(obj), DataPropertyFlags.None);
            FontFamilyProperty = DataProperty.Create(DataTypeInstance, "FontFamily", typeof(String), "Open Sans", DataPropertyFlags.None);
            FontStyleProperty = DataProperty.Create<TextItemsControl<TItem, TItemEventArgs>, FontStyle>(DataTypeInstance, "FontStyle", FontStyleDataType.Instance, obj => GetDefaultFontStyleFor(obj), DataPropertyFlags.None);

            FontFamilyProperty.SetMetadataCapacity(1);
            FontFamilyProperty.AddMetadata(new PropertyDesignMetadata()
            {
                Description = SR.Font
            });
            FontStyleProperty.SetMetadataCapacity(1);
            FontStyleProperty.AddMetadata(new PropertyDesignMetadata()
            {
                Description = SR.Formatting
            });
        }
        
        public TextItemsControl()
        {
            this.Initialize();
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ForegroundProperty, this._foreground);
            writer.WriteDouble(FontSizeProperty, this._fontSize);
            writer.WriteString(FontFamilyProperty, this._fontFamily);
            writer.WriteEnum(FontStyleProperty, this._fontStyle, FontStyleDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (prop == FontSizeProperty)
                    {
                        return this.FontSize;
                    }
                    break;
                case 9:
                    if (prop == FontStyleProperty)
                    {
                        return this.FontStyle;
                    }
                    break;
                case 10:
                    if (prop == ForegroundProperty)
                    {
                        return this.Foreground;
                    }
                    if (prop == FontFamilyProperty)
                    {
                        return this.FontFamily;
                    }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (prop == FontSizeProperty)
                    {
                        this.FontSize = (Double)value;
                        return;
                    }
                    break;
                case 9:
                    if (prop == FontStyleProperty)
                    {
                        this.FontStyle = (FontStyle)value;
                        return;
                    }
                    break;
                case 10:
                    if (prop == ForegroundProperty)
                    {
                        this.Foreground = (Color)value;
                        return;
                    }
                    if (prop == FontFamilyProperty)
                    {
                        this.FontFamily = (String)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ForegroundProperty);
            collection.Add(FontSizeProperty);
            collection.Add(FontFamilyProperty);
            collection.Add(FontStyleProperty);
        }

        #region Default Values

        private static Color GetDefaultForegroundFor(TextItemsControl<TItem, TItemEventArgs> obj)
        {
            return obj.GetDefaultForeground();
        }

        private static Double GetDefaultFontSizeFor(TextItemsControl<TItem, TItemEventArgs> obj)
        {
            return obj.GetDefaultFontSize();
        }

        private static FontStyle GetDefaultFontStyleFor(TextItemsControl<TItem, TItemEventArgs> obj)
        {
            return obj.GetDefaultFontStyle();
        }
        #endregion Default Values

        private void Initialize()
        {
            this.Foreground = this.GetDefaultForeground();
            this.FontSize = this.GetDefaultFontSize();
            this.FontFamily = "Open Sans";
            this.FontStyle = this.GetDefaultFontStyle();

        }



        /// <summary>
        /// Gets or sets the color for foreground elements such as text.
        /// </summary>
        public Color Foreground
        {
            get
            {
                return _foreground;
            }
            set
            {
                if (_foreground != value)
                {
                    DataObjectImpl.SetValue(this, ForegroundProperty, value, null, ref this._foreground);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public Double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                if (_fontSize != value)
                {
                    DataObjectImpl.SetValue(this, FontSizeProperty, value, null, ref this._fontSize);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the font family.
        /// </summary>
        public String FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                if (_fontFamily != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "FontFamily");
                    DataObjectImpl.SetValue(this, FontFamilyProperty, value, null, ref this._fontFamily);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        public FontStyle FontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                if (_fontStyle != value)
                {
                    DataObjectImpl.SetValue(this, FontStyleProperty, value, null, ref this._fontStyle);
                }
            }
        }

        protected virtual Color GetDefaultForeground()
        {
            return Color.FromArgb(255, 40, 40, 40);
        }

        protected virtual double GetDefaultFontSize()
        {
            return 13.0;
        }

        protected virtual FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Normal;
        }
    }
}
