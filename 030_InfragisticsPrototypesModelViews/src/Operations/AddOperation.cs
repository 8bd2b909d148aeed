using System;
using Infragistics.Models.Data;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Collections;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
internal class AddOperation : CollectionOperation<Add, AppliedAdd>, IAddOperation, ISingleCollectionEditorOperation, ICollectionEditorOperation
{

public AddOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index) : this(mapper, sceneCollection, viewCollection, sceneItem, viewItem, index, GetBeforeSceneElement(sceneCollection, index))
{
}

public AddOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index, ViewElement beforeSceneElement) : base(mapper, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeSceneElement)
{
}

/// <summary>
/// Returns OperationType.Add.
/// </summary>
public override OperationType Kind
{
	get
	{
		return OperationType.Add;
	}
}

#region IAddOperation Members

/// <summary> 
/// Gets the DataObject to add to the collection.
/// </summary>
public object Item
{
	get
	{
		return SceneItem;
	}
}

/// <summary>
/// Gets the collection to add the item to.
/// </summary>
public IDataCollection Collection
{
	get
	{
		return SceneCollection;
	}
}

/// <summary>
/// Gets the net change in length of the collection that the operation will bring about when applied.
/// </summary>
public int Shift
{
	get
	{
		return 1;
	}
}

#endregion



public static AddOperation Execute(AppliedAdd add, IViewSceneMapper editContext)
{
	IDataCollection sceneCollection = add.Collection;
	IDataCollection viewCollection = (IDataCollection)editContext.ToViewObject((DataObject)sceneCollection, true);
	DataObject sceneItem = (DataObject)((AppliedOperation<Add>)add).NewItem;
	DataObject viewItem = editContext.ToViewObject(sceneItem, true);
	return new AddOperation(editContext, sceneCollection, viewCollection, sceneItem, viewItem, add.StartIndex);
}

public override void Rollback()
{
	DataContract.Assert(this.Index < this.SceneCollection.Count);
	DataContract.Assert(!(this.Item is ViewElement) || this.SceneCollection[this.Index] == this.Item);

	// Added for peformance and for correctness, but not strictly necessary.
	if (this.Index < this.SceneCollection.Count && this.SceneCollection[this.Index] == this.Item)
		this.SceneCollection.RemoveAt(this.Index);
	else
		this.SceneCollection.Remove(this.Item);
}

public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
{
	// Find a move or another add up 
	bool priorOperationInTheWay = false;
	ViewElement sceneElement = this.SceneItem as ViewElement;
	DataObject dataObject = this.SceneItem as DataObject;

	for (int i = 0; i < operations.Count; i++)
	{
		IEditorOperation op = operations[i];

		switch (op.Kind)
		{
			case OperationType.Remove:
				{
					var remove = (RemoveOperation)op;

					if (remove.SceneItem == this.SceneItem)
					{
						if (remove.SceneCollection == this.SceneCollection)
						{
							if (remove.Index == this.Index)
							{
								// Delete is probably negated by Add, but to be sure simply
								//   1) move remove operation above this add operation
								//   2) Remove both remove and add operations

								MergeOperations.SwapUp(context, remove, operations, i);

								context.RemoveOperation(remove);
							}
							else
							{
								// The x of the add and remove might be different so create a move to take care that it lands correctly.

								// move remove operation up and swap it with add
								MergeOperations.SwapUp(context, remove, operations, i);

								context.RemoveOperation(remove);
								// convert the remove to a move that moves from remove to add location

								context.AddEditorOperation(MoveOperation.CreateFrom(context, remove, this));
							}
							return true;
						}
						else
						{
							// Check if we are adding an image, sprite or shape that is on a different container
							var oldContainer = remove.SceneCollection.OwnerObject as IContainer;
							var newContainer = this.SceneCollection.OwnerObject as IContainer;

							var control = this.SceneItem as Control;

							if (control != null && oldContainer != null && newContainer != null && oldContainer != newContainer)
							{
								// move remove operation up and swap it with add
								MergeOperations.SwapUp(context, remove, operations, i);

								context.RemoveOperation(remove);

								// convert the remove to a move that moves from remove to add location
								context.AddEditorOperation(MoveOperation.CreateFrom(context, remove, this));

								return true;
							}

							continue;
						}
					}
					else if (sceneElement != null)
					{
						// Handle merging when we are adding again a control that was previously removed.
						var removedElement = remove.SceneItem as ViewElement;
						if (removedElement != null)
						{
							if (removedElement.Id == sceneElement.Id)
							{
								// The removal is moved down and reinserted at the front of the list.
								if (i > 0)
								{
									MergeOperations.SwapDown(context, remove, operations, i - 1, 0);

									context.RemoveOperation(remove);
									context.InsertOperation(remove, 0);
									i--;
								}


							}
						}
					}
					break;
				}
			case OperationType.Add:
				{
					var otherAdd = (AddOperation)op;
					// Different collection so don't care...
					if (otherAdd.SceneCollection != this.SceneCollection)
						continue;

					priorOperationInTheWay = true;
					break;
				}

			case OperationType.Move:
				{
					// This could be the case if we move an element from another container

					var move = (MoveOperation)op;

					// if the new collection for the move is the same for us it also means that
					// we have to account for the shift in elements
					if (move.NewSceneCollection == this.SceneCollection)
					{
						priorOperationInTheWay = true;
					}
					break;
				}

		}




	}

	// If we haven't added this item in this context, we can't do any merging.
	if (!context.WasAddedInCurrentContext(this.SceneTarget))
		return false;

	// Can't merge with things not added during this edit session.
	if (dataObject != null && !context.IsNewObject(dataObject) && !context.WasAddedInCurrentContext(dataObject))
		return false;



	// Don't merge within a transaction because the current context originates in another context.
	if (context.InTransaction)
		return false;

	int index = this.Index;

	// Compensate by reordering the add relative to things we shifted it passed or remove what we created.
	if (priorOperationInTheWay)
	{
		var add = new AddOperation((IViewSceneMapper)context, this.SceneCollection, this.ViewCollection, this.SceneItem, this.ViewItem, this.Index, this.BeforeSceneElement);


		MergeOperations.SwapDown(context, add, operations, operations.Count - 1, 0);

		index = add.Index;
	}

	this.ViewCollection.Insert(index, this.ViewItem);

	return true;
}

#region ToString
public override string ToString()
{
	return String.Concat("Add ", this.SceneItem, " to ", this.SceneCollection.OwnerObject,
		this.BeforeSceneElement != null ? String.Concat(" before ", this.BeforeSceneElement) : string.Empty,
		" (Index: ", this.Index, ")");
}
#endregion // ToString

#region ICollectionEditorOperation Members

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

public void UpdateDefinition(IMergeContext context)
{
	if (this.IsApplied)
	{
		this.Definition.Target = ObjectReference.Combine(this.Scope, ((ViewElement)this.SceneCollection.OwnerObject).Id);
		this.Definition.Property = this.SceneCollection.OwnerProperty;
		this.Definition.Before = this.BeforeSceneElement != null ? ObjectReference.Combine(this.Scope, this.BeforeSceneElement.Id) : String.Empty;
	}
}
#endregion

protected override Add CreateOperation(ISceneEditor editor)
{
	return OperationFactory.Add(editor.Root, this.SceneCollection, this.ViewItem, this.BeforeSceneElement);
}

protected override AppliedAdd CreateAppliedOperation(Add operation)
{
	return new AppliedAdd(operation, this.SceneTarget, this.RollbackAction, null, this.SceneCollection, this.SceneItem, this.Index);
}

private static ViewElement GetBeforeSceneElement(IDataCollection sceneCollection, int index)
{
	if (index >= sceneCollection.Count - 1)
		return null;

	return sceneCollection[index + 1] as ViewElement;
}

#region Data Type

public AddOperation()
{
}

public override DataType GetDataType()
{
	return DataTypeInstance;
}

public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions.Operations",
	"AddOperation", DataTypeKind.Class, typeof(AddOperation),
	typeof(CollectionOperation<Add, AppliedAdd>),
	null,
	t => new AddOperation(),
	null);

#endregion // Data Type

} // AddOperation
} // namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
