using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class Text
    {
        #region Properties

        /// <summary>
        /// Returns the <see cref="DataType"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// Defines the 'Foreground' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly DataProperty ForegroundProperty;

        /// <summary>
        /// Defines the 'FontSize' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly DataProperty FontSizeProperty;

        /// <summary>
        /// Defines the 'FontFamily' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly DataProperty FontFamilyProperty;

        /// <summary>
        /// Specifies the font style.
        /// </summary>
        public static readonly DataProperty FontStyleProperty;

        #endregion

        #region Data
        Color _foreground;
        double _fontSize;
        string _fontFamily;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="Text"/>.
        /// </summary>
        public Text()
        {
            Initialize();
        }
        #endregion 

        #region Static Constructor
        static Text()
        {
            DataTypeInstance = new DataType(
                @"Infragistics.Prototypes.Model.Views.Controls",
                @"Text",
                DataTypeKind.Class,
                typeof(Text),
                typeof(Control),
                null,
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                LoadTypeMembers);

            ForegroundProperty = DataProperty.Create<Text, Primitives.Color>(DataTypeInstance, @"Foreground", Primitives.ColorDataType.Instance, obj => GetDefaultForegroundFor(obj));
            FontSizeProperty = DataProperty.Create<Text, double>(DataTypeInstance, @"FontSize", obj => GetDefaultFontSizeFor(obj));
            FontFamilyProperty = DataProperty.Create(DataTypeInstance, @"FontFamily", typeof(string), (object)@"Open Sans", DataPropertyFlags.None);
            FontStyleProperty = DataProperty.Create<Text, FontStyle>(DataTypeInstance, @"FontStyle", FontStyleDataType.Instance, obj => GetDefaultFontStyleFor(obj));

            DataObjectImpl.SetMetadataCapacity(ForegroundProperty, 1);

            Design.PropertyDesignMetadata designMetadata0 = new Design.PropertyDesignMetadata();
            designMetadata0.Description = SR.Foreground;
            DataObjectImpl.AddMetadata(ForegroundProperty, designMetadata0);

            DataObjectImpl.SetMetadataCapacity( FontSizeProperty, 1 );     

            Design.PropertyDesignMetadata designMetadata1 = new Design.PropertyDesignMetadata();
            designMetadata1.Description = SR.FontSize;
            DataObjectImpl.AddMetadata(FontSizeProperty, designMetadata1);

            DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);

            Design.PropertyDesignMetadata designMetadata2 = new Design.PropertyDesignMetadata();
            designMetadata2.Description = SR.Font;
            designMetadata2.InitsWithDefaultProjectFontValue = true;
            DataObjectImpl.AddMetadata(FontFamilyProperty, designMetadata2);

            DataObjectImpl.SetMetadataCapacity( FontStyleProperty, 1 );     
            
            Design.PropertyDesignMetadata designMetadata4 = new Design.PropertyDesignMetadata();
            designMetadata4.Description = SR.Formatting;
            DataObjectImpl.AddMetadata(FontStyleProperty, designMetadata4);
        }
        #endregion
        #region LoadTypeMembers
        /// <summary>
        /// Loads the members associated with the type.
        /// </summary>
        static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ForegroundProperty);
            collection.Add(FontSizeProperty);
            collection.Add(FontFamilyProperty);
            collection.Add(FontStyleProperty);
        }
        #endregion
        #region GetDataType
        /// <summary>
        /// Returns the instance of the <see cref="DataType"/> describing this <see cref="DataObject"/>.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion //GetDataType
        #region WriteValues
        /// <summary>
        /// Called to write values that have been set to the specified <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer"><see cref="IDataPropertyWriter"/> used to write values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ForegroundProperty, this._foreground);
            writer.WriteDouble(FontSizeProperty, this._fontSize);
            writer.WriteString(FontFamilyProperty, this._fontFamily);
            writer.WriteEnum(FontStyleProperty, this._fontStyle, FontStyleDataType.Instance.Flags);

            base.WriteValues(writer);
        }
        #endregion // WriteValues
        #region GetValue
        /// <summary>
        /// Called to get a property value from this object.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> that uniquely identifies the property.</param>
        /// <param name="createDefaultInstance">Specifies whether to create a default instance if one is not already available.</param>
        /// <returns>The instance of the object with the specified property value.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == (object)FontSizeProperty)
                        return this.FontSize;
                    break;

                case 9:
                    if ((object)prop == (object)FontStyleProperty)
                        return this.FontStyle;
                    break;

                case 10:
                    if ((object)prop == (object)ForegroundProperty)
                        return this.Foreground;
                    else if ((object)prop == (object)FontFamilyProperty)
                        return this.FontFamily;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue
        #region SetValue
        /// <summary>
        /// Called to set a value in this object.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> that uniquely identifies the property.</param>
        /// <param name="value">An instance of the object to set on the specified property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == (object)FontSizeProperty)
                    {
                        this.FontSize = (double)value;
                        return;
                    }
                    break;

                case 9:
                    if ((object)prop == (object)FontStyleProperty)
                    {
                        this.FontStyle = (FontStyle)value;
                        return;
                    }
                    break;

                case 10:
                    if ((object)prop == (object)ForegroundProperty)
                    {
                        this.Foreground = (Primitives.Color)value;
                        return;
                    }
                    else if ((object)prop == (object)FontFamilyProperty)
                    {
                        this.FontFamily = (string)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion // SetValue

        static Primitives.Color GetDefaultForegroundFor(Text obj) { return obj.GetDefaultForeground(); }
        static double GetDefaultFontSizeFor(Text obj) { return obj.GetDefaultFontSize(); }
        static FontStyle GetDefaultFontStyleFor(Text obj) { return obj.GetDefaultFontStyle(); }

        void Initialize()
        {
            this.Foreground = this.GetDefaultForeground();
            this.FontSize = this.GetDefaultFontSize();
            this.FontFamily = "Open Sans";
            this.FontStyle = this.GetDefaultFontStyle();
        }

    }
}
