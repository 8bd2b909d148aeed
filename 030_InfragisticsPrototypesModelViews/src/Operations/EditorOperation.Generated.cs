using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    #region Data Type Members
    #endregion // Data Type Members
    
    #region Data Type
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal abstract partial class EditorOperation<TTarget, TOperation, TAppliedOperation> : Infragistics.Models.Data.DataObject, Infragistics.Prototypes.Model.Views.Interactions.IEditorOperation
        where TTarget : Infragistics.Models.Data.DataObject
        where TOperation : Infragistics.Prototypes.Model.Views.Operations.ChangeOperation
        where TAppliedOperation : class, Infragistics.Prototypes.Model.Views.Operations.IAppliedOperation<TOperation>
    {
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
        ownerNamespace: @"Infragistics.Prototypes.Model.Views.Interactions.Operations",
        localName: @"EditorOperation",
        kind: global::Infragistics.Models.Data.DataTypeKind.CompositeType,
        systemType: typeof(EditorOperation<TTarget, TOperation, TAppliedOperation>),
        baseType: typeof(global::Infragistics.Models.Data.DataObject),
        openGenArgsTypes: new global::System.Type[]{typeof(TTarget), typeof(TOperation), typeof(TAppliedOperation)},
        createInstance: global::Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported,
        onLoadMembers: null,
        serializer: null);
        
        #region Constructors
        public EditorOperation()
        {
        }
        #endregion // Constructors

        #region Properties
        public abstract Infragistics.Prototypes.Model.Views.Operations.OperationType Kind { get; }
        #endregion // Properties
        
        #region Methods
        public override global::Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public abstract void Rollback();
        public abstract bool Merge(global::Infragistics.Prototypes.Model.Views.Interactions.IMergeContext context, global::System.Collections.Generic.IList<Infragistics.Prototypes.Model.Views.Interactions.IEditorOperation> operations);
        public abstract void Update(Infragistics.Prototypes.Model.Views.Interactions.IEditorOperation operation);
        #endregion // Methods

        #region Events
        #endregion // Events
    }
    #endregion // Data Type
}
