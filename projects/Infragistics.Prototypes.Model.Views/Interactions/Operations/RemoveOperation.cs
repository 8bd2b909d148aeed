using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.CodeDom.Compiler;
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal class RemoveOperation : CollectionOperation<Remove, AppliedRemove>, IRemoveOperation
    {
        
        private object _removedItem;
        
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions.Operations", "RemoveOperation", DataTypeKind.Class, typeof(RemoveOperation), typeof(CollectionOperation<Remove, AppliedRemove>), null, new Func<DataType, object>(t => new RemoveOperation()), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);
        
        public static readonly DataProperty RemovedItemProperty = DataProperty.Create(DataTypeInstance, "RemovedItem", typeof(object), null, DataPropertyFlags.NotSetParent | DataPropertyFlags.None);
        
        public RemoveOperation()
        {
        }
        
        public RemoveOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index, ViewElement beforeElement) : 
                base(mapper, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeElement)
        {
            this.RemovedItem = sceneItem;
        }
        
        public object RemovedItem
        {
            get
            {
                return _removedItem;
            }
            set
            {
                if (_removedItem != value)
                {
                    DataObjectImpl.SetObjectValue(this, RemovedItemProperty, value, (Action<object, object>)null, ref _removedItem);
                }
            }
        }
        
        public override OperationType Kind
        {
            get
            {
                return OperationType.Remove;
            }
        }
        
        public IDataCollection Collection
        {
            get
            {
                return SceneCollection;
            }
        }
        
        public object Item
        {
            get
            {
                return SceneItem;
            }
        }
        
        public int Shift
        {
            get
            {
                return 1;
            }
        }
        
        public static RemoveOperation Execute(AppliedRemove remove, IViewSceneMapper editContext)
        {
            IDataCollection sceneCollection = remove.Collection;
            IDataCollection viewCollection = ((IDataCollection)(object)(editContext.ToViewObject<DataObject>((DataObject)(object)sceneCollection, true)));
            object sceneItem = remove.OldItem;
            
            
                ViewElement elementItem = (sceneItem as ViewElement);
                ViewElement viewItem = ((elementItem != null) ? editContext.ToViewObject<ViewElement>(elementItem, true) : null);
            ViewElement beforeElement = GetBeforeSceneElement(sceneCollection, remove.OldIndex);
            return new RemoveOperation(editContext, sceneCollection, viewCollection, remove.OldItem, viewItem, remove.OldIndex, beforeElement);
        }
        
        public override void Rollback()
        {
            DataContract.Assert((Index <= SceneCollection.Count));
            SceneCollection.Insert(Index, SceneItem);
        }
        
        public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            
                IContainer containerItem = (SceneItem as IContainer);
                ViewElement viewElementItem = ((containerItem != null) ? containerItem.Control : (SceneItem as ViewElement));
                    DataObject dataObjectItem = (SceneItem as DataObject);
            if (context.WasAddedInCurrentContext(SceneTarget))
            {
                if (((dataObjectItem == null) || context.WasAddedInCurrentContext(dataObjectItem)))
                {
                    if (!context.InTransaction)
                    {
                        MergeOperations.SwapBefore(context, this, operations, (operations.Count - 1), 0);
                        IViewValue equatableItem = (ViewItem as IViewValue);
                        
                                if (equatableItem != null)
                                {
                                    int index = 0;
                            for (
                            ; (index < ViewCollection.Count); 
                            index = (index + 1))
                                    {
                                        object candidate = ViewCollection[index];
                                        
                                            IViewValue equatableCandidate = (candidate as IViewValue);
                                if (((candidate == ViewItem) 
                                            || ((equatableCandidate != null) 
                                            && equatableCandidate.Equals(equatableItem))))
                                        {
                                            ViewCollection.RemoveAt(index);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    ViewCollection.Remove(ViewItem);
                                }
                            MergeMovesToRemovedContainer((SceneItem as ViewElement), context, operations, 0);
                        return true;
                    }
                }
            }
            
                int i = 0;
            for (
            ; (i < operations.Count); 
            i = (i + 1))
            {
                        IEditorOperation operation = operations[i];
                OperationType kind = operation.Kind;
                switch (kind)
                {
                    case OperationType.Add:
                            AddOperation addOperation = ((AddOperation)(operation));
                        if ((((addOperation.SceneCollection == SceneCollection) 
                                    && ValueComparer.SameItem(addOperation.SceneItem, SceneItem))))
                        {
                            MergeMovesToRemovedContainer((SceneItem as ViewElement), context, operations, (i + 1));
                            MergeOperations.SwapAfter(context, addOperation, operations, i);
                            context.RemoveOperation(addOperation);
                            return true;
                        }
                        if ((viewElementItem == null))
                        {
                            continue;
                        }
                            ViewElement addSceneTargetElement = (addOperation.SceneTarget as ViewElement);
                        if ((((addSceneTargetElement != null) 
                                    && ((addSceneTargetElement == viewElementItem) 
                                    || viewElementItem.IsAncestorOf(addSceneTargetElement)))))
                        {
                            MergeMovesToRemovedContainer(addSceneTargetElement, context, operations, (i + 1));
                            MergeOperations.SwapAfter(context, addOperation, operations, i);
                            context.RemoveOperation(addOperation);
                            addOperation.Rollback();
                            i = (i - 1);
                        }
                        continue;
                    case OperationType.Remove:
                        if ((viewElementItem == null))
                        {
                            continue;
                        }
                        if (context.InTransaction)
                        {
                            continue;
                        }
                            RemoveOperation removeOperation = ((RemoveOperation)(operation));
                            ViewElement removeElementItem = (removeOperation.SceneItem as ViewElement);
                        if ((removeElementItem == null))
                        {
                            continue;
                        }
                            ViewElement removeSceneTargetElement = (removeOperation.SceneTarget as ViewElement);
                        if ((((removeSceneTargetElement == viewElementItem) 
                                    || viewElementItem.IsAncestorOf(removeSceneTargetElement))))
                        {
                            MergeOperations.SwapAfter(context, removeOperation, operations, i);
                            context.RemoveOperation(removeOperation);
                            removeOperation.Rollback();
                            i = (i - 1);
                        }
                        ViewElement elementItem = (SceneTarget as ViewElement);
                        if ((((elementItem != null) 
                                    && ((removeElementItem == elementItem) 
                                    || removeElementItem.IsAncestorOf(elementItem)))))
                        {
                            if ((elementItem.IsAncestorOf(viewElementItem) == false))
                            {
                                this.Rollback();
                            }
                            return true;
                        }
                        continue;
                    case OperationType.Move:
                            MoveOperation moveOperation = ((MoveOperation)(operation));
                            bool itemMoved = ((moveOperation.NewSceneCollection == SceneCollection) 
                                        && (moveOperation.SceneTarget == SceneItem));
                            bool panelMoved = ((viewElementItem != null) 
                                        && ((moveOperation.NewScenePanel.OwnerObject == viewElementItem) 
                                        || viewElementItem.IsAncestorOf((ViewElement)(object)moveOperation.NewScenePanel.OwnerObject)));
                        if (!((itemMoved || panelMoved)))
                        {
                            continue;
                        }
                        if (context.InTransaction)
                        {
                            continue;
                        }
                        MergeOperations.SwapAfter(context, moveOperation, operations, i);
                        context.RemoveOperation(moveOperation);
                        i = (i - 1);
                        if (((moveOperation.IsPanelChanged || (moveOperation.OldIndex != moveOperation.NewIndex))))
                        {
                            moveOperation.RollbackBounds();
                            moveOperation.NewSceneCollection.Remove(moveOperation.SceneTarget);
                            context.AddEditorOperation(new RemoveOperation(context, moveOperation.OldSceneCollection, moveOperation.OldViewCollection, moveOperation.SceneTarget, moveOperation.ViewTarget, moveOperation.OldIndex, moveOperation.OldBeforeSceneControl));
                            if (itemMoved)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            moveOperation.Rollback();
                        }
                        continue;
                    case OperationType.Set:
                        if (context.InTransaction)
                        {
                            continue;
                        }
                            SetOperation setOperation = ((SetOperation)(operation));
                        if (((setOperation.SceneTarget != SceneItem) 
                                    && ((viewElementItem == null) 
                                    || !viewElementItem.IsAncestorOf(setOperation.SceneTarget))))
                        {
                            continue;
                        }
                        context.RemoveOperation(setOperation);
                        setOperation.Rollback();
                        i = (i - 1);
                        continue;
                    case OperationType.Resize:
                        if (context.InTransaction)
                        {
                            continue;
                        }
                            ResizeOperation resizeOperation = ((ResizeOperation)(operation));
                        if (((resizeOperation.SceneTarget != SceneItem) 
                                    && ((viewElementItem == null) 
                                    || !viewElementItem.IsAncestorOf((ViewElement)resizeOperation.SceneTarget))))
                        {
                            continue;
                        }
                        context.RemoveOperation(resizeOperation);
                        resizeOperation.Rollback();
                        i = (i - 1);
                        continue;
                }
            }
            return false;
        }
        
        public override string ToString()
        {
            return String.Format("Remove {0} from {1} (Index: {2})", SceneItem, SceneCollection.OwnerObject, Index);
        }
        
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
        
        public void UpdateDefinition()
        {
            
                ViewElement elementItem = (SceneItem as ViewElement);
            if ((elementItem == null))
            {
                ((Operation)Definition).Target = ObjectReference.Combine(Scope, ((ViewElement)(object)(SceneCollection.OwnerObject)).Id);
                Definition.Property = SceneCollection.OwnerProperty;
            }
        }
        
        protected override Remove CreateOperation(ISceneEditor editor)
        {
            return OperationFactory.Remove(Scope, SceneCollection, SceneItem);
        }
        
        protected override AppliedRemove CreateAppliedOperation(Remove operation)
        {
            return new AppliedRemove(operation, this.SceneTarget, new RollbackAction(this.RollbackAction), null, this.SceneCollection, this.SceneItem, this.Index);
        }
        
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(RemovedItemProperty, _removedItem);
            base.WriteValues(writer);
        }
        
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop.Name.Length == 11 && prop == RemovedItemProperty)
            {
                return RemovedItem;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop.Name.Length == 11 && prop == RemovedItemProperty)
            {
                RemovedItem = value;
                return;
            }
            base.SetValue(prop, value);
        }
        
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(RemovedItemProperty);
        }
        
        private static ViewElement GetBeforeSceneElement(IDataCollection sceneCollection, int index)
        {
            if ((index > (sceneCollection.Count - 1)))
            {
                return null;
            }
            return (sceneCollection[index] as ViewElement);
        }
        
        private static void MergeMovesToRemovedContainer(ViewElement container, IMergeContext context, IList<IEditorOperation> operations, int from)
        {
            if ((((container != null) 
                        && (from < operations.Count))))
            {
                IEditorOperation[] operationsArray = new IEditorOperation[operations.Count];
                operations.CopyTo(operationsArray, 0);
                for (int i = from; (i < operationsArray.Length); i = (i + 1))
                {
                        IEditorOperation operation = operationsArray[i];
                    if ((operation.Kind == OperationType.Move))
                    {
                            MoveOperation moveOperation = ((MoveOperation)(operation));
                        if (moveOperation.IsPanelChanged)
                        {
                            if ((((moveOperation.NewScenePanel.OwnerObject == container) 
                                        || container.IsAncestorOf((ViewElement)(object)moveOperation.NewScenePanel.OwnerObject))))
                            {
                                    int index = moveOperation.NewSceneCollection.IndexOf(moveOperation.SceneTarget);
                                if ((index != -1))
                                {
                                    moveOperation.NewScenePanel.RemoveAt(index);
                                    ViewElement beforeElement = GetBeforeSceneElement(moveOperation.NewSceneCollection, index);
                                    context.AddEditorOperation(new RemoveOperation(context, moveOperation.NewSceneCollection, moveOperation.NewViewCollection, moveOperation.SceneTarget, moveOperation.ViewTarget, index, beforeElement));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
