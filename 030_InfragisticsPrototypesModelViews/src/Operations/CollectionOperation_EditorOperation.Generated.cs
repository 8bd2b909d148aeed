using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    #region Data Type Members
    #endregion // Data Type Members
    
    #region Data Type
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal abstract partial class CollectionOperation<TOperation, TAppliedOperation> : Infragistics.Prototypes.Model.Views.Interactions.Operations.EditorOperation<Infragistics.Models.Data.DataObject, TOperation, TAppliedOperation>
        where TOperation : Infragistics.Prototypes.Model.Views.Operations.ChangeOperation
        where TAppliedOperation : class, Infragistics.Prototypes.Model.Views.Operations.IAppliedOperation<TOperation>
    {
        
        #region Constructors
        public CollectionOperation()
        {
        }
        #endregion // Constructors

        #region Methods
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // Methods

        #region Events
        #endregion // Events
    }
    #endregion // Data Type
}
