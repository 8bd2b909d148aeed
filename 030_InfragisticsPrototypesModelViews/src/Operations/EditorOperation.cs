/*
 * Base for editor operations that bind a non-null scene target to at most one applied operation.
 * Apply either takes a ready definition or builds one from the editor. In that case it stamps the
 * definition with the current key frame's start and then registers this instance in the editor's
 * cache. Calling Apply a second time throws, and AppliedOperation throws until Apply has run.
 * Subclasses supply how definitions and applied operations are created.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	internal abstract partial class EditorOperation<TTarget, TOperation, TAppliedOperation> : DataObject, IEditorOperation
		where TTarget : DataObject
		where TOperation : ChangeOperation
		where TAppliedOperation : class, IAppliedOperation<TOperation>
	{
		private readonly TTarget _sceneTarget;
		private TAppliedOperation _appliedOperation;

		protected EditorOperation(TTarget sceneTarget)
		{
			DataContract.NotNull(sceneTarget, "sceneTarget");			

			_sceneTarget = sceneTarget;
		}

		public TTarget SceneTarget
		{
			get { return _sceneTarget; }
		}

		public TOperation Definition
		{
			get { return _appliedOperation.Definition; }
		}

		Operation IEditorOperation.Definition
		{
			// Goes through AppliedOperation, so it throws InvalidOperationException before Apply
			// has run.
			get { TAppliedOperation o = AppliedOperation; return o.Definition; }
		}

		IAppliedOperation IEditorOperation.AppliedOperation { get { return AppliedOperation; } }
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

		public bool IsApplied
		{
			get { return _appliedOperation != null; }
		}

		public virtual TAppliedOperation Apply(TOperation operation)
		{
			if (_appliedOperation != null)
			{
				throw new InvalidOperationException();
			}

			_appliedOperation = CreateAppliedOperation(operation);

			return _appliedOperation;
		}

		public virtual TAppliedOperation Apply(ISceneEditor editor) 
		{
			TOperation definition = CreateOperation(editor);
			// The definition always starts at the current key frame's start. This instance is
			// cached only after Apply returns, so nothing is cached if Apply throws.
			definition.StartTimeMilliseconds = editor.CurrentKeyFrame.KeyFrame.Start;

			TAppliedOperation appliedOperation = Apply(definition);

			editor.AddCachedOperation(this);

			return appliedOperation;
		}

        /// <summary>
        /// The cast throws InvalidCastException if the definition is not a TOperation.
        /// </summary>
        IAppliedOperation IEditorOperation.Apply(Operation operation) { return Apply((TOperation)operation); }

		IAppliedOperation IEditorOperation.Apply(ISceneEditor editor) { return Apply(editor); }
     
		protected void RollbackAction(RollbackContext context)
		{
			// Rollback runs first, so the context is told the action ended only after the rollback
			// has finished.
			Rollback();

			context.NotifyEnded(notify: true);
		}

		protected bool SameItem(object item1, object item2)
		{
			// Items match by reference first. Otherwise only two IViewValue items are compared
			// with Equals, so any other distinct objects count as different even if equal.
			if (item1 == item2)
				return true;

			var vv1 = item1 as IViewValue;
			if (vv1 != null)
			{
				var vv2 = item2 as IViewValue;
				if (vv2 != null)
					return vv1.Equals(vv2);
			}

			return false;
		}

		protected abstract TOperation CreateOperation(ISceneEditor editor);

		protected abstract TAppliedOperation CreateAppliedOperation(TOperation operation);
	}
}
