using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Infragistics.Models.Data;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    partial class RemoveOperation
    {
        /// <summary>
        /// Represents the data type for the type. It provides access to the globally defined properties, 
        /// contains the definition of the type's members and establishes other metadata about the type.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Interactions.Operations", "RemoveOperation", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(global::Infragistics.Prototypes.Model.Views.Interactions.Operations.RemoveOperation), typeof(global::Infragistics.Prototypes.Model.Views.Interactions.Operations.CollectionOperation<global::Infragistics.Prototypes.Model.Views.Operations.Remove, global::Infragistics.Prototypes.Model.Views.Operations.AppliedRemove>), null, (t) =>
            {
                // Factory used when an instance is created from its data type; it goes through the
                // parameterless constructor, so RemovedItem stays at its default until values are
                // set.
                return new global::Infragistics.Prototypes.Model.Views.Interactions.Operations.RemoveOperation();
            }, (t, m) =>
            {
                // Members are loaded lazily through this callback, so RemovedItemProperty is only
                // referenced after DataTypeInstance has been assigned.
                LoadTypeMembers(t, m);
            }, null);

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        public RemoveOperation()
        {
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // The type declares exactly one member of its own, so capacity is set to one before
            // adding it.
            collection.Capacity = 1;
 
            collection.Add(RemovedItemProperty);
        }




        /// <summary>
        /// Returns the DataType instance representing the component
        /// </summary> 
        public override DataType GetDataType()
        {
            // Every instance reports the single shared static data type.
            return DataTypeInstance;
        }

        

        /// <summary>
        /// Writes the property values to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {


            
            // RemovedItem is written before the base values, so this type's member comes ahead of
            // the inherited ones in the output.
            writer.WriteObject(RemovedItemProperty, _removedItem);

            base.WriteValues(writer);
        }

        /// <summary>
        /// Returns the value of the specified member.
        /// </summary>
        /// <param name="prop">The member whose value is to be returned.</param>
        /// <param name="createDefaultInstance">If true, indicates the default instance should be created rather than simply returned if needed.</param>
        /// <returns>value of a member</returns>
        protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // Dispatches first on the property name's length, so only names of 11 characters
            // ("RemovedItem") reach the reference check; anything else falls through to the base
            // class.
            switch ((prop).Name.Length)
            { 
                case 11:
                    if (object.ReferenceEquals(prop, RemovedItemProperty))
                        return this.RemovedItem;
                    break; 
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified member.
        /// </summary>
        /// <param name="prop">The member whose value is to be set.</param>
        /// <param name="value">New member value</param>
        protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
        {
            // Same length-then-reference dispatch as GetValue; a property this type does not own
            // is passed to the base setter unchanged.
            switch ((prop).Name.Length)
            { 
                case 11:
                    if (object.ReferenceEquals(prop, RemovedItemProperty))
                    {
                        this.RemovedItem = (object)value;
                        return;
                    }
                    break; 
            }

            base.SetValue(prop, value);
        }






        #region RemovedItem
        /// <summary>
        /// Represents the RemovedItem property, which identifies the item that should be removed from the specified collection.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty RemovedItemProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "RemovedItem", typeof(object), default(object), DataPropertyFlags.Default | DataPropertyFlags.None | DataPropertyFlags.None);

 



        /// <summary>
        /// For internal use only. Returns or sets property value.
        /// </summary>
        public object RemovedItem
        {
            get
            { 
                return this._removedItem;
            }
            set
            {
                // Skips the store when the same reference is assigned again, so no change
                // notification or write goes out for a no-op set.
                if (this._removedItem != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetObjectValue(this, RemovedItemProperty, value, null, ref this._removedItem);
                }
            }
        }
        #endregion //RemovedItem

    }
}
