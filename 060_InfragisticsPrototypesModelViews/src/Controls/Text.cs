using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public abstract partial class Text : Control
    {
        #region

        #region Control Methods

        /// <summary>
        /// Returns the default value of the FontSize property.
        /// </summary>
        protected virtual double GetDefaultFontSize()
        {
            return 13;

        }

        /// <summary>
        /// Returns the default value of the Foreground property.
        /// </summary>
        protected virtual Color GetDefaultForeground()
        {
            return Color.FromArgb(255, 40, 40, 40);
        }

        /// <summary>
        /// Returns the default value of the FontStyle property.
        /// </summary>
        protected virtual FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Normal;
        }

        #endregion

        #region Property Values

    
        #region FontStyle

        private FontStyle _fontStyle;

        /// <summary>
        /// Gets or sets the font style to use when displaying the text.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return this._fontStyle; }
            set 
            {         
                if ( this._fontStyle != value )
                    DataObjectImpl.SetValue( this, Text.FontStyleProperty, value, null, ref this._fontStyle );
            }
        }

        #endregion //FontStyle

        #endregion

        #endregion

    }

    /// <summary>
    /// Represents an item within a menu that can contain its own child <see cref="MenuItem"/> instances.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class MenuItem : Text
    {
        #region Constants and Data

        /// <summary>
        /// Returns the <see cref="DataType"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// Defines the 'Text' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly DataProperty TextProperty;

        /// <summary>
        /// Defines the 'Items' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly DataProperty ItemsProperty;

        /// <summary>
        /// Defines the 'Background' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly DataProperty BackgroundProperty;        
        
        string _text;
        DataCollection<MenuItem> _items;
        Primitives.Color _background;
        #endregion //Constants and Data

        #region Static Constructor
        static MenuItem()
        {
            DataTypeInstance = new DataType(
                @"Infragistics.Prototypes.Model.Views.Controls",
                @"MenuItem",
                DataTypeKind.Class,
                typeof(MenuItem),
                typeof(Text),
                null,
                t => new MenuItem(),
                LoadTypeMembers);

            TextProperty = DataProperty.Create(DataTypeInstance, @"Text", typeof(string), (object)string.@Empty, DataPropertyFlags.None);

            ItemsProperty = DataProperty.Create(DataTypeInstance, @"Items", typeof(DataCollection<MenuItem>), null, DataPropertyFlags.None);

            BackgroundProperty = DataProperty.Create(DataTypeInstance, @"Background", Primitives.ColorDataType.Instance, default(Primitives.Color), DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            DataObjectImpl.AddMetadata(DataTypeInstance, new Infragistics.Prototypes.Model.Design.DesignMetadata
                {
                    DisplayInToolbox = false,
                    ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None,
                    IsMovable = false,
                    IsSelectable = false,
                    IsCollapsable = false,
                    TextProperty = TextProperty,
                });
        }
        #endregion //Static Constructor

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="MenuItem"/>.
        /// </summary>
        public MenuItem()
        {
            Initialize();
        }
        #endregion //Constructors

        #region Methods
		#region LoadTypeMembers
		/// <summary>
		/// Loads the members associated with the type.
		/// </summary>
		static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(TextProperty);
			collection.Add(ItemsProperty);
			collection.Add(BackgroundProperty);
		}
		#endregion //LoadTypeMembers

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
        protected override void WriteValues( IDataPropertyWriter writer )
        {
            writer.WriteString(TextProperty, this._text);
            writer.WriteCollection(ItemsProperty, this.Items);
            writer.WriteObject(BackgroundProperty, this._background);

            base.WriteValues( writer );
        }

        #endregion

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
                case 4:
                    if ((object)prop == (object)TextProperty)
                        return this.Text;
                    break;

                case 5:
                    if ((object)prop == (object)ItemsProperty)
                        return this.Items;
                    break;

                case 10:
                    if ((object)prop == (object)BackgroundProperty)
                        return this.Background;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        #endregion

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
                case 4:
                    if ((object)prop == (object)TextProperty)
                    {
                        this.Text = (string)value;
                        return;
                    }
                    break;

                case 5:
                    if ((object)prop == (object)ItemsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Items");
                    }
                    break;

                case 10:
                    if ((object)prop == (object)BackgroundProperty)
                    {
                        this.Background = (Primitives.Color)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion

        #endregion

        #region Properties

        #region Text

        /// <summary>
        /// Gets or sets the text to display as the content of the menu item.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue( value, "Text" );
                    DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref _text);
                }
            }
        }
        #endregion // Text
    
		#region Items

		/// <summary>
		/// Gets the <see cref="DataCollection{T}"/> of child menu items.
		/// </summary>
		public DataCollection<MenuItem> Items
		{
			get
			{
				if (null == _items)
					_items = new DataCollection<MenuItem>( this, ItemsProperty );

				return _items;
			}
		}
		#endregion //Items
		
        #region Background

        /// <summary>
        /// Specifies the background color to use when drawing this control.
        /// </summary>
        public Primitives.Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                if (_background != value)
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
            }
        }
        #endregion // Background

        #endregion //Properties
    }
}
