using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    using OperationType = Infragistics.Prototypes.Model.Views.Operations.OperationType;

    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal class MoveOperation : EditorOperation<ViewElement, Move, AppliedMove>,
        IMoveOperation
    {
        #region Members

        #region data model initialization

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Interactions.Operations",
            "MoveOperation",
            DataTypeKind.CompositeType,
            typeof(MoveOperation),
            typeof(EditorOperation<ViewElement, Move, AppliedMove>),
            null,
            (t) => new MoveOperation(),
            LoadTypeMembers,
            null);

        public static readonly DataProperty NewViewPanelProperty = DataProperty.Create(
            DataTypeInstance,
            "NewViewPanel",
            typeof(IDataCollection),
            null,
            DataPropertyFlags.None | DataPropertyFlags.None);

        public static readonly DataProperty NewBoundsProperty = DataProperty.Create(
            DataTypeInstance,
            "NewBounds",
            BoundsDataType.Instance,
            null,
            DataPropertyFlags.None);

        public static readonly DataProperty NewIndexProperty = DataProperty.Create(
            DataTypeInstance,
            "NewIndex",
            typeof(int),
            0,
            DataPropertyFlags.None);

        public static readonly DataProperty OldIndexProperty = DataProperty.Create(
            DataTypeInstance,
            "OldIndex",
            typeof(int),
            0,
            DataPropertyFlags.None);

        public static readonly DataProperty BeforeSceneControlProperty = DataProperty.Create(
            DataTypeInstance,
            "BeforeSceneControl",
            typeof(ViewElement),
            null,
            DataPropertyFlags.None | DataPropertyFlags.None);

        public static readonly DataProperty OldBeforeSceneControlProperty = DataProperty.Create(
            DataTypeInstance,
            "OldBeforeSceneControl",
            typeof(ViewElement),
            null,
            DataPropertyFlags.None | DataPropertyFlags.None);

        public static readonly DataProperty NewScenePanelProperty = DataProperty.Create(
            DataTypeInstance,
            "NewScenePanel",
            typeof(IDataCollection),
            null,
            DataPropertyFlags.None | DataPropertyFlags.None);

        private static void LoadTypeMembers(
            DataType type,
            DataCollection<DataMember> collection)
        {
            collection.Capacity = 7;
            collection.Add(NewViewPanelProperty);
            collection.Add(NewBoundsProperty);
            collection.Add(NewIndexProperty);
            collection.Add(OldIndexProperty);
            collection.Add(BeforeSceneControlProperty);
            collection.Add(OldBeforeSceneControlProperty);
            collection.Add(NewScenePanelProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion

        private readonly ViewElement _viewTarget;
        private IDataCollection _newViewPanel;
        private Bounds _newBounds;
        private int _newIndex;
        private int _oldIndex;
        private ViewElement _beforeSceneControl;
        private ViewElement _oldBeforeSceneControl;
        private IDataCollection _newScenePanel;

        #endregion //Members

        #region Constructors

        public MoveOperation()
        {
        }

        public MoveOperation(string oldScope,
            string newScope,
            IDataCollection oldScenePanel,
            IDataCollection newScenePanel,
            int oldIndex,
            IDataCollection oldViewPanel,
            IDataCollection newViewPanel,
            ViewElement sceneControl,
            int newIndex,
            ViewElement viewControl,
            Bounds newBounds,
            Bounds oldBounds,
            ViewElement oldBeforeElement,
            ViewElement newBeforeElement)
            : base(sceneControl)
        {
            DataContract.NotNull(oldScenePanel, "oldScenePanel");
            DataContract.NotNull(oldViewPanel, "oldViewPanel");
            DataContract.NotNull(newViewPanel, "newViewPanel");
            DataContract.NotNull(viewControl, "viewControl");

            this.OldScope = oldScope;
            this.NewScope = newScope;

            this._viewTarget = viewControl;

            this.OldScenePanel = oldScenePanel;
            this.OldViewPanel = oldViewPanel;
            this.OldBounds = oldBounds;

            this.NewScenePanel = newScenePanel;
            this.NewViewPanel = newViewPanel;
            this.NewBounds = newBounds;
            this.NewIndex = newIndex;
            this.OldIndex = oldIndex;

            this.OldBeforeSceneControl = oldBeforeElement;
            this.BeforeSceneControl = newBeforeElement;
        }

        public MoveOperation(
            IViewSceneMapper mapper,
            IDataCollection oldScenePanel,
            IDataCollection newScenePanel,
            int oldIndex,
            IDataCollection oldViewPanel,
            IDataCollection newViewPanel,
            ViewElement sceneControl,
            int newIndex,
            ViewElement viewControl,
            Bounds newBounds,
            Bounds oldBounds,
            ViewElement oldBeforeElement,
            ViewElement newBeforeElement)
            : this(ObjectReference.GetScope(ObjectReference.Build(mapper.NamescopeRoot, (ViewElement)oldScenePanel.OwnerObject)),
            ObjectReference.GetScope(ObjectReference.Build(mapper.NamescopeRoot, (ViewElement)newScenePanel.OwnerObject)),
            oldScenePanel,
            newScenePanel,
            oldIndex,
            oldViewPanel,
            newViewPanel,
            sceneControl,
            newIndex,
            viewControl,
            newBounds,
            oldBounds,
            oldBeforeElement,
            newBeforeElement)
        { }

        public MoveOperation(
            IViewSceneMapper mapper,
            IDataCollection oldScenePanel,
            IDataCollection newScenePanel,
            int oldIndex,
            IDataCollection oldViewPanel,
            IDataCollection newViewPanel,
            ViewElement sceneControl,
            int newIndex,
            ViewElement viewControl,
            Bounds newBounds,
            Bounds oldBounds)
            : this(mapper,
                oldScenePanel,
                newScenePanel,
                oldIndex,
                oldViewPanel,
                newViewPanel,
                sceneControl,
                newIndex,
                viewControl,
                newBounds,
                oldBounds,
                (ViewElement)GetOldBeforeSceneControl(oldScenePanel, sceneControl.GetParentCollection(), oldIndex, newIndex),
                (ViewElement)GetBeforeSceneControl(sceneControl.GetParentCollection(), sceneControl))
        { }

        #endregion // Constructors

        #region Properties

        public string OldScope { get; set; }

        public string NewScope { get; set; }

        public override OperationType Kind
        {
            get { return OperationType.Move; }
        }

        public bool IsMovedToTop
        {
            get { return IsPanelChanged == false && OldIndex != NewIndex && BeforeSceneControl == null; }
        }

        public bool IsPanelChanged
        {
            get { return OldViewPanel != NewViewPanel; }
        }

        public IDataCollection OldScenePanel { get; private set; }

        public IDataCollection OldViewPanel { get; private set; }

        public Bounds OldBounds { get; private set; }

        public ViewElement ViewTarget
        {
            get { return this._viewTarget; }
        }

        #endregion // Properties

        #region Methods

        #region Static

        public static MoveOperation CreateFrom(
            IViewSceneMapper mapper,
            RemoveOperation remove,
            AddOperation add)
        {
            DataContract.Requires(remove.ViewItem == add.ViewItem, "remove.ViewItem == add.ViewItem");

            var target = (ViewElement)add.SceneItem;
            var viewTarget = (ViewElement)add.ViewItem;

            var oldSceneCollection = remove.SceneCollection;
            var oldViewCollection = remove.ViewCollection;
            var newSceneCollection = add.SceneCollection;
            var newViewCollection = add.ViewCollection;

            var oldIndex = remove.Index;
            var newIndex = add.Index;

            var bounds = target.GetBounds(false);

            return new MoveOperation(
                remove.Scope,
                add.Scope,

                oldSceneCollection,
                newSceneCollection,
                oldIndex,
                oldViewCollection,
                newViewCollection,

                target,
                newIndex,
                viewTarget,
                bounds,
                bounds,
                remove.BeforeSceneElement,
                add.BeforeSceneElement);
        }

        public static MoveOperation Execute(
            AppliedMove move,
            IViewSceneMapper editContext)
        {
            var target = (ViewElement)move.Target;
            var viewTarget = editContext.ToViewObject<ViewElement>(target, true);
            var oldSceneCollection = move.SourcePanel;
            var oldViewCollection = editContext.ToViewCollection(oldSceneCollection, true);
            var oldBounds = move.OldBounds;
            var oldIndex = move.SourceIndex;

            var newBounds = move.NewBounds;
            var newSceneCollection = move.DestinationPanel;
            var newViewCollection = editContext.ToViewCollection(newSceneCollection, true);
            var newIndex = move.DestinationIndex;

            return new MoveOperation(
                editContext,
                oldSceneCollection,
                newSceneCollection,
                oldIndex,
                oldViewCollection,
                newViewCollection,
                target,
                newIndex,
                viewTarget,
                newBounds,
                oldBounds,
                move.OldBeforeControl,
                move.NewBeforeControl);
        }

        public override void Rollback()
        {
            if (this.OldScenePanel != this.NewScenePanel || this.NewIndex != this.OldIndex)
            {
                DataContract.Assert(this.NewScenePanel[this.NewIndex] == this.SceneTarget);
                this.NewScenePanel.RemoveAt(this.NewIndex);
                this.OldScenePanel.Insert(
                    this.OldIndex,
                    this.SceneTarget);
            }

            this.RollbackBounds();
        }

        public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            if (this.SceneTarget.ParentElement == null)
                return true;

            bool isCurrentContext = context.WasAddedInCurrentContext(this.SceneTarget);

            if (isCurrentContext == true && context.InTransaction == false
                && this.IsPanelChanged == false && this.NewIndex == this.OldIndex)
            {
                if (this.NewBounds != null)
                    this.ViewTarget.SetBounds(this.ViewTarget.GetBounds().MoveTo(this.NewBounds.Location));
                return true;
            }

            for (int i = 0; i < operations.Count; i++)
            {
                IEditorOperation sibling = operations[i];

                switch (sibling.Kind)
                {
                    case OperationType.Add:

                        AddOperation siblingAdd = (AddOperation)sibling;

                        if (siblingAdd.SceneItem == this.SceneTarget)
                        {
                            if (isCurrentContext == true && this.IsPanelChanged == false && this.NewIndex == this.OldIndex)
                            {
                                if (this.NewBounds != null)
                                    this.ViewTarget.SetBounds(this.ViewTarget.GetBounds().MoveTo(this.NewBounds.Location));
                            }
                            else if (context.WasAddedInCurrentContext(this.NewScenePanel.OwnerObject))
                            {
                                //Change this order: Move, Add(this.SceneTarget)
                                //To: Add(this.ScaneTarget), Add(this.NewScenePanel.OwnerObject), Move
                                MergeOperations.SwapUp(context, siblingAdd, operations, i);
                                context.RemoveOperation(siblingAdd);

                                //See if this.NewScenePanel was added.
                                int idxOfAddParentOperation = GetAddOperationNode(context, (ViewElement)this.NewScenePanel.OwnerObject, operations, i, operations.Count);
                                if (idxOfAddParentOperation != -1)
                                {
                                    //Yes it was - let's re-organize siblings.

                                    AddOperation addParentOperation = (AddOperation)operations[idxOfAddParentOperation];
                                    MergeOperations.SwapUp(context, addParentOperation, operations, idxOfAddParentOperation);
                                    context.RemoveOperation(addParentOperation);
                                    MergeOperations.SwapDown(context, addParentOperation, operations, i - 1);
                                    context.InsertOperation(addParentOperation, i);

                                    idxOfAddParentOperation = i;
                                }
                                else
                                    idxOfAddParentOperation = GetAddOperationNode(context, (ViewElement)this.NewScenePanel.OwnerObject, operations, 0, i);

                                AddOperation newAdd = new AddOperation(context, this.NewSceneCollection, this.NewViewCollection, this.SceneTarget, this.ViewTarget, this.NewIndex);
                                MergeOperations.SwapDown(context, newAdd, operations, idxOfAddParentOperation);

                                //Now move our view control.
                                if (this.NewBounds != null)
                                    this.ViewTarget.SetBounds(this.ViewTarget.GetBounds().MoveTo(this.NewBounds.Location));

                                //Now insert
                                newAdd.ViewCollection.Insert(newAdd.Index, newAdd.ViewItem);
                            }
                            else
                            {
                                //Change this order: Move, Add(this.SceneTarget)
                                //To: Add(this.ScaneTarget), Move
                                MergeOperations.SwapUp(context, siblingAdd, operations, i);
                                context.RemoveOperation(siblingAdd);

                                ViewElement v = (ViewElement)siblingAdd.ViewItem;
                                if (this.NewBounds != null)
                                    v.SetBounds(v.GetBounds().MoveTo(this.NewBounds.Location));

                                AddOperation newAdd = new AddOperation(context, this.NewSceneCollection, this.NewViewCollection, this.SceneTarget, this.ViewTarget, this.NewIndex, this.BeforeSceneControl);
                                context.AddEditorOperation(newAdd);
                            }

                            return true;
                        }
                        break;
                    case OperationType.Move:
                        MoveOperation siblingMove = (MoveOperation)sibling;

                        if (siblingMove.SceneTarget == this.SceneTarget)
                        {
                            if (this.IsPanelChanged || this.OldIndex != this.NewIndex)
                            {
                                if (context.WasAddedInCurrentContext(this.NewScenePanel.OwnerObject) == false)
                                {
                                    MergeOperations.SwapUp(context, siblingMove, operations, i);

                                    siblingMove.NewBounds = this.NewBounds;
                                    siblingMove.NewIndex = this.NewIndex;
                                    siblingMove.NewScenePanel = this.NewScenePanel;
                                    siblingMove.NewViewPanel = this.NewViewPanel;
                                    siblingMove.BeforeSceneControl = this.BeforeSceneControl;

                                    if (siblingMove.OldBounds != siblingMove.NewBounds || siblingMove.OldIndex != siblingMove.NewIndex || siblingMove.IsPanelChanged)
                                    {
                                        MergeOperations.SwapDown(context, siblingMove, operations, i);

                                        if (siblingMove.OldBounds != siblingMove.NewBounds || siblingMove.OldIndex != siblingMove.NewIndex || siblingMove.IsPanelChanged)
                                            siblingMove.UpdateDefinition();
                                        else
                                            context.RemoveOperation(siblingMove);
                                    }
                                    else
                                        context.RemoveOperation(siblingMove);
                                }
                                else
                                {
                                    MergeOperations.SwapUp(context, siblingMove, operations, i);
                                    context.RemoveOperation(siblingMove);

                                    MoveOperation newMove = new MoveOperation(
                                        siblingMove.OldScope,
                                        this.NewScope,
                                        siblingMove.OldScenePanel,
                                        this.NewScenePanel,
                                        siblingMove.OldIndex,
                                        siblingMove.OldViewPanel,
                                        this.NewViewPanel,
                                        this.SceneTarget,
                                        this.NewIndex,
                                        this.ViewTarget,
                                        this.NewBounds,
                                        siblingMove.OldBounds,
                                        siblingMove.OldBeforeSceneControl,
                                        this.BeforeSceneControl);

                                    if ((newMove.OldBounds != newMove.NewBounds || newMove.OldIndex != newMove.NewIndex || newMove.IsPanelChanged) &&
                                        context.AddEditorOperation(newMove))
                                    {
                                        if (siblingMove.IsApplied)
                                        {
                                            newMove.Definition.Duration = siblingMove.Definition.Duration;
                                            newMove.Definition.StartTimeMilliseconds = siblingMove.Definition.StartTimeMilliseconds;
                                        }

                                        MergeOperations.SwapDown(context, newMove, operations, operations.Count - 2, i);
                                        context.RemoveOperation(newMove);
                                        context.InsertOperation(newMove, i);
                                    }
                                }
                            }
                            else
                                if (siblingMove.IsPanelChanged == false
                                    && siblingMove.OldIndex == siblingMove.NewIndex
                                    && this.NewBounds != null && this.NewBounds.Location == siblingMove.OldBounds.Location)
                                context.RemoveOperation(siblingMove);
                            else
                            {
                                siblingMove.NewBounds = this.NewBounds;
                                siblingMove.UpdateDefinition();
                            }

                            return true;
                        }
                        break;
                }
            }

            if (isCurrentContext == true && context.InTransaction == false)
            {
                int thisNewIndex = this.NewIndex;

                int thisIndex = operations.IndexOf(this);
                MergeOperations.SwapDown(context, this, operations, thisIndex);
                ViewElement oldBeforeSceneControl = this.OldBeforeSceneControl;
                MergeOperations.SwapUp(context, this, operations, thisIndex);

                //Remove the view control from the old collection.
                int oldViewIndex = this.OldViewCollection.IndexOf(this.ViewTarget);
                this.OldViewCollection.RemoveAt(oldViewIndex);

                //Now move the view control to its new bounds.
                if (this.NewBounds != null)
                    this.ViewTarget.SetBounds(this.ViewTarget.GetBounds().MoveTo(this.NewBounds.Location));

                AddOperation undo = new AddOperation(context, this.OldSceneCollection, this.OldViewCollection, this.SceneTarget, this.ViewTarget, oldViewIndex, oldBeforeSceneControl);
                MergeOperations.SwapUp(context, undo, operations, 0);

                context.AddEditorOperation(new AddOperation(context, this.NewSceneCollection, this.NewViewCollection, this.SceneTarget, this.ViewTarget, thisNewIndex));

                return true;
            }

            return false;
        }

        public override void Update(IEditorOperation operation)
        {
            MoveOperation move = (MoveOperation)operation;
            this.OldViewPanel = move.OldViewPanel;
            this.OldScenePanel = move.OldScenePanel;
            this.NewViewPanel = move.NewViewPanel;
            this.NewScenePanel = move.NewScenePanel;
            this.OldIndex = move.OldIndex;
            this.NewIndex = move.NewIndex;
            this.OldBounds = move.OldBounds;
            this.NewBounds = move.NewBounds;
            this.BeforeSceneControl = move.BeforeSceneControl;
            this.OldBeforeSceneControl = move.OldBeforeSceneControl;
        }

        public override string ToString()
        {
            return "Move " + this.SceneTarget +
                " to "
                + (this.NewBounds != null ? this.NewBounds.Left + ", " + this.NewBounds.Top: "null")
                + (this.IsPanelChanged ? " at " + this.NewScenePanel : string.Empty)
                + (this.OldBeforeSceneControl != null ? " before old " + this.OldBeforeSceneControl : string.Empty)
                + (this.BeforeSceneControl != null ? " before new " + this.BeforeSceneControl : (this.NewIndex != this.OldIndex ? "top" : string.Empty))
                + " (Old "
                + this.OldIndex
                + " New: "
                + this.NewIndex + ")";
        }

        #endregion //Static

        #region IMoveOperation Members

        void ICollectionEditorOperation.Swap(IAddOperation next)
        {
            MergeOperations.Swap(this, next);
        }

        void ICollectionEditorOperation.Swap(IRemoveOperation next)
        {
            MergeOperations.Swap(this, next);
        }

        void ICollectionEditorOperation.Swap(IMoveOperation next)
        {
            MergeOperations.Swap(this, next);
        }

        void ICollectionEditorOperation.SwapBack(ICollectionEditorOperation previous)
        {
            previous.Swap(this);
        }

        ///<summary>
        /// Gets the old view collection.
        ///</summary>
        public IDataCollection OldViewCollection
        {
            get { return this.OldViewPanel; }
        }

        ///<summary>
        /// Gets the old model collection.
        ///</summary>
        public IDataCollection OldSceneCollection
        {
            get { return this.OldScenePanel; }
        }

        ///<summary>
        /// New scene collection.
        ///</summary>
        public IDataCollection NewSceneCollection
        {
            get { return this.NewScenePanel; }
        }

        ///<summary>
        /// New view collection.
        ///</summary>
        public IDataCollection NewViewCollection
        {
            get { return this.NewViewPanel; }
        }

        ///<summary>
        /// Gets the scene target.
        ///</summary>
        public object Item
        {
            get { return this.SceneTarget; }
        }

        ///<summary>
        /// Gets a source operation.
        ///</summary>
        public IRemoveOperation Source
        {
            get { return new MoveFromSourceOperation(this); }
        }

        ///<summary>
        /// Gets a target operation.
        ///</summary>
        public IAddOperation Target
        {
            get { return new MoveToTargetOperation(this); }
        }

        class MoveToTargetOperation : IAddOperation
        {
            readonly MoveOperation _move;

            public MoveToTargetOperation(MoveOperation move)
            {
                this._move = move;
            }

            public object Item
            {
                get { return this._move.SceneTarget; }
            }

            public ViewElement BeforeSceneElement
            {
                get
                {
                    return this._move.BeforeSceneControl;
                }
                set
                {
                    this._move.BeforeSceneControl = value;
                }
            }

            public IDataCollection Collection
            {
                get { return this._move.NewSceneCollection; }
            }

            public int Index
            {
                get
                {
                    return this._move.NewIndex;
                }
                set
                {
                    this._move.NewIndex = value;
                }
            }

            public int Shift
            {
                get { return 1; }
            }

            public void Swap(IAddOperation next)
            {
                MergeOperations.Swap(this, next);
            }

            public void Swap(IRemoveOperation next)
            {
                MergeOperations.Swap(this, next);
            }

            public void Swap(IMoveOperation next)
            {
                MergeOperations.Swap(this, next);
            }

            public void SwapBack(ICollectionEditorOperation previous)
            {
                previous.Swap(this);
            }

            public void UpdateDefinition()
            {
                this._move.UpdateDefinition();
            }
        }

        class MoveFromSourceOperation : IRemoveOperation
        {
            readonly MoveOperation _move;

            public MoveFromSourceOperation(MoveOperation move)
            {
                this._move = move;
            }

            public object Item
            {
                get { return this._move.SceneTarget; }
            }

            public ViewElement BeforeSceneElement
            {
                get
                {
                    return this._move.OldBeforeSceneControl;
                }
                set
                {
                    this._move.OldBeforeSceneControl = value;
                }
            }

            public IDataCollection Collection
            {
                get { return this._move.OldSceneCollection; }
            }

            public int Index
            {
                get
                {
                    return this._move.OldIndex;
                }
                set
                {
                    this._move.OldIndex = value;
                }
            }

            public int Shift
            {
                get { return -1; }
            }

            public void Swap(IAddOperation next)
            {
                MergeOperations.Swap(this, next);
            }

            public void Swap(IRemoveOperation next)
            {
                MergeOperations.Swap(this, next);
            }

            public void Swap(IMoveOperation next)
            {
                MergeOperations.Swap(this, next);
            }
            public void SwapBack(ICollectionEditorOperation previous)
            {
                previous.Swap(this);
            }


            public void UpdateDefinition()
            {
                this._move.UpdateDefinition();
            }
        }

        #endregion

        public void UpdateDefinition()
        {
            if (this.IsApplied)
            {
                this.Definition.To = this.NewBounds != null && this.NewBounds != this.OldBounds
                    ? (OptionalPosition)this.NewBounds.Location
                    : OptionalPosition.Empty;

                this.Definition.Top = this.IsMovedToTop;

                this.Definition.At = this.IsPanelChanged
                    ? ObjectReference.Combine(
                        this.NewScope,
                        ((ViewElement)this.NewScenePanel.OwnerObject).Id)
                        : string.Empty;

                this.Definition.Before = this.BeforeSceneControl != null
                    && (this.IsPanelChanged || OldIndex != NewIndex)
                    && this.BeforeSceneControl != this.SceneTarget
                    ? ObjectReference.Combine(this.NewScope, this.BeforeSceneControl.Id)
                    : string.Empty;
            }
        }

        #endregion

        #region Internal
        internal void RollbackBounds()
        {
            Bounds bounds = this.SceneTarget.GetBounds(false);
            if (bounds != null && this.OldBounds != null)
                this.SceneTarget.SetBounds(bounds.MoveTo(this.OldBounds.Location));
        }

        #endregion // Internal

        #region Overrides

        protected override Move CreateOperation(ISceneEditor editor)
        {
            OptionalPosition to = this.NewBounds == null || (this.NewBounds == this.OldBounds && this.IsPanelChanged == false)
                ? OptionalPosition.Empty
                : (OptionalPosition)new Position(this.NewBounds.Left, this.NewBounds.Top);

            return OperationFactory.Move(this.OldScope,
                this.NewScope,
                this.SceneTarget,
                to,
                this.IsPanelChanged ? (IContainer)this.NewScenePanel.OwnerObject : null,
                (this.IsPanelChanged || this.OldIndex != this.NewIndex) && this.BeforeSceneControl != this.SceneTarget ? this.BeforeSceneControl : null,
                this.IsMovedToTop);
        }

        protected override AppliedMove CreateAppliedOperation(Move operation)
        {
            return new AppliedMove(operation,
                this.SceneTarget,
                this.RollbackAction,
                null,
                this.OldScenePanel,
                this.OldIndex,
                this.OldBeforeSceneControl,
                this.NewScenePanel,
                this.NewIndex,
                this.BeforeSceneControl,
                this.OldBounds,
                this.NewBounds);
        }

        #endregion // Overrides

        private static int GetAddOperationNode(IMergeContext context, ViewElement element, IList<IEditorOperation> operations, int start, int end)
        {
            while (context.WasAddedInCurrentContext(element.ParentElement))
                element = element.ParentElement;

            for (int i = start; i < end; i++)
            {
                IEditorOperation operation = operations[i];

                switch (operation.Kind)
                {
                    case OperationType.Add:
                        AddOperation add = (AddOperation)operation;
                        if (add.SceneItem == element)
                            return i;
                        break;
                }
            }

            return -1;
        }

        private static Control GetBeforeSceneControl(IDataCollection newContainer, object target)
        {
            int index = newContainer.IndexOf(target);
            if (index == -1)
                return null;

            if (index == newContainer.Count - 1)
                return null;

            return (Control)newContainer[index + 1];
        }

        private static Control GetOldBeforeSceneControl(IDataCollection oldContainer, IDataCollection newContainer, int oldIndex, int newIndex)
        {
            if (oldContainer != newContainer)
            {
                if (oldIndex == oldContainer.Count)
                    return null;

                return (Control)oldContainer[oldIndex];
            }

            if (oldIndex == oldContainer.Count - 1)
                return null;

            if (oldIndex >= newIndex)
                return (Control)oldContainer[oldIndex + 1];

            return (Control)oldContainer[oldIndex];
        }

        #region MoveOperation Overrides

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name)
            {
                case "NewIndex": return this.NewIndex;
                case "NewBounds": return this.NewBounds;
                case "NewViewPanel": return this.NewViewPanel;
                case "OldIndex": return this.OldIndex;
                case "NewScenePanel": return this.NewScenePanel;
                case "BeforeSceneControl": return this.BeforeSceneControl;
                case "OldBeforeSceneControl": return this.OldBeforeSceneControl;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name)
            {
                case "NewIndex":
                    this.NewIndex = (int)value;
                    return;
                case "NewBounds":
                    this.NewBounds = (Bounds)value;
                    return;
                case "NewViewPanel":
                    this.NewViewPanel = (IDataCollection)value;
                    return;
                case "OldIndex":
                    this.OldIndex = (int)value;
                    return;
                case "NewScenePanel":
                    this.NewScenePanel = (IDataCollection)value;
                    return;
                case "BeforeSceneControl":
                    this.BeforeSceneControl = (ViewElement)value;
                    return;
                case "OldBeforeSceneControl":
                    this.OldBeforeSceneControl = (ViewElement)value;
                    return;
                default:
                    break;
            }

            base.SetValue(prop, value);
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(NewViewPanelProperty, this._newViewPanel);
            writer.WriteObject(NewBoundsProperty, this._newBounds);
            writer.WriteInt(NewIndexProperty, this._newIndex);
            writer.WriteInt(OldIndexProperty, this._oldIndex);
            writer.WriteDataObject(BeforeSceneControlProperty, this._beforeSceneControl);
            writer.WriteDataObject(OldBeforeSceneControlProperty, this._oldBeforeSceneControl);
            writer.WriteObject(NewScenePanelProperty, this._newScenePanel);
            base.WriteValues(writer);
        }

        #endregion

        #region public and internal properties

        public IDataCollection NewViewPanel
        {
            get
            {
                return this._newViewPanel;
            }
            set
            {
                if (this._newViewPanel != value)
                {
                    DataObjectImpl.SetValue<IDataCollection>(this, NewViewPanelProperty, value, null, ref this._newViewPanel);
                }
            }
        }

        public Bounds NewBounds
        {
            get
            {
                return this._newBounds;
            }
            set
            {
                if (this._newBounds != value)
                {
                    DataObjectImpl.SetValue<Bounds>(this, NewBoundsProperty, value, null, ref this._newBounds);
                }
            }
        }

        public int NewIndex
        {
            get
            {
                return this._newIndex;
            }
            set
            {
                if (this._newIndex != value)
                {
                    DataObjectImpl.SetValue<int>(this, NewIndexProperty, value, null, ref this._newIndex);
                }
            }
        }

        public int OldIndex
        {
            get
            {
                return this._oldIndex;
            }
            set
            {
                if (this._oldIndex != value)
                {
                    DataObjectImpl.SetValue<int>(this, OldIndexProperty, value, null, ref this._oldIndex);
                }
            }
        }

        public ViewElement BeforeSceneControl
        {
            get
            {
                return this._beforeSceneControl;
            }
            set
            {
                if (this._beforeSceneControl != value)
                {
                    DataObjectImpl.SetDataObjectValue<ViewElement>(this, BeforeSceneControlProperty, value, null, ref this._beforeSceneControl);
                }
            }
        }

        public ViewElement OldBeforeSceneControl
        {
            get
            {
                return this._oldBeforeSceneControl;
            }
            set
            {
                if (this._oldBeforeSceneControl != value)
                {
                    DataObjectImpl.SetDataObjectValue<ViewElement>(this, OldBeforeSceneControlProperty, value, null, ref this._oldBeforeSceneControl);
                }
            }
        }

        public IDataCollection NewScenePanel
        {
            get
            {
                return this._newScenePanel;
            }
            set
            {
                if (this._newScenePanel != value)
                {
                    DataObjectImpl.SetValue<IDataCollection>(this, NewScenePanelProperty, value, null, ref this._newScenePanel);
                }
            }
        }


        #endregion
    }
}
