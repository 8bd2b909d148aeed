/*
 * Declares the backing fields and properties for CollectionOperation's four data properties. Each
 * setter skips the write when the value is unchanged. Otherwise it routes the write through
 * DataObjectImpl with the matching static DataProperty, which stores into the field by ref. The
 * two collection setters are private, so they change only through the constructor, Update or
 * SetValue.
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
        #region Fields
        /// <summary>
        /// These fields are read directly by WriteValues, bypassing the getters.
        /// </summary>
        private global::Infragistics.Models.Data.IDataCollection _viewCollection;
        private global::Infragistics.Models.Data.IDataCollection _sceneCollection;
        private global::Infragistics.Prototypes.Model.Views.ViewElement _beforeSceneElement;
        private int _index;
        #endregion // Fields
        
        #region Properties
        public Infragistics.Models.Data.IDataCollection ViewCollection
        {
            get
            {
                return this._viewCollection; 
            }
            private set
            {
                // != on these reference types compares identity, so a distinct collection is
                // written even if its contents match.
                if (this._viewCollection != value)
                {
                    global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::Infragistics.Models.Data.IDataCollection>(this, ViewCollectionProperty, value, null, ref this._viewCollection);
                }
            }
        }
        
        public Infragistics.Models.Data.IDataCollection SceneCollection
        {
            get
            {
                return this._sceneCollection; 
            }
            private set
            {
                if (this._sceneCollection != value)
                {
                    global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::Infragistics.Models.Data.IDataCollection>(this, SceneCollectionProperty, value, null, ref this._sceneCollection);
                }
            }
        }
        
        public Infragistics.Prototypes.Model.Views.ViewElement BeforeSceneElement
        {
            get
            {
                return this._beforeSceneElement; 
            }
            set
            {
                if (this._beforeSceneElement != value)
                {
                    // The element goes through SetDataObjectValue rather than SetValue, unlike the
                    // other three properties. This matches its use of WriteDataObject when
                    // serialized.
                    global::Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<global::Infragistics.Prototypes.Model.Views.ViewElement>(this, BeforeSceneElementProperty, value, null, ref this._beforeSceneElement);
                }
            }
        }
        
        public int Index
        {
            get
            {
                return this._index; 
            }
            set
            {
                // The comparison is by value. For example, setting Index to 3 twice writes only
                // once.
                if (this._index != value)
                {
                    global::Infragistics.Models.Data.DataObjectImpl.SetValue<System.Int32>(this, IndexProperty, value, null, ref this._index);
                }
            }
        }
            
        #endregion // Properties
    }
    #endregion // Data Type
}
