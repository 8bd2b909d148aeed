/*
 * Supplies the serialization and generic property-access hooks for CollectionOperation's four data
 * properties. WriteValues emits this class's values before the base class's values. GetValue and
 * SetValue map each DataProperty to its typed member and pass any other property on to the base.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    #region Data Type Members
    #endregion // Data Type Members
    
    #region Data Type
    internal abstract partial class CollectionOperation<TOperation, TAppliedOperation> : Infragistics.Prototypes.Model.Views.Interactions.Operations.EditorOperation<Infragistics.Models.Data.DataObject, TOperation, TAppliedOperation>
        where TOperation : Infragistics.Prototypes.Model.Views.Operations.ChangeOperation
        where TAppliedOperation : class, Infragistics.Prototypes.Model.Views.Operations.IAppliedOperation<TOperation>
    {
        
        #region Protected & Private Methods
        protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            // The collections are written with WriteObject, the element with WriteDataObject and
            // the index with WriteInt. The backing fields are read directly rather than through
            // the getters.
            writer.WriteObject(ViewCollectionProperty, this._viewCollection);
            writer.WriteObject(SceneCollectionProperty, this._sceneCollection);
            writer.WriteDataObject(BeforeSceneElementProperty, this._beforeSceneElement); 
            writer.WriteInt(IndexProperty, this._index);
            base.WriteValues(writer);
        }
        
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Properties are matched by reference to the static DataProperty instances.
            // createDefaultInstance is only forwarded to the base.
            if (prop == IndexProperty)
            {
                return this.Index;
            }
            if (prop == ViewCollectionProperty)
            {
                return this.ViewCollection;
            }
            if (prop == SceneCollectionProperty)
            {
                return this.SceneCollection;
            }
            if (prop == BeforeSceneElementProperty)
            {
                return this.BeforeSceneElement;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        /// <summary>
        /// value is cast to the property's type without a check. A value of the wrong type throws
        /// InvalidCastException, and a null for Index throws NullReferenceException when unboxed.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == IndexProperty)
            {
                this.Index = (int)value;
                return;
            }
            if (prop == ViewCollectionProperty)
            {
                // Writing through the property keeps its change-detection path. The collection
                // setters are private but reachable here because this is the same class.
                this.ViewCollection = (IDataCollection)value;
                return;
            }
            if (prop == SceneCollectionProperty)
            {
                this.SceneCollection = (IDataCollection)value;
                return;
            }
            if (prop == BeforeSceneElementProperty)
            {
                this.BeforeSceneElement = (Infragistics.Prototypes.Model.Views.ViewElement)value;
                return;
            }
            base.SetValue(prop, value);
        }
        #endregion // Protected & Private Methods

        #region Public Methods
        #endregion // Public Methods
    }
    #endregion // Data Type
}
