using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	/// <summary>
	/// An editor operation for adding an item to a collection.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal class AddOperation : CollectionOperation<Add, AppliedAdd>, IAddOperation
	{
		#region Constructors

		/// <summary>
		/// Creates a new <see cref="AddOperation"/>.
		/// </summary>
		public AddOperation()
		{
		}

		/// <summary>
		/// Creates a new <see cref="AddOperation"/>.
		/// </summary>
		/// <param name="mapper"></param>
		/// <param name="sceneCollection"></param>
		/// <param name="viewCollection"></param>
		/// <param name="sceneItem"></param>
		/// <param name="viewItem"></param>
		/// <param name="index"></param>
		public AddOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index)
			: this(mapper, sceneCollection, viewCollection, sceneItem, viewItem, index, GetBeforeSceneElement(sceneCollection, index))
		{
		}

		/// <summary>
		/// Creates a new <see cref="AddOperation"/>.
		/// </summary>
		/// <param name="mapper"></param>
		/// <param name="sceneCollection"></param>
		/// <param name="viewCollection"></param>
		/// <param name="sceneItem"></param>
		/// <param name="viewItem"></param>
		/// <param name="index"></param>
		/// <param name="beforeSceneElement"></param>
		public AddOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index, ViewElement beforeSceneElement)
			: base(mapper, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeSceneElement)
		{
		}
		#endregion //Constructors

		/// <summary>
		/// The operation kind.
		/// </summary>
		public override OperationType Kind { get { return OperationType.Add; } }

		public object Item { get { return this.SceneItem; } }
		public IDataCollection Collection { get { return this.SceneCollection; } }
		public int Shift { get { return 1; } }

		/// <summary>
		/// Creates a new <see cref="AddOperation"/> instance from an <see cref="AppliedAdd"/> instance.
		/// </summary>
		/// <param name="add"></param>
		/// <param name="editContext"></param>
		/// <returns></returns>
		public static AddOperation Execute(AppliedAdd add, IViewSceneMapper editContext)
		{
			var sceneCollection = (IDataCollection)add.Collection;
			var viewCollection = (IDataCollection)editContext.ToViewObject<DataObject>((DataObject)sceneCollection, true);
			var sceneItem = (DataObject)add.Value;
			var viewItem = editContext.ToViewObject<DataObject>(sceneItem, true);

			return new AddOperation(editContext, sceneCollection, viewCollection, sceneItem, viewItem, add.StartIndex);
		}

		/// <summary>
		/// Undoes the operation.
		/// </summary>
		public override void Rollback()
		{
			// the item is removed by its index when it is still found there; otherwise it is searched for
			// in the collection
			DataContract.Assert(this.Index < this.SceneCollection.Count);
			DataContract.Assert(!(this.Item is ViewElement) || this.SceneCollection[this.Index] == this.Item);

			if (this.Index < this.SceneCollection.Count && this.SceneCollection[this.Index] == this.Item)
				this.SceneCollection.RemoveAt(this.Index);
			else
				this.SceneCollection.Remove(this.Item);
		}

		public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
		{
			bool potentialMove = false;

			var model = this.SceneItem as DataObject;

			for (int i = 0; i < operations.Count; i++)
			{
				var operation = operations[i];

				switch (operation.Kind)
				{
					case OperationType.Remove:
						var rem = (RemoveOperation)operation;

						// #1 sees if an item is being added and removed from a collection and makes sure
						// that we skip the operation that adds if we remove that item later
						// #2 makes sure the remove and subsequent MoveOperation that gets generated from this
						// merge occur before this AddOperation - to do so we will move the MoveOperation
						// after the this AddOperation and the move itself will then be prior to this AddOperation
						if (rem.SceneItem == this.SceneItem)
						{
							// item was removed from the same collection
							if (rem.SceneCollection == this.SceneCollection)
							{
								// item was removed from the same index, so just don't process the AddOperation
								if (rem.Index == this.Index)
								{
									MergeOperations.SwapAfter(context, (ICollectionEditorOperation)rem, operations, i);
									context.RemoveOperation(rem);
								}
								else
								{
									// item was removed from a different index, so turn it into a MoveOperation
									MergeOperations.SwapAfter(context, (ICollectionEditorOperation)rem, operations, i);
									context.RemoveOperation(rem);
									context.AddEditorOperation(MoveOperation.CreateFrom(context, rem, this));
								}

								return true;
							}

							// item was removed from a different collection - a control moved between two
							// different containers also becomes a MoveOperation
							var remParent = rem.SceneCollection.OwnerObject as IContainer;
							var addParent = this.SceneCollection.OwnerObject as IContainer;
							var control = this.SceneItem as Control;

							if (null != control && null != remParent && null != addParent && remParent != addParent)
							{
								// item was removed from a different collection, so turn it into a MoveOperation
								MergeOperations.SwapAfter(context, (ICollectionEditorOperation)rem, operations, i);
								context.RemoveOperation(rem);
								context.AddEditorOperation(MoveOperation.CreateFrom(context, rem, this));
								return true;
							}

						}

						break;
					case OperationType.Add:
						// another item is added to the same collection
						if (((AddOperation)operation).SceneCollection == this.SceneCollection)
						{
							potentialMove = true;
						}
						break;
					case OperationType.Move:
						// another item is moved into the same collection
						if (((MoveOperation)operation).NewSceneCollection == this.SceneCollection)
						{
							potentialMove = true;
						}
						break;
				}
			}

			// This only applies when our target has been added in this context *and*
			// our item is not a model, is a new item or was added in this context
			if (context.WasAddedInCurrentContext(this.SceneTarget) &&
				(null == model || context.IsNewObject(model) || context.WasAddedInCurrentContext(model)))
			{
				if (!context.InTransaction)
				{
					int index = this.Index;

					// when other operations target the same collection, a copy of this operation is moved to the
					// start of the list so the index is calculated before those operations
					if (potentialMove)
					{
						var newAdd = new AddOperation((IViewSceneMapper)context, this.SceneCollection, this.ViewCollection, this.SceneItem, this.ViewItem, this.Index, this.BeforeSceneElement);
						MergeOperations.SwapBefore(context, (ICollectionEditorOperation)newAdd, operations, operations.Count - 1, 0);
						index = newAdd.Index;
					}

					this.ViewCollection.Insert(index, this.ViewItem);
					return true;
				}
			}

			return false;
		}

		public override string ToString()
		{
			return "Add " + this.SceneItem + " to " + this.SceneCollection.OwnerObject + (this.BeforeSceneElement != null ? " before " + this.BeforeSceneElement : string.Empty) + " (Index: " + this.Index + ")";
		}

		#region ICollectionEditorOperation Members

		void ICollectionEditorOperation.Swap(IAddOperation next)
		{
			MergeOperations.Swap((IAddOperation)this, next);
		}

		void ICollectionEditorOperation.Swap(IRemoveOperation next)
		{
			MergeOperations.Swap((IAddOperation)this, next);
		}

		void ICollectionEditorOperation.Swap(IMoveOperation next)
		{
			MergeOperations.Swap((IAddOperation)this, next);
		}

		void ICollectionEditorOperation.SwapBack(ICollectionEditorOperation previous)
		{
			previous.Swap((IAddOperation)this);
		}

		#endregion //ICollectionEditorOperation Members

		#region UpdateDefinition

		/// <summary>
		/// Updates the associated definition
		/// </summary>
		public void UpdateDefinition()
		{
			if (this.IsApplied)
			{
				((Operation)this.Definition).Target = ObjectReference.Combine(this.Scope, ((ViewElement)this.SceneCollection.OwnerObject).Id);
				this.Definition.Property = this.SceneCollection.OwnerProperty;
				this.Definition.Before = this.BeforeSceneElement != null ? ObjectReference.Combine(this.Scope, this.BeforeSceneElement.Id) : string.Empty;
			}
		}
		#endregion //UpdateDefinition

		#region Base Class Overrides

		#region CreateOperation
		/// <summary>
		/// Returns an <see cref="Add"/> instance with data corresponding to the instance.
		/// </summary>
		/// <returns></returns>
		protected override Add CreateOperation(ISceneEditor editor)
		{
			return OperationFactory.Add(editor.Content, this.SceneCollection, this.ViewItem, this.BeforeSceneElement);
		}
		#endregion //CreateOperation

		#region CreateAppliedOperation
		/// <summary>
		/// Creates a new <see cref="AppliedAdd"/>.
		/// </summary>
		/// <returns></returns>
		protected override AppliedAdd CreateAppliedOperation(Add operation)
		{
			return new AppliedAdd(operation, this.SceneTarget, this.RollbackAction, null, this.SceneCollection, this.SceneItem, this.Index);
		}
		#endregion //CreateAppliedOperation

		#endregion //Base Class Overrides

		private static ViewElement GetBeforeSceneElement(IDataCollection sceneCollection, int index)
		{
			if (index >= sceneCollection.Count - 1)
				return null;

			return sceneCollection[index + 1] as ViewElement; // We can insert it before a non-ViewElement
		}

		#region TypeDefinition
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Interactions.Operations", "AddOperation", DataTypeKind.Class, typeof(AddOperation), typeof(CollectionOperation<Add, AppliedAdd>), null, t => new AddOperation(), null, null);

		// Properties meta-data is accessed through DataType objects, so just override GetDataType
		// and return a statically initialized data type.
		//
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion //TypeDefinition

	}
}
