using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Represents a menu control that holds a hierarchy of menu items.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public class Menu : Text
    {        
        #region Members

        #region Fields

        private DataCollection<MenuItem> _items;
        private System.Windows.Media.Color _background;

        #endregion

        #endregion

        #region Initialization

        #region Instance Constructor

        /// <summary>
        /// Instance constructor
        /// </summary>
        public Menu()
        {
            this.Initialize();
        }

        #endregion

        #region Load

        #region LoadTypeMembers

        private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
        {
            collection.Capacity = 2;

            collection.Add( ItemsProperty );
            collection.Add( BackgroundProperty );
        }

        #endregion // LoadTypeMembers

        #region LoadDefault
        
        private static void LoadDefault( DataObject obj )
        {
            Menu menu = (Menu)obj;                    

            MenuItem fileItem = new MenuItem() { Text = "File" };
            MenuItem editItem = new MenuItem() { Text = "Edit" };

            fileItem.Items.Add( new MenuItem() { Text = "Open" } );
            fileItem.Items.Add( new MenuItem() { Text = "Close" } );

            editItem.Items.Add( new MenuItem() { Text = "Copy" } );
            editItem.Items.Add( new MenuItem() { Text = "Paste" } );

            menu.Items.Add( fileItem );
            menu.Items.Add( editItem );
        }        

        #endregion // LoadDefault

        #endregion // Load
        #endregion // Initialization

        #region DataType

        /// <summary>
        /// Creates a DataType object to represent the type.
        /// </summary>
        /// <returns>DataType object that represents this type.</returns>
        public static readonly DataType DataTypeInstance =
			new DataType(
				"Infragistics.Prototypes.Model.Views.Controls",
				"Menu",
				DataTypeKind.Object,
				typeof(Menu),
				typeof(Text),
				null,
                t => new Menu(),
				LoadTypeMembers,
				null );

        #endregion // DataType

        #region Properties

        #region Public

        #region Items

        /// <summary>
        /// Gets the <see cref="Items"/> collection of elements.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Items"/> collection contains the items for the Menu.
        /// </para>
        /// </remarks>
        public DataCollection<MenuItem> Items
		{
			get
			{ 
				if ( _items == null )
				{
					_items = new DataCollection<MenuItem>( this, ItemsProperty );
					DataObjectImpl.NotifyCollectionCreated( this, ItemsProperty, _items );
				}

				return _items;
			}
		}


		/// <summary>
		/// Defines a dependency property that provides a <see cref="DataMember"/> 
		/// to back the <see cref="Items"/> property
		/// </summary>
		public static readonly DataProperty ItemsProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Items",
				typeof(DataCollection<MenuItem>),
				null,
				DataPropertyFlags.None );

		#endregion // Items

	    #region Background

		/// <summary>
		/// Gets/sets the color to use for the background color of the menu
		/// </summary>
		public System.Windows.Media.Color Background
		{
			get
			{ 
				return _background;
			}
			set
			{
	            if ( _background != value )
	            {
					DataObjectImpl.SetValue( this, BackgroundProperty, value, null, ref _background );
	            }
			}
		}

		/// <summary>
		/// Defines the <see cref="Background"/> dependency property that provides a <see cref="DataMember"/>
		/// object to back the  <see cref="Background"/> property.
		/// </summary>
		public static readonly DataProperty BackgroundProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Background",
				ColorDataType.Instance,
				System.Windows.Media.Colors.Transparent,
				DataPropertyFlags.None );

		#endregion // Background

        #endregion // Public

        #region Protected

        #region GetValue

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">Property to get the value of</param>
        /// <param name="createDefaultInstance">True if the instance is to be created if it doesn't exist yet on the object.</param>
        /// <returns>Returns the value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch(prop.Name.Length)
            {
				case 5:
					if (prop == ItemsProperty)
					{
						return this.Items;
					}
                    break;
                case 10:
					if (prop == BackgroundProperty)
		            {
		                return this.Background;
		            }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue

        /// <summary>
        /// Sets the value of a property. Properties that are not handled here are passed on to
        /// base.SetValue.
        /// </summary>
        /// <param name="prop">The property to be set</param>
        /// <param name="value">The value that the property is to take</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
				case 5:
					if (prop == ItemsProperty)
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty( "Items" );
					}

                    break;
                case 10:
					if (prop == BackgroundProperty)
					{
			            this.Background = (System.Windows.Media.Color)value; 
						return;
					}
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion //SetValue    

        #region Serialization

		#region WriteValues

			/// <summary>
			/// Writes the object values to the IDataWriter.
			/// </summary>
			/// <param name="writer">Writer the object values to.</param>
			protected override void WriteValues(IDataPropertyWriter writer)
			{
				writer.WriteCollection( ItemsProperty, _items );
				writer.WriteObject( BackgroundProperty, _background );

				base.WriteValues(writer);
			}
			#endregion // WriteValues

			#endregion // Serialization

        #endregion // Protected

        #endregion // Properties      

        #region Methods

        #region Public

        /// <summary>
        /// Retrieves the type object of the current instance.
        /// </summary>
        /// <returns>DataType that represents the current type instance.</returns>
		public override DataType GetDataType() { return Menu.DataTypeInstance; }

		#endregion

		#region Private

		private void Initialize()
		{
            this.Background = System.Windows.Media.Colors.Transparent;
		}

		#endregion
        #endregion
	}
    /// <summary>
    /// Represents an object used to force the user to respond to a required task before interacting with the rest of the application.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public class ModalOverlay : Overlay
    {
        #region Initialization

        #region Instance Constructor

        /// <summary>
        /// Instance constructor
        /// </summary>
        public ModalOverlay()
        {
        }

        #endregion

        #endregion // Initialization

        #region DataType

		/// <summary>
        /// Creates a DataType object to represent the type.
        /// </summary>
        /// <returns>DataType object that represents this type.</returns>
        public static readonly DataType DataTypeInstance =
			new DataType(
				"Infragistics.Prototypes.Model.Views.Controls",
				"ModalOverlay",
				DataTypeKind.Object,
				typeof(ModalOverlay),
				typeof(Overlay),
				null,
				t => new ModalOverlay(),
				null,
				null );

        #endregion // DataType

		#region Methods

		#region Public

		public override DataType GetDataType()
		{
			return ModalOverlay.DataTypeInstance;
		}

			#endregion // Public

			#endregion // Methods
    }

    /// <summary>
    /// Represents a dialog box or message box that interrupts the workflow of an application until the user takes an action.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public class ModalWindow : Control
    {
		#region Members

		#region Fields

		private System.Windows.Media.Color _color;

        #endregion

		#endregion

        #region Initialization

        #region Static Constructor

        static ModalWindow()
		{
            DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );

            DesignMetadata metadata = new DesignMetadata();
            metadata.Width = 100d;
            metadata.Height = 100d;
            metadata.ControlName = "Modal Window";

            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add( "Modal Screen" );
            searchTerms.Add( "Lightbox" );
            searchTerms.Add( "Modal Dialog" );

            DataObjectImpl.AddMetadata( DataTypeInstance, metadata );
		}

        #endregion

        #region Instance Constructor

        /// <summary>
        /// Instance constructor
        /// </summary>
        public ModalWindow()
        {
            this.Initialize();
        }

        #endregion

        #region Load

        #region LoadTypeMembers

        private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
        {
            collection.Capacity = 1;

            collection.Add( ColorProperty );
		}

        #endregion // LoadTypeMembers

		#endregion // Load

        #endregion // Initialization

        #region DataType

        /// <summary>
        /// Creates a DataType object to represent the type.
        /// </summary>
        /// <returns>DataType object that represents this type.</returns>
		public static readonly DataType DataTypeInstance =
			new DataType(
				"Infragistics.Prototypes.Model.Views.Controls",
				"ModalWindow",
				DataTypeKind.Object,
				typeof(ModalWindow),
				typeof(Control),
				null,
				t => new ModalWindow(),
				LoadTypeMembers,
				null );
        #endregion // DataType

        #region Properties

        #region Public

        #region Color

		/// <summary>
		/// Gets/sets the color to use for the forground
		/// </summary>
		public System.Windows.Media.Color Color
		{
			get
			{ 
				return _color;
			}
			set
			{
	            if ( _color != value )
	            {
					DataObjectImpl.SetValue( this, ColorProperty, value, null, ref _color );
	            }
			}
		}

		/// <summary>
		/// Defines the <see cref="Color"/> dependency property that provides a <see cref="DataMember"/>
		/// object to back the  <see cref="Color"/> property.
		/// </summary>
		public static readonly DataProperty ColorProperty =
			DataProperty.Create(
				DataTypeInstance,
				"Color",
				ColorDataType.Instance,
				System.Windows.Media.Colors.White,
				DataPropertyFlags.None );

		#endregion // Color

        #endregion // Public

        #region Protected

        #region GetValue

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">Property to get the value of</param>
        /// <param name="createDefaultInstance">True if the instance is to be created if it doesn't exist yet on the object.</param>
        /// <returns>Returns the value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch(prop.Name.Length)
            {
                case 5:
					if (prop == ColorProperty)
		            {
		                return this.Color;
		            }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue

        /// <summary>
        /// Sets the value of a property. Properties that are not handled here are passed on to
        /// base.SetValue.
        /// </summary>
        /// <param name="prop">The property to be set</param>
        /// <param name="value">The value that the property is to take</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
                case 5:
					if (prop == ColorProperty)
					{
			            this.Color = (System.Windows.Media.Color)value; 
						return;
					}
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion //SetValue      

		#region Serialization

		#region WriteValues

			/// <summary>
			/// Writes the object values to the IDataWriter.
			/// </summary>
			/// <param name="writer">Writer the object values to.</param>
			protected override void WriteValues(IDataPropertyWriter writer)
			{
				writer.WriteObject( ColorProperty, _color );

				base.WriteValues(writer);
			}
			#endregion // WriteValues

			#endregion // Serialization
        #endregion // Protected

        #endregion // Properties      
   
        #region Methods

        #region Public

        /// <summary>
        /// Retrieves the type object of the current instance.
        /// </summary>
        /// <returns>DataType that represents the current type instance.</returns>
		 public override DataType GetDataType() { return ModalWindow.DataTypeInstance; }                
		
		#endregion 

		#region Private

		private void Initialize()
		{
            this.Color = System.Windows.Media.Colors.White;
		}

		#endregion
        #endregion
    }
} //Infragistics.Prototypes.Model.Views.Controls
