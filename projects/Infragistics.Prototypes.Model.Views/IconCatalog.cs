namespace Infragistics.Prototypes.Model.Views
{
#line 1 "D:\\work\\InteractiveModel\\Code\\Model\\Views\\IconCatalog.bl"

	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Models;
	using System.Reflection;

    /// <summary>
    /// Icon catalog.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class IconCatalog : DataObject
    {
        /// <summary>
        /// An instance of the DataType class which represents the data type facts about IconCatalog instances.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType( 
            "Infragistics.Prototypes.Model.Views",
            "IconCatalog",
            DataTypeKind.Concrete,
            typeof(IconCatalog),
            typeof(DataObject),
            null,
            (t) => { return new IconCatalog(); },
            LoadTypeMembers,
            null );

        /// <summary>
        /// An instance of the DataProperty class which represents the Elements member of IconCatalog.
        /// </summary>
        public static readonly DataProperty ElementsProperty = DataProperty.Create(
            DataTypeInstance,
            "Elements",
            typeof(DataCollection<IconCatalogEntry>),
            null,
            DataPropertyFlags.None );

        #region Members

        private static IconCatalog _IconCatalog;

        private static IDictionary<string, IconCatalogEntry> _IconDictionary;

        private DataCollection<IconCatalogEntry> _elements;

        #endregion // Members

        #region Methods

        #region Public Methods
        public static IconCatalog GetInstance()
        {
            if (_IconCatalog == null)
            {
                using (Stream resource = Assembly.GetExecutingAssembly( ).GetManifestResourceStream( "Infragistics.Prototypes.Model.Views.Controls.Shapes.Icons.xml" ))
                {
                    using (StreamReader reader = new StreamReader( resource ))
                    {
                        string fileText = reader.ReadToEnd( );
                        _IconCatalog = DataXmlReader.LoadFromString<IconCatalog>(fileText, null);
                    }
                }
            }
            return _IconCatalog;
        }

        public static IDictionary<string, IconCatalogEntry> GetDictionaryInstance( )
        {
            if (_IconDictionary == null)
            {
                _IconDictionary = GetInstance().Elements.ToDictionary( icon => icon.Name, icon => icon );
            }
            return _IconDictionary;
        }

        #endregion // Public Methods
        #region Serialization Methods

		/// <summary>
		/// This static method is invoked once per type and should be used to initialize the collection of
		///  <see cref="DataMember" /> objects in the supplied <see cref="DataCollection<DataMember>" />.
		/// </summary>
		/// <param name="type">The data type for which to initialize the members.</param>
		/// <param name="collection">The member collection to initialize.</param>
   		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
   		{
   			collection.Capacity = 1;
   			collection.Add( ElementsProperty );
 		}

        /// <summary>
        /// Gets the <see cref="DataType"/> which identifies the type of the object.
        /// </summary>
		public override DataType GetDataType()
		{
			return IconCatalog.DataTypeInstance;
		}

        

		/// <summary>
		/// Writes the values of this object to the supplied property writer.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> which is being used to write the values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
            // Instruct writer to write collection data for the Elements member.
            writer.WriteCollection( ElementsProperty, _elements );
			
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
                case 8: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // ElementsProperty and if so return the value of the Elements member.
                    if ((DataProperty)prop == IconCatalog.ElementsProperty)
                    {
                        return this.Elements;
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
        /// This type's collection property <see cref="IconCatalog.Elements" /> may not be set and adding to it
        ///        directly by calling its Add method will update the collection property automatically. However, 
        ///        if a different collection instance needs to be assigned to this type's collection property, then use the 
        ///        <see cref="DataCollection<IconCatalogEntry>.Assign(DataCollection<IconCatalogEntry> source)" /> method on the collection
        ///      of the target instance, to populate its entries with the source entries (while preserving the structural episodes invariant).  
        /// <see cref="System.InvalidOperationException"/>
        /// 
        protected override void SetValue(DataProperty prop, object value)
        {
            // Use a switch statement to check if the requested property is defined on this type.
            switch (prop.Name.Length)
            {
                case 8: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // ElementsProperty and if so set the value of the Elements member.
                    if ((DataProperty)prop == IconCatalog.ElementsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Elements");
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion // Serialzation Methods
		#endregion // Methods

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the collection of icon entries in the catalog.
        /// </summary>
        public DataCollection<IconCatalogEntry> Elements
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
                if (this._elements == null)
                {
                    this._elements = new DataCollection<IconCatalogEntry>( this, ElementsProperty );

                    // Pass notification off to the data object and let it decide which if any listeners should be notified.
                    DataObjectImpl.NotifyCollectionCreated( this, ElementsProperty, this._elements );
                }

                return this._elements;
            }
        }
        #endregion // Public Properties
        #endregion // Properties

    }
}
