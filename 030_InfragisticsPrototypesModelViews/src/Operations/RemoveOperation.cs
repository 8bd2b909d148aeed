using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Operations;


#region Infragistics Source Cleanup (Region)

using System.Windows;




#endregion // Infragistics Source Cleanup (Region)


namespace Infragistics.Prototypes.Model.Views.Interactions.Operations {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal partial class RemoveOperation : CollectionOperation<Remove, AppliedRemove>, IRemoveOperation, ISingleCollectionEditorOperation, ICollectionEditorOperation {
		private object _removedItem;

		#region Constructor
        
	    public RemoveOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index, ViewElement beforeElement)
            : base(mapper, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeElement) {
            this.RemovedItem = sceneItem;
        }
        #endregion //Constructor

        #region Properties

        public override OperationType Kind {
            get { return OperationType.Remove; }
        }

        public IDataCollection Collection {
            get { return SceneCollection; }
        }

        public object Item {
            get { return SceneItem; }
        }

        public int Shift {
            get { return 1; }
        }

		#endregion //Properties

		#region CreateOperation

		protected override Remove CreateOperation(ISceneEditor editor) {
			return OperationFactory.Remove(this.Scope, this.SceneCollection, this.SceneItem);
		}

		protected override AppliedRemove CreateAppliedOperation(Remove operation) {
			return new AppliedRemove(operation, this.SceneTarget, this.RollbackAction, null, this.SceneCollection, this.SceneItem, this.Index);
		}

		#endregion //CreateOperation

		#region Execute

		public static RemoveOperation Execute(AppliedRemove remove, IViewSceneMapper editContext) {
			IDataCollection sceneCollection = remove.Collection;

			IDataCollection viewCollection = (IDataCollection)(object)editContext.ToViewObject<DataObject>((DataObject)(object)sceneCollection, true);

			object sceneItem = remove.OldItem;
			ViewElement sceneElement = (sceneItem as ViewElement);
			ViewElement viewElement = (sceneElement != null) ? editContext.ToViewObject(sceneElement, true) : null;

			ViewElement beforeScene = GetBeforeSceneElement(sceneCollection, remove.OldIndex);

			return new RemoveOperation(editContext, sceneCollection, viewCollection, remove.OldItem, viewElement, remove.OldIndex, beforeScene);
		}

		#endregion //Execute

		#region Rollback

		public override void Rollback() {
			DataContract.Assert(this.Index <= this.SceneCollection.Count);
			this.SceneCollection.Insert(this.Index, this.SceneItem);
		}
		#endregion //Rollback

		#region Merge

		public override bool Merge(IMergeContext context, IList<IEditorOperation> operations) {
			IContainer container = this.SceneItem as IContainer;
			ViewElement elementToRemove = (container != null) ? container.Control : this.SceneItem as ViewElement;
			DataObject dataObject = this.SceneItem as DataObject;

			if (context.WasAddedInCurrentContext(this.SceneTarget) &&
				(dataObject == null || context.WasAddedInCurrentContext(dataObject))) {
				
				// RemoveOperation been added to the context after deleting an item which had previously been added in that 
				// context's transaction. We want to just remove the AddOperation and the ResizeOperation we added for the
				// target

				if (context.InTransaction == false) {

					MergeOperations.SwapDown(context, this, operations, operations.Count - 1, 0);
					
					IViewValue viewValue = this.ViewItem as IViewValue;

					if (viewValue != null) {

						// The source may have been an existing container and the new one may have been replaced
						// so we need to remove the existing one.
						for (int i = 0; i < this.ViewCollection.Count; i++ )
						{
							object item = this.ViewCollection[i];

							IViewValue otherValue = item as IViewValue;

							if (item == this.ViewItem || (otherValue != null && otherValue.Equals(viewValue))) {
								this.ViewCollection.RemoveAt(i);
								break;
							}
						}
					} else {
						this.ViewCollection.Remove(this.ViewItem);
					}

					MergeMovesToRemovedContainer(this.SceneItem as ViewElement, context, operations, 0);

					return true;
				}
			}

			for (int i = 0; i < operations.Count; i++) {
				IEditorOperation previousOperation = operations[i];

				switch (previousOperation.Kind) {
					case OperationType.Add:
						AddOperation add = (AddOperation)previousOperation;
						if (add.SceneCollection == this.SceneCollection &&
							RemoveOperation.SameItem(add.SceneItem, this.SceneItem)) {
							// we're trying to remove an object that has been added
							MergeMovesToRemovedContainer(this.SceneItem as ViewElement, context, operations, i + 1);
							MergeOperations.SwapUp(context, add, operations, i);
							context.RemoveOperation(add);
							return true;
						}

						// if we're removing a container which has been added, then we want to swap it
						// so we can remove is at which time the add and any resizes can be removed as well
						if (elementToRemove != null) {
							ViewElement view = add.SceneTarget as ViewElement;

							// This was throwing a null reference exception since if the recipient of the add operation was not a ViewElement,
							// the comparison of element != view would succeed and then we would attempt to call functions on view.
							if (view != null && (elementToRemove == view || elementToRemove.IsAncestorOf(view))) { 
								// we've found an add which is targeting the object that we're removing.
								// we'll need to remove the object itself too so just swap this remove
								// operation up.
								MergeMovesToRemovedContainer(this.SceneItem as ViewElement, context, operations, i + 1);

								// this will skip over any subsequent operations (using 'i') that
								// had been targeted at the swapped object. essentially by moving
								// this above the other operation, then we don't want to check the
								// subsequent operations since this remove will "remove" the need
								// for those operations so we just want to remove that one too.
								MergeOperations.SwapUp(context, add, operations, i);
								context.RemoveOperation(add);

								// we don't need to perform a full rollback since the eventual
								// methods will actually just remove the DataObject form 
								// the continer but the DataObject itself is never put into the
								// ContainerDefinition so just call this directly.
								add.Rollback();

								// then we need to re-check since we just swapped something
								i--;
							}
						}
						break;
					case OperationType.Remove:
						if (elementToRemove == null || context.InTransaction)
							continue;

						RemoveOperation previousRemove = (RemoveOperation)previousOperation;
						ViewElement viewReference = previousRemove.SceneItem as ViewElement;
						if (viewReference == null)
							break;
						ViewElement targetContainer = previousRemove.SceneTarget as ViewElement;

						if (targetContainer == elementToRemove || elementToRemove.IsAncestorOf(targetContainer)) {
							// this means we removed the container that we're going to remove now too
							// so just swap it up and rollback the previous. We've avoid checking if(element.IsAncestorOf(reference)) 
							// because it could be addded to a panel that we can't asccess like the content of a tile
							// case and we want to deal with errors where we are adding to a non existant panel
							MergeOperations.SwapUp(context, previousRemove, operations, i);
							context.RemoveOperation(previousRemove);
							previousRemove.Rollback();

							// then we need to re-check since we just swapped something
							i--;
						}

						ViewElement viewReferenceTargetSceneContainer = this.SceneTarget as ViewElement;

						if (viewReferenceTargetSceneContainer != null && (viewReference == viewReferenceTargetSceneContainer || viewReference.IsAncestorOf(viewReferenceTargetSceneContainer))) {
							if (viewReferenceTargetSceneContainer.IsAncestorOf(elementToRemove) == false) {
								this.Rollback();
							}

							return true;
						}

						break;
					case OperationType.Move:
						MoveOperation move = (MoveOperation)previousOperation;
						bool movedContainerWasTarget = move.NewSceneCollection == this.SceneCollection && move.SceneTarget == this.SceneItem;
						bool movedInRange = elementToRemove != null && (move.NewScenePanel.OwnerObject == elementToRemove ||
							elementToRemove.IsAncestorOf((ViewElement)move.NewScenePanel.OwnerObject));

						if ((movedContainerWasTarget || movedInRange) && context.InTransaction == false) {
							// we need to move the remove operation on the other side of the move
							// so we can then remove it and the move.
							MergeOperations.SwapUp(context, move, operations, i);
							context.RemoveOperation(move);

							// then we need to re-check since we just swapped something
							i--;

							// if we moved then we need to actually rollback the movement so we have the object back in the place
							// and then just remove it again
							if (move.IsPanelChanged || move.OldIndex != move.NewIndex) {
								move.RollbackBounds();
								move.NewSceneCollection.Remove(move.SceneTarget);

								context.AddEditorOperation(new RemoveOperation((IViewSceneMapper)context,
									move.OldSceneCollection, move.OldViewCollection,
									move.SceneTarget, move.ViewTarget,
									move.OldIndex, move.OldBeforeSceneControl));

								if (movedContainerWasTarget)
									return true;
							}else {
								move.Rollback();
							}
						}
						break;
					case OperationType.Set:
						if (context.InTransaction)
							continue;

						SetOperation set = (SetOperation)previousOperation;

						if (set.SceneTarget == this.SceneItem || (elementToRemove != null && elementToRemove.IsAncestorOf(set.SceneTarget))) {
							context.RemoveOperation(set);
							set.Rollback();
							i--;
						}

						break;
					case OperationType.Resize:
						if (context.InTransaction == false) {
							ResizeOperation resize = (ResizeOperation)previousOperation;

							if ((object)resize.SceneTarget == this.SceneItem ||
								(elementToRemove != null && elementToRemove.IsAncestorOf((ViewElement)resize.SceneTarget))) {
								context.RemoveOperation(resize);
								resize.Rollback();
								i--;
							}
						}
						break;
				}
			}

			return false;
		}

		#endregion // Merge

		#region ToString

		public override string ToString() {
			return "Remove " + this.SceneItem + " from " + this.SceneCollection.OwnerObject + " (Index: " + this.Index + ")";
		}

		#endregion // ToString

		#region ICollectionEditorOperation Members

		void ICollectionEditorOperation.Swap(IAddOperation next) {
			MergeOperations.Swap(this, next);
		}

		void ICollectionEditorOperation.Swap(IRemoveOperation next) {
			MergeOperations.Swap(this, next);
		}

		void ICollectionEditorOperation.Swap(IMoveOperation next) {
			MergeOperations.Swap(this, next);
		}

		void ICollectionEditorOperation.SwapBack(ICollectionEditorOperation previous) {
			previous.Swap(this);
		}

		#endregion//ICollectionEditorOperation Members

		#region UpdateDefinition

		public void UpdateDefinition(IMergeContext context) {
			// if the parent of the item being added is not an IContainer
			// then it means we need to track the parent with the Definition
			// otherwise we can just add the item to the container
			ViewElement element = this.SceneItem as ViewElement;

			if (element == null) {
				this.Definition.Target = ObjectReference.Combine(this.Scope, ((ViewElement)this.SceneCollection.OwnerObject).Id);
				this.Definition.Property = this.SceneCollection.OwnerProperty;
			}
		} 

		#endregion // UpdateDefinition

		#region GetBeforeSceneElement

		private static ViewElement GetBeforeSceneElement(IDataCollection sceneCollection, int index) {
			if (index > sceneCollection.Count - 1)
				return null;

			return ((IList)sceneCollection)[index] as ViewElement;
		}

		#endregion // GetBeforeSceneElement

		#region MergeMovesToRemovedContainer

		private static void MergeMovesToRemovedContainer(ViewElement container, IMergeContext context, IList<IEditorOperation> operations, int from) {
			if (container == null || from >= operations.Count)
				return;

			// work on a snapshot since new operations may be added to the context
			IEditorOperation[] snapshot = new IEditorOperation[operations.Count];
			operations.CopyTo(snapshot, 0);

			for (int i = from; i < snapshot.Length; i++) {
				IEditorOperation operation = snapshot[i];

				if (operation.Kind != OperationType.Move)
					continue;

				MoveOperation move = (MoveOperation)operation;

				if (move.IsPanelChanged == false)
					continue;

				if (move.NewScenePanel.OwnerObject == container || container.IsAncestorOf((ViewElement)move.NewScenePanel.OwnerObject)) {
					int index = ((IList)move.NewSceneCollection).IndexOf(move.SceneTarget);

					if (index != -1) {
						((IList)move.NewScenePanel).RemoveAt(index);
						ViewElement beforeScene = GetBeforeSceneElement(move.NewSceneCollection, index);
						context.AddEditorOperation(new RemoveOperation((IViewSceneMapper)context, move.NewSceneCollection, move.NewViewCollection, move.SceneTarget, move.ViewTarget, index, beforeScene));
					}
				}
			}
		}

		#endregion // MergeMovesToRemovedContainer

	}
}
