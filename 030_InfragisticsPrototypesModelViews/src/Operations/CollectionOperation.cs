/*
 * Base for editor operations tied to an item held in a pair of collections, one on the scene side
 * and one on the view side. The base target is the scene collection's owner. Scope comes from that
 * owner's object reference, built relative to the mapper's namescope root.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	internal abstract partial class CollectionOperation<TOperation, TAppliedOperation> : EditorOperation<DataObject, TOperation, TAppliedOperation>
		where TOperation : ChangeOperation
		where TAppliedOperation : class, IAppliedOperation<TOperation>
	{
		private object _sceneItem;
		private object _viewItem;

		protected CollectionOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem, object viewItem, int index, ViewElement beforeSceneElement)
			: base(sceneCollection.OwnerObject)
		{
			_sceneItem = sceneItem;
			_viewItem = viewItem;
			// The scene collection's owner must be a ViewElement, or this cast throws.
			Scope = ObjectReference.GetScope(ObjectReference.Build(mapper.NamescopeRoot, (ViewElement)sceneCollection.OwnerObject));
			ViewCollection = viewCollection;
			SceneCollection = sceneCollection;
			Index = index;
			BeforeSceneElement = beforeSceneElement;
		}

		public object SceneItem
		{
			get { return _sceneItem; }
		}

		public object ViewItem
		{
			get { return _viewItem; }
		}

		public string Scope { get; protected set; }

		public override void Update(IEditorOperation operation)
		{
			// operation must be the same closed generic type, or the cast throws. Scope is not
			// copied.
			var typedOperation = (CollectionOperation<TOperation, TAppliedOperation>)operation;
			ViewCollection = typedOperation.ViewCollection;
			SceneCollection = typedOperation.SceneCollection;
			Index = typedOperation.Index;
			BeforeSceneElement = typedOperation.BeforeSceneElement;
			_sceneItem = typedOperation.SceneItem;
			_viewItem = typedOperation.ViewItem;
		}
	}
}
