/*
 * Describes a data object that holds two collections, control mappings and property mappings,
 * within the Infragistics data model. Static metadata registers the type and its two properties,
 * and the read and write overrides route those properties to lazily created collections. Setting
 * either collection as a whole is refused, so callers change the mappings by editing the
 * collections in place.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    class Mappings : DataObject
    {
        public Mappings()
        {
        }

        /// <summary>
        /// Type metadata for Mappings: it names the type, gives DataObject as its base, supplies a
        /// factory that creates an empty instance, and points to LoadTypeMembers for the member
        /// list. The property fields below pass this instance to DataProperty.Create, so it must be
        /// initialised before them, which its textual position above them ensures.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(@"Infragistics.Prototypes.Formats.Balsamiq", @"Mappings", DataTypeKind.Object, typeof(global::Infragistics.Prototypes.Formats.Balsamiq.Mappings), typeof(global::Infragistics.Models.Data.DataObject), null, (t => new global::Infragistics.Prototypes.Formats.Balsamiq.Mappings()), LoadTypeMembers, null);

    #region Property Members

    
        /// <summary>
        /// Provides metadata for the <see cref="ControlMappings"/> property.
        /// </summary>
        public static readonly DataProperty ControlMappingsProperty = DataProperty.Create(DataTypeInstance, @"ControlMappings", typeof(DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.ControlMapping>), null, DataPropertyFlags.None);
    
        /// <summary>
        /// Provides metadata for the <see cref="PropertyMappings"/> property.
        /// </summary>
        public static readonly DataProperty PropertyMappingsProperty = DataProperty.Create(DataTypeInstance, @"PropertyMappings", typeof(DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping>), null, DataPropertyFlags.None);

    
    #endregion
    
    
        /// <summary>
        /// Lists the two properties as this type's members, and the capacity matches that count
        /// exactly.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ControlMappingsProperty);
            collection.Add(PropertyMappingsProperty);
    
        }
    
    
        #region Base Class Overrides
    
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    
    
        /// <summary>
        /// Writes both collections from their backing fields, which stay null until the matching
        /// getter is first used, and then lets the base class write its own values.
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(ControlMappingsProperty, this._controlMappings);
            writer.WriteCollection(PropertyMappingsProperty, this._propertyMappings);
            base.WriteValues(writer);
        }
    
    
        /// <summary>
        /// The name length is a quick first filter ("ControlMappings" has 15 characters and
        /// "PropertyMappings" 16), and the reference comparison then confirms the exact property.
        /// Both branches go through the getters, so the collection is created on demand whatever
        /// createDefaultInstance says. Any other property falls through to the base class.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 15:
                    if ((object)prop == (object)ControlMappingsProperty)
                    {
                        return this.ControlMappings;
                    }
                    break;
                case 16:
                    if ((object)prop == (object)PropertyMappingsProperty)
                    {
                        return this.PropertyMappings;
                    }
                    break;
            }
    
            return base.GetValue(prop, createDefaultInstance);
        }
    
    
        /// <summary>
        /// The collection properties cannot be assigned as a whole. A matching property is handed
        /// to DataObjectImpl.ThrowCannotSetCollectionProperty, and any other property reaches the
        /// base class.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 15:
                    if ((object)prop == (object)ControlMappingsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("ControlMappings");
                    }
                    break;
                case 16:
                    if ((object)prop == (object)PropertyMappingsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("PropertyMappings");
                    }
                    break;
            }
    
            base.SetValue(prop, value);
        }
    
    #endregion
    

        /// <summary>
        /// Gets the collection of <see cref="global::Infragistics.Prototypes.Formats.Balsamiq.ControlMapping"/> objects for the <see cref="Mappings"/> instance.
        /// </summary>
        public DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.ControlMapping> ControlMappings
        {
            get
            {
                // Created on first access and announced to the data model through
                // NotifyCollectionCreated, so each instance holds at most one collection for this
                // property.
                if (null == this._controlMappings)
                {
                    this._controlMappings = new DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.ControlMapping>(this, ControlMappingsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, ControlMappingsProperty, this._controlMappings);
                }
    
                return this._controlMappings;
            }
        }

        /// <summary>
        /// Null until ControlMappings is first read.
        /// </summary>
        private DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.ControlMapping> _controlMappings;
    
        /// <summary>
        /// Gets the collection of <see cref="global::Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping"/> objects for the <see cref="Mappings"/> instance.
        /// </summary>
        public DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping> PropertyMappings
        {
            get
            {
                // Same lazy creation and notification as ControlMappings, applied to the property
                // mappings.
                if (null == this._propertyMappings)
                {
                    this._propertyMappings = new DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping>(this, PropertyMappingsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, PropertyMappingsProperty, this._propertyMappings);
                }
    
                return this._propertyMappings;
            }
        }

        /// <summary>
        /// Null until PropertyMappings is first read.
        /// </summary>
        private DataCollection<global::Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping> _propertyMappings;
    }
}
