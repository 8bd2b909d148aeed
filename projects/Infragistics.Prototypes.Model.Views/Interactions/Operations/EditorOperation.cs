using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Operations;


namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Base class for edition operations.
    /// </summary>
    /// <typeparam name="TTarget">The type of the scene target.</typeparam>
    /// <typeparam name="TOperation">The type of the change operation.</typeparam>
    /// <typeparam name="TAppliedOperation">The type of the applied change operation.</typeparam>
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal abstract class EditorOperation<TTarget, TOperation, TAppliedOperation> : DataObject, ITransactionTransientObject, IEditorOperation
        where TTarget : DataObject
        where TOperation : ChangeOperation
        where TAppliedOperation : class, IAppliedOperation<TOperation>
    {
        #region Fields

        /// <summary>
        /// Holds the target scene object for the edition.
        /// </summary>
        private TTarget _sceneTarget;

        /// <summary>
        /// Holds the applied operation.
        /// </summary>
        private TAppliedOperation _appliedOperation;

        /// <summary>
        /// The data type describing the class.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        #endregion

        #region Constructors

        /// <summary>
        /// Registers the data type of the class.
        /// </summary>
        static EditorOperation()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Interactions.Operations",
                "EditorOperation",
                DataTypeKind.Class,
                typeof(EditorOperation<TTarget, TOperation, TAppliedOperation>),
                typeof(DataObject),
                new Type[] { typeof(TTarget), typeof(TOperation), typeof(TAppliedOperation) },
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                null,
                null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorOperation{TTarget, TOperation, TAppliedOperation}"/> class.
        /// </summary>
        public EditorOperation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorOperation{TTarget, TOperation, TAppliedOperation}"/> class
        /// with the specified scene target.
        /// </summary>
        /// <param name="sceneTarget">The target scene object for the edition.</param>
        protected EditorOperation(TTarget sceneTarget)
        {
            DataContract.NotNull(sceneTarget, "sceneTarget");
            _sceneTarget = sceneTarget;
        }
        #endregion

        #region Abstract Properties

        /// <summary>
        /// Gets the kind of the operation.
        /// </summary>
        public abstract OperationType Kind { get; }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the target scene object for the edition.
        /// </summary>
        public TTarget SceneTarget
        {
            get { return _sceneTarget; }
        }

        /// <summary>
        /// Gets the change operation of the applied operation.
        /// </summary>
        public TOperation Definition
        {
            get { return _appliedOperation.Definition; }
        }

        Operation IEditorOperation.Definition
        {
            get
            {
                TAppliedOperation appliedOperation = AppliedOperation;
                return appliedOperation.Definition;
            }
        }

        IAppliedOperation IEditorOperation.AppliedOperation
        {
            get { return AppliedOperation; }
        }

        /// <summary>
        /// Gets the applied operation.
        /// </summary>
        /// <exception cref="InvalidOperationException">The operation has not been applied.</exception>
        public TAppliedOperation AppliedOperation
        {
            get
            {
                if (_appliedOperation == null)
                {
                    throw new InvalidOperationException();
                }
                return _appliedOperation;
            }
        }

        /// <summary>
        /// Gets value indicating whether the operation is applied; I.e. the value
        /// of the <see cref="AppliedOperation"/> property is not null.
        /// </summary>
        public bool IsApplied
        {
            get { return _appliedOperation != null; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reverts any changes done by the edition operation.
        /// </summary>
        public abstract void Rollback();

        /// <summary>
        /// Merges the current operation with a collection of other <see cref="IEditorOperation"/> instances.
        /// </summary>
        /// <param name="context">The merge context to be used by the process.</param>
        /// <param name="operations">The collection of other edition operatons to merge with.</param>
        /// <returns><c>True</c> if the operation can be merged with other operations; otherwise <c>false</c>.</returns>
        public abstract bool Merge(IMergeContext context, IList<IEditorOperation> operations);

        /// <summary>
        /// Creates a typed change operation based on the current properties of the editor operation.
        /// </summary>
        /// <param name="editor">The editor containing the operation.</param>
        protected abstract TOperation CreateOperation(ISceneEditor editor);

        /// <summary>
        /// Creates a typed applied operation based on the given change operation.
        /// </summary>
        /// <param name="operation">The operation to apply.</param>
        protected abstract TAppliedOperation CreateAppliedOperation(TOperation operation);

        /// <summary>
        /// Applies the operation with the specified change operation.
        /// </summary>
        /// <param name="operation">The change operation to apply.</param>
        /// <exception cref="InvalidOperationException">The operation has already been applied.</exception>
        public virtual TAppliedOperation Apply(TOperation operation)
        {
            if (_appliedOperation != null)
            {
                throw new InvalidOperationException();
            }
            _appliedOperation = CreateAppliedOperation(operation);
            return _appliedOperation;
        }

        /// <summary>
        /// Applies the operation at the current key frame of the specified editor.
        /// </summary>
        /// <param name="editor">The editor containing the operation.</param>
        public virtual TAppliedOperation Apply(ISceneEditor editor)
        {
            var operation = CreateOperation(editor);
            operation.StartTimeMilliseconds = editor.CurrentKeyFrame.KeyFrame.Start;
            var appliedOperation = Apply(operation);
            editor.AddCachedOperation(this);
            return appliedOperation;
        }

        IAppliedOperation IEditorOperation.Apply(Operation operation)
        {
            return Apply((TOperation)operation);
        }

        IAppliedOperation IEditorOperation.Apply(ISceneEditor editor)
        {
            return Apply(editor);
        }

        bool ITransactionTransientObject.Matches(object obj)
        {
            var other = obj as EditorOperation<TTarget, TOperation, TAppliedOperation>;
            return other != null && ReferenceEquals(other.Definition, Definition);
        }

        /// <summary>
        /// Updates the operation to match the state of the specified <paramref name="operation"/>.
        /// </summary>
        /// <param name="operation">The operation to update with.</param>
        public virtual void Update(IEditorOperation operation)
        {
            _sceneTarget = ((EditorOperation<TTarget, TOperation, TAppliedOperation>)operation).SceneTarget;
        }

        /// <summary>
        /// Rolls back the operation and notifies the context that the rollback has ended.
        /// </summary>
        /// <param name="context">The rollback context.</param>
        protected void RollbackAction(RollbackContext context)
        {
            Rollback();
            context.NotifyEnded(true);
        }

        /// <summary>
        /// Gets the data type of the object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion
    }
}
