using System;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Resources;
using Infragistics.Prototypes.Model.Views.Interfaces;
using Infragistics.Prototypes.Model.Views.Styles;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Actions;
using Infragistics.Prototypes.Model.Views.Events;
using Infragistics.Prototypes.Model.Views.Properties;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Injection.Types;
using Infragistics.Models.Data.Injection.Composers;
using Infragistics.Models.Data.Injection.Pipelines;
using Infragistics.Models.Data.Injection.Projections;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Represents a generic text-based items control.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public abstract class TextItemsControl<TItem, TItemEventArgs> : ItemsControl<TItem, TItemEventArgs>
    where TItem : ItemBase
    where TItemEventArgs : System.EventArgs
    {

        #region Type Declarations

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataType"/> instance for the <see cref="TextItemsControl"/> type.
        /// </summary>
        public new static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "TextItemsControl", Infragistics.Models.Data.DataTypeKind.Custom, typeof( TextItemsControl<TItem, TItemEventArgs> ), typeof( ItemsControl<TItem, TItemEventArgs> ), new System.Type[] { typeof( TItem ), typeof( TItemEventArgs ) }, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataProperty`2"/> instance for the <see cref="Foreground" /> property of the <see cref="TextItemsControl`2"/> type.
        /// </summary>
        /// <seealso cref="Foreground" />
        public static readonly Infragistics.Models.Data.DataProperty ForegroundProperty = Infragistics.Models.Data.DataProperty.Create<TextItemsControl<TItem, TItemEventArgs>, System.Windows.Media.Color>(DataTypeInstance, "Foreground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, obj => GetDefaultForegroundFor(obj), Infragistics.Models.Data.DataPropertyFlags.None);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataProperty`2"/> instance for the <see cref="FontSize" /> property of the <see cref="TextItemsControl`2"/> type.
        /// </summary>
        /// <seealso cref="FontSize" />
        public static readonly Infragistics.Models.Data.DataProperty FontSizeProperty = Infragistics.Models.Data.DataProperty.Create<TextItemsControl<TItem, TItemEventArgs>, double>(DataTypeInstance, "FontSize", obj => GetDefaultFontSizeFor(obj), Infragistics.Models.Data.DataPropertyFlags.None);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataProperty`2"/> instance for the <see cref="FontFamily" /> property of the <see cref="TextItemsControl`2"/> type.
        /// </summary>
        /// <seealso cref="FontFamily" />
        public static readonly Infragistics.Models.Data.DataProperty FontFamilyProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "FontFamily", typeof( string ), "Open Sans", Infragistics.Models.Data.DataPropertyFlags.None);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataProperty`2"/> instance for the <see cref="FontStyle" /> property of the <see cref="TextItemsControl`2"/> type.
        /// </summary>
        /// <seealso cref="FontStyle" />
        public static readonly Infragistics.Models.Data.DataProperty FontStyleProperty = Infragistics.Models.Data.DataProperty.Create<TextItemsControl<TItem, TItemEventArgs>, Infragistics.Prototypes.Model.Views.Controls.FontStyle>(DataTypeInstance, "FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyleDataType.Instance, obj => GetDefaultFontStyleFor(obj), Infragistics.Models.Data.DataPropertyFlags.None);
        #endregion // Type Declarations

        #region Member Variables

        private System.Windows.Media.Color _foreground;
        private double _fontSize;
        private string _fontFamily;
        private Infragistics.Prototypes.Model.Views.Controls.FontStyle _fontStyle;
        #endregion // Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextItemsControl"/> class.
        /// </summary>
        public TextItemsControl()
            : base()
        {
            Initialize();
        }

        static TextItemsControl()
        {
            DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);
            var propertyDesignMetadata = new PropertyDesignMetadata();
            propertyDesignMetadata.Description = SR.Font;
            propertyDesignMetadata.InitsWithDefaultProjectFontValue = true;
            DataObjectImpl.AddMetadata(FontFamilyProperty, propertyDesignMetadata);
            DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);
            var propertyDesignMetadata2 = new PropertyDesignMetadata();
            propertyDesignMetadata2.Description = SR.Formatting;
            DataObjectImpl.AddMetadata(FontStyleProperty, propertyDesignMetadata2);
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the foreground color of child items in the control.
        /// </summary>
        /// <seealso cref="ForegroundProperty"/>
        public System.Windows.Media.Color Foreground
        {
            get { return _foreground; }
            set
            {
                if (_foreground != value)
                    DataObjectImpl.SetValue<System.Windows.Media.Color>(this, ForegroundProperty, value, null, ref _foreground);
            }
        }

        /// <summary>
        /// Gets or sets the font size of the text in the control.
        /// </summary>
        /// <seealso cref="FontSizeProperty"/>
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                    DataObjectImpl.SetValue<double>(this, FontSizeProperty, value, null, ref _fontSize);
            }
        }

        /// <summary>
        /// Gets or sets the font family of the text in the control.
        /// </summary>
        /// <seealso cref="FontFamilyProperty"/>
        public string FontFamily
        {
            get { return _fontFamily; }
            set
            {
                if (_fontFamily != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "FontFamily");
                    DataObjectImpl.SetValue<string>(this, FontFamilyProperty, value, null, ref _fontFamily);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font style of the text in the control.
        /// </summary>
        /// <seealso cref="FontStyleProperty"/>
        public Infragistics.Prototypes.Model.Views.Controls.FontStyle FontStyle
        {
            get { return _fontStyle; }
            set
            {
                if (_fontStyle != value)
                    DataObjectImpl.SetValue<Infragistics.Prototypes.Model.Views.Controls.FontStyle>(this, FontStyleProperty, value, null, ref _fontStyle);
            }
        }
        #endregion // Properties

        #region Methods

        #region Static Methods

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ForegroundProperty);
            collection.Add(FontSizeProperty);
            collection.Add(FontFamilyProperty);
            collection.Add(FontStyleProperty);
        }
        #endregion // Static Methods

        #region Public Methods

        /// <inheritdoc />
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // Public Methods

        #region Protected Methods

        /// <inheritdoc />
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(ForegroundProperty, _foreground);
            writer.WriteDouble(FontSizeProperty, _fontSize);
            writer.WriteString(FontFamilyProperty, _fontFamily);
            writer.WriteEnum(FontStyleProperty, _fontStyle, Infragistics.Prototypes.Model.Views.Controls.FontStyleDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        /// <inheritdoc />
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == (object)FontSizeProperty) return FontSize; break;
                case 9:
                    if ((object)prop == (object)FontStyleProperty) return FontStyle; break;
                case 10:
                    if ((object)prop == (object)ForegroundProperty) return Foreground;
                    if ((object)prop == (object)FontFamilyProperty) return FontFamily; break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc />
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == (object)FontSizeProperty) { FontSize = (double)value; return; } break;
                case 9:
                    if ((object)prop == (object)FontStyleProperty) { FontStyle = (Infragistics.Prototypes.Model.Views.Controls.FontStyle)value; return; } break;
                case 10:
                    if ((object)prop == (object)ForegroundProperty) { Foreground = (System.Windows.Media.Color)value; return; }
                    if ((object)prop == (object)FontFamilyProperty) { FontFamily = (string)value; return; } break;
            }
            base.SetValue(prop, value);
        }
        #endregion

        #region Private Methods

        private static System.Windows.Media.Color GetDefaultForegroundFor(TextItemsControl<TItem, TItemEventArgs> obj)
        {
            return obj.GetDefaultForeground();
        }

        private static double GetDefaultFontSizeFor(TextItemsControl<TItem, TItemEventArgs> obj)
        {
            return obj.GetDefaultFontSize();
        }

        private static Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyleFor(TextItemsControl<TItem, TItemEventArgs> obj)
        {
            return obj.GetDefaultFontStyle();
        }

        private void Initialize()
        {
            this.Foreground = this.GetDefaultForeground();
            this.FontSize = this.GetDefaultFontSize();
            this.FontFamily = "Open Sans";
            this.FontStyle = this.GetDefaultFontStyle();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the default foreground color when none is specified.
        /// </summary>
        /// <returns></returns>
        protected virtual System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb(255, 40, 40, 40);
        }

        /// <summary>
        /// Returns the default font size when none is specified specified.
        /// </summary>
        /// <returns></returns>
        protected virtual double GetDefaultFontSize()
        {
            return 13;
        }
        /// <summary>
        /// Returns the default font style when none is specified specified.
        /// </summary>
        /// <returns></returns>
        protected virtual Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
        {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal;
        }
        #endregion

        #endregion // Methods
    }
}
