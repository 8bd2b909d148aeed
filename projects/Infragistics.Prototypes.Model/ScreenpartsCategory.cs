using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ScreenpartsCategory : DataObject
    {
        #region Member Variables
        private string _name;
        private DataCollection<DocRef> _screenparts;
        #endregion //Member Variables

        public void MergeWith(ScreenpartsCategory otherCategory)
        {
            foreach (var sp in otherCategory.Screenparts)
            {
                if (false == this.Screenparts.Contains(sp))
                    this.Screenparts.Add(sp);
            }
        }
        public void MergeWith(IEnumerable<DocRef> newRefs)
        {
            foreach (var sp in newRefs)
            {
                if (false == this.Screenparts.Contains(sp))
                    this.Screenparts.Add(sp);
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="ScreenpartsCategory"/> instance.
        /// </summary>
        public ScreenpartsCategory()
        {
            this.Initialize();
        }
        #endregion //Constructor

        #region Type And Member Loading
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ScreenpartsCategory.NameProperty);
            collection.Add(ScreenpartsCategory.ScreenpartsProperty);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Returns the <see cref="DataType"/> associated with this <see cref="DataObject"/>
        /// </summary>
        public override DataType GetDataType()
        {
            return ScreenpartsCategory.DataTypeInstance;
        }
        #endregion //Overriden Methods

        #region Serialization
        /// <summary>
        /// Writes the property values to the specified writer.
        /// </summary>
        /// <param name="writer">The writer to which to write properties.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(ScreenpartsCategory.NameProperty, _name);
            writer.WriteCollection(ScreenpartsCategory.ScreenpartsProperty, this.Screenparts);

            base.WriteValues(writer);
        }
        #endregion //Serialization

        #region IDataCollection Accessors
        /// <summary>
        /// Returns the value of the specified property.
        /// </summary>
        /// <param name="prop">The property to retrieve.</param>
        /// <param name="createDefaultInstance">True to create an instance of a <see cref="DataObject" />-based collection if the specified property is not read-only but the internal reference to the collection is null. False to return the actual value of the property.</param>
        /// <returns>The value of the specified property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 4:
                    if (prop == ScreenpartsCategory.NameProperty) return this.Name;
                    break;
                case 11:
                    if (prop == ScreenpartsCategory.ScreenpartsProperty) return this.Screenparts;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        /// <param name="prop">The property to set.</param>
        /// <param name="value">The value to assign.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 4:
                    if (prop == ScreenpartsCategory.NameProperty)
                    {
                        this.Name = (string)value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == ScreenpartsCategory.ScreenpartsProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Screenparts");
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion //IDataCollection

        private void Initialize()
        {
            this.Name = string.Empty;
        }

        #region Properties
        /// <summary>
        /// Gets/sets the name of the category.
        /// </summary>
        /// <seealso cref="NameProperty"/>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Name");
                    DataObjectImpl.SetValue(this, ScreenpartsCategory.NameProperty, value, (o, n) => { }, ref _name);
                }
            }
        }

        /// <summary>
        /// Gets a strongly-typed collection of <see cref="DocRef" />.
        /// </summary>
        /// <seealso cref="ScreenpartsProperty"/>
        public DataCollection<DocRef> Screenparts
        {
            get
            {
                if (_screenparts == null)
                    _screenparts = new DataCollection<DocRef>(this, ScreenpartsCategory.ScreenpartsProperty);
                return _screenparts;
            }
        }
        #endregion //Properties

        #region Type Declaration
        /// <summary>
        /// Declares meta-information about the type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model",
            "ScreenpartsCategory",
            DataTypeKind.Normal,
            typeof(ScreenpartsCategory),
            typeof(DataObject),
            null,
            dt => new ScreenpartsCategory(),
            ScreenpartsCategory.LoadTypeMembers,
            null);
        #endregion //Type Declaration

        #region Property Declarations
        /// <summary>
        /// The DataProperty associated with <see cref="Name"/>
        /// </summary>
        /// <seealso cref="Name"/>
        public static readonly DataProperty NameProperty = DataProperty.Create(
            ScreenpartsCategory.DataTypeInstance,
            "Name",
            typeof(string),
            string.Empty,
            DataPropertyFlags.None);

        /// <summary>
        /// The DataProperty associated with <see cref="Screenparts"/>
        /// </summary>
        /// <seealso cref="Screenparts"/>
        public static readonly DataProperty ScreenpartsProperty = DataProperty.Create(
            ScreenpartsCategory.DataTypeInstance,
            "Screenparts",
            typeof(DataCollection<DocRef>),
            null,
            DataPropertyFlags.None);
        #endregion //Property Declarations
    }
}
