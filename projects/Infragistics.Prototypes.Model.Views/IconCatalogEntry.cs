namespace Infragistics.Prototypes.Model.Views
{
#line 1 "D:\\work\\InteractiveModel\\Code\\Model\\Views\\IconCatalog.bl"

	using System;
	using System.CodeDom.Compiler;
	using System.IO;
	using System.Linq.Expressions;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Models;

    /// <summary>
    /// Icon catalog entry.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class IconCatalogEntry : DataObject
    {
        /// <summary>
        /// An instance of the DataType class which represents the data type facts about IconCatalogEntry instances.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType( 
            "Infragistics.Prototypes.Model.Views",
            "IconCatalogEntry",
            DataTypeKind.Concrete,
            typeof(IconCatalogEntry),
            typeof(DataObject),
            null,
            (t) => { return new IconCatalogEntry(); },
            LoadTypeMembers,
            null );

        /// <summary>
        /// An instance of the DataProperty class which represents the Name member of IconCatalogEntry.
        /// </summary>
        public static readonly DataProperty NameProperty = DataProperty.Create(
            DataTypeInstance,
            "Name",
            typeof(String),
            String.Empty,
            DataPropertyFlags.None );

        /// <summary>
        /// An instance of the DataProperty class which represents the Categories member of IconCatalogEntry.
        /// </summary>
        public static readonly DataProperty CategoriesProperty = DataProperty.Create(
            DataTypeInstance,
            "Categories",
            typeof(DataCollection<string>),
            null,
            DataPropertyFlags.None );

        /// <summary>
        /// An instance of the DataProperty class which represents the Keywords member of IconCatalogEntry.
        /// </summary>
        public static readonly DataProperty KeywordsProperty = DataProperty.Create(
            DataTypeInstance,
            "Keywords",
            typeof(DataCollection<string>),
            null,
            DataPropertyFlags.None );

        /// <summary>
        /// An instance of the DataProperty class which represents the Path member of IconCatalogEntry.
        /// </summary>
        public static readonly DataProperty PathProperty = DataProperty.Create(
            DataTypeInstance,
            "Path",
            typeof(String),
            String.Empty,
            DataPropertyFlags.None );

        /// <summary>
        /// An instance of the DataProperty class which represents the SelectedPath member of IconCatalogEntry.
        /// </summary>
        public static readonly DataProperty SelectedPathProperty = DataProperty.Create(
            DataTypeInstance,
            "SelectedPath",
            typeof(String),
            String.Empty,
            DataPropertyFlags.None );

        /// <summary>
        /// An instance of the DataProperty class which represents the DisplayName member of IconCatalogEntry.
        /// </summary>
        public static readonly DataProperty DisplayNameProperty = DataProperty.Create(
            DataTypeInstance,
            "DisplayName",
            typeof(String),
            String.Empty,
            DataPropertyFlags.None );

        #region Members

        private string _name;

        private DataCollection<string> _categories;

        private DataCollection<string> _keywords;

        private string _path;

        private string _selectedPath;

        private string _displayName;

        #endregion // Members

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="IconCatalogEntry"/> instance.
        /// </summary>
        public IconCatalogEntry()
        {
            Initialize();
        }

        #endregion // Constructors

        #region Methods

        #region Serialization Methods

		/// <summary>
		/// This static method is invoked once per type and should be used to initialize the collection of
		///  <see cref="DataMember" /> objects in the supplied <see cref="DataCollection<DataMember>" />.
		/// </summary>
		/// <param name="type">The data type for which to initialize the members.</param>
		/// <param name="collection">The member collection to initialize.</param>
   		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
   		{
   			collection.Capacity = 6;
   			collection.Add( NameProperty );
   			collection.Add( CategoriesProperty );
   			collection.Add( KeywordsProperty );
   			collection.Add( PathProperty );
   			collection.Add( SelectedPathProperty );
   			collection.Add( DisplayNameProperty );
 		}

        /// <summary>
        /// Gets the <see cref="DataType"/> which identifies the type of the object.
        /// </summary>
		public override DataType GetDataType()
		{
			return IconCatalogEntry.DataTypeInstance;
		}

        

		/// <summary>
		/// Writes the values of this object to the supplied property writer.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> which is being used to write the values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// Instruct writer to write string data for the Name member.
			writer.WriteString(NameProperty, _name);
            // Instruct writer to write collection data for the Categories member.
            writer.WriteCollection( CategoriesProperty, _categories );
            // Instruct writer to write collection data for the Keywords member.
            writer.WriteCollection( KeywordsProperty, _keywords );
			// Instruct writer to write string data for the Path member.
			writer.WriteString(PathProperty, _path);
			// Instruct writer to write string data for the SelectedPath member.
			writer.WriteString(SelectedPathProperty, _selectedPath);
			// Instruct writer to write string data for the DisplayName member.
			writer.WriteString(DisplayNameProperty, _displayName);
			
			base.WriteValues( writer );
		}

        /// <summary>
        /// Gets the value for the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> object that is identifying the property being get.</param>
        /// <param name="createDefaultInstance">True if the a default instance of the object for the property should be created if the value is currently unset.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Use a switch statement to check if the requested property is defined on this type.
            switch (prop.Name.Length)
            {
                case 4: 
                    {
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // NameProperty and if so return the value of the Name member.
                        if ((DataProperty)prop == IconCatalogEntry.NameProperty)
                        {
                            return this.Name;
                        }
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // PathProperty and if so return the value of the Path member.
                        else if ((DataProperty)prop == IconCatalogEntry.PathProperty)
                        {
                            return this.Path;
                        }
                    }
                    break;
                case 8: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // KeywordsProperty and if so return the value of the Keywords member.
                    if ((DataProperty)prop == IconCatalogEntry.KeywordsProperty)
                    {
                        return this.Keywords;
                    }
                    break;
                case 10: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // CategoriesProperty and if so return the value of the Categories member.
                    if ((DataProperty)prop == IconCatalogEntry.CategoriesProperty)
                    {
                        return this.Categories;
                    }
                    break;
                case 11: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // DisplayNameProperty and if so return the value of the DisplayName member.
                    if ((DataProperty)prop == IconCatalogEntry.DisplayNameProperty)
                    {
                        return this.DisplayName;
                    }
                    break;
                case 12: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // SelectedPathProperty and if so return the value of the SelectedPath member.
                    if ((DataProperty)prop == IconCatalogEntry.SelectedPathProperty)
                    {
                        return this.SelectedPath;
                    }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the specified property to the supplied value.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> object that is identifying the property being set.</param>
        /// <param name="value">The value to set the property to.</param>
        /// This type's collection property <see cref="IconCatalogEntry.Categories" /> may not be set and adding to it
        ///        directly by calling its Add method will update the collection property automatically. However, 
        ///        if a different collection instance needs to be assigned to this type's collection property, then use the 
        ///        <see cref="DataCollection<String>.Assign(DataCollection<String> source)" /> method on the collection
        ///      of the target instance, to populate its entries with the source entries (while preserving the structural episodes invariant).  
        /// This type's collection property <see cref="IconCatalogEntry.Keywords" /> may not be set and adding to it
        ///        directly by calling its Add method will update the collection property automatically. However, 
        ///        if a different collection instance needs to be assigned to this type's collection property, then use the 
        ///        <see cref="DataCollection<String>.Assign(DataCollection<String> source)" /> method on the collection
        ///      of the target instance, to populate its entries with the source entries (while preserving the structural episodes invariant).  
        /// <see cref="System.InvalidOperationException"/>
        /// <see cref="System.InvalidOperationException"/>
        /// 
        protected override void SetValue(DataProperty prop, object value)
        {
            // Use a switch statement to check if the requested property is defined on this type.
            switch (prop.Name.Length)
            {
                case 4: 
                    {
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // NameProperty and if so set the value of the Name member.
                        if ((DataProperty)prop == IconCatalogEntry.NameProperty)
                        {
                            this.Name = (String)value;
                            return;
                        }
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // PathProperty and if so set the value of the Path member.
                        else if ((DataProperty)prop == IconCatalogEntry.PathProperty)
                        {
                            this.Path = (String)value;
                            return;
                        }
                    }
                    break;
                case 8: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // KeywordsProperty and if so set the value of the Keywords member.
                    if ((DataProperty)prop == IconCatalogEntry.KeywordsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Keywords");
                    }
                    break;
                case 10: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // CategoriesProperty and if so set the value of the Categories member.
                    if ((DataProperty)prop == IconCatalogEntry.CategoriesProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Categories");
                    }
                    break;
                case 11: 
                    {
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // DisplayNameProperty and if so set the value of the DisplayName member.
                        if ((DataProperty)prop == IconCatalogEntry.DisplayNameProperty)
                        {
                            this.DisplayName = (String)value;
                            return;
                        }
                    }
                    break;
                case 12: 
                    {
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // SelectedPathProperty and if so set the value of the SelectedPath member.
                        if ((DataProperty)prop == IconCatalogEntry.SelectedPathProperty)
                        {
                            this.SelectedPath = (String)value;
                            return;
                        }
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion // Serialzation Methods

        #region Private/Internal Methods

        /// <summary>
		/// Initializes this <see cref="IconCatalogEntry"/> instance.
		/// </summary>
		private void Initialize()
		{
			// Set default values for all the members.
			Name = String.Empty;
			Path = String.Empty;
			SelectedPath = String.Empty;
			DisplayName = String.Empty;
		}
		#endregion // Private/Internal Methods

		#endregion // Methods

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the value for the Name property.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if ( _name != value )
                {
                    DataObjectImpl.ValidateStringValue(value, "Name");
                    DataObjectImpl.SetValue<String>(this, NameProperty, value, null, ref _name );
                }
            }
        }

        /// <summary>
        /// Gets the categories the icon belongs to.
        /// </summary>
        public DataCollection<string> Categories
        {
            get
            {
                // Do not create a new instances of the collection immediately in the constructor.  
                // Instead check if the member of this property instance is null and create the 
                // the collection instance if it has not already been created.  This allows the 
                // framework some unique abilities such as determining in some cases if a particular 
                // instance's collection property has been created or defaulted to a default (empty) 
                // collection instance.  This is useful to treate these two states differently in 
                // serialization scenarios and also allows the type developer to control when to use 
                // explict assignment of a new collection instance (see DataCollection<T>.Assign() method ).
                if (this._categories == null)
                {
                    this._categories = new DataCollection<string>( this, CategoriesProperty );

                    // Pass notification off to the data object and let it decide which if any listeners should be notified.
                    DataObjectImpl.NotifyCollectionCreated( this, CategoriesProperty, this._categories );
                }

                return this._categories;
            }
        }

        /// <summary>
        /// Gets the keywords describing the icon.
        /// </summary>
        public DataCollection<string> Keywords
        {
            get
            {
                // Do not create a new instances of the collection immediately in the constructor.  
                // Instead check if the member of this property instance is null and create the 
                // the collection instance if it has not already been created.  This allows the 
                // framework some unique abilities such as determining in some cases if a particular 
                // instance's collection property has been created or defaulted to a default (empty) 
                // collection instance.  This is useful to treate these two states differently in 
                // serialization scenarios and also allows the type developer to control when to use 
                // explict assignment of a new collection instance (see DataCollection<T>.Assign() method ).
                if (this._keywords == null)
                {
                    this._keywords = new DataCollection<string>( this, KeywordsProperty );

                    // Pass notification off to the data object and let it decide which if any listeners should be notified.
                    DataObjectImpl.NotifyCollectionCreated( this, KeywordsProperty, this._keywords );
                }

                return this._keywords;
            }
        }

        /// <summary>
        /// Gets or sets the value for the Path property.
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                if ( _path != value )
                {
                    DataObjectImpl.ValidateStringValue(value, "Path");
                    DataObjectImpl.SetValue<String>(this, PathProperty, value, null, ref _path );
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the SelectedPath property.
        /// </summary>
        public string SelectedPath
        {
            get
            {
                return _selectedPath;
            }
            set
            {
                if ( _selectedPath != value )
                {
                    DataObjectImpl.ValidateStringValue(value, "SelectedPath");
                    DataObjectImpl.SetValue<String>(this, SelectedPathProperty, value, null, ref _selectedPath );
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the DisplayName property.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if ( _displayName != value )
                {
                    DataObjectImpl.ValidateStringValue(value, "DisplayName");
                    DataObjectImpl.SetValue<String>(this, DisplayNameProperty, value, null, ref _displayName );
                }
            }
        }
        #endregion // Public Properties
        #endregion // Properties

    }
}
