/*
 * Records a control's size change as an undoable editor operation that can be merged with other
 * operations. Execute builds it from an AppliedResize by pairing the scene control with its view
 * counterpart. Merge folds a later resize into an earlier one on the same control. CreateOperation
 * and CreateAppliedOperation turn the pending new bounds back into a Resize and its applied
 * record. Sizes are compared and applied on their own, so the position stays whatever the target
 * currently has.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    internal class ResizeOperation : ChangePropertyOperation<Control, Resize, AppliedResize>
    {
        /// <summary>
        /// The new bounds are used as both the scene and the view new value, because Bounds is
        /// passed on without being mapped to a view object.
        /// </summary>
        public ResizeOperation(Control sceneTarget, Control viewTarget, Bounds newBounds, Bounds oldBounds)
            : base(sceneTarget, viewTarget, Panel.BoundsExtensionProperty, newBounds, oldBounds, newBounds)
        {
        }

        public override OperationType Kind
        {
            get { return OperationType.Resize; }
        }

        public static ResizeOperation Execute(AppliedResize resize, IViewSceneMapper editContext)
        {
            var sceneTarget = (Control)resize.Target;
            var viewTarget = editContext.ToViewObject(sceneTarget, true);
            var oldBounds = resize.OldBounds;
            var newBounds = resize.NewBounds;

            return new ResizeOperation(sceneTarget, viewTarget, newBounds, oldBounds);
        }

        public override void Rollback()
        {
            var oldBounds = (Bounds)SceneOldValue;

            // Only the size is swapped into the current bounds, so a move made after this resize
            // survives the rollback.
            BoundsHelper.SetBounds(SceneTarget, BoundsHelper.GetBounds(SceneTarget).ResizeTo(oldBounds.Size));
        }

        public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            var newValue = SceneNewValue as DataObject;

            // A control created in the current context needs no earlier record amended, so the new
            // size is written straight onto the view control and the operation counts as merged.
            if (context.WasAddedInCurrentContext(SceneTarget))
            {
				if (newValue == null || context.IsNewObject(newValue) || context.WasAddedInCurrentContext(newValue))
				{
					var bounds = (Bounds)SceneNewValue;

					BoundsHelper.SetBounds(ViewTarget, BoundsHelper.GetBounds(ViewTarget).ResizeTo(bounds.Size));
					return true;
				}
			}

            // Only the first earlier Resize on the same scene control is handled. A Resize on
            // another control only breaks out of the switch, and the scan continues.
            for (int i = 0; i < operations.Count; i++)
            {
                var operation = operations[i];

                switch (operation.Kind)
                {
                    case OperationType.Resize:

                        var resizeOperation = (ResizeOperation)operation;

                        if (ReferenceEquals(resizeOperation.SceneTarget, SceneTarget))
                        {
                            var bounds = (Bounds)SceneNewValue;
                            var oldBounds = (Bounds)resizeOperation.SceneOldValue;
                            var newBounds = (Bounds)resizeOperation.SceneNewValue;

                            // Example: an earlier resize went from 100x50 to 200x80. A later
                            // resize to 100x50 matches the old size, so the earlier record is
                            // dropped. A later resize to 300x90 rewrites its target instead, and a
                            // repeat of 200x80 leaves it untouched.
                            if (bounds.Size == oldBounds.Size)
                                context.RemoveOperation(resizeOperation);
                            else if (bounds.Size != newBounds.Size)
                                resizeOperation.UpdateNewValue(context, bounds, bounds);

                            return true;
                        }

                        break;
                }
            }

            // False signals that no earlier resize of this control absorbed this one.
            return false;
        }

        public override void Update(IEditorOperation operation)
        {
            // The cast throws if the operation passed in is not a ResizeOperation.
            var resizeOperation = (ResizeOperation)operation;

            ViewNewValue = resizeOperation.ViewNewValue;
            SceneNewValue = resizeOperation.SceneNewValue;
            SceneOldValue = resizeOperation.SceneOldValue;
        }

        protected override Resize CreateOperation(ISceneEditor editor)
        {
            var newBounds = (Bounds)SceneNewValue;
            // Only width and height go to the factory, so the produced Resize carries no position.
            return OperationFactory.Resize(editor.Root, SceneTarget, newBounds.Width, newBounds.Height);
        }

        protected override AppliedResize CreateAppliedOperation(Resize operation)
        {
            var newBounds = (Bounds)SceneNewValue;
            var oldBounds = (Bounds)SceneOldValue;

            return new AppliedResize(
                operation,
                SceneTarget,
                RollbackAction,
                null,
                oldBounds,
                newBounds);
        }

        protected override void UpdateNewValue(IMergeContext context, object sceneNewValue, object viewNewValue)
        {
            base.UpdateNewValue(context, sceneNewValue, viewNewValue);

            // Once applied, the stored Resize definition is kept in step with the merged size.
            if (IsApplied)
            {
                Definition.To = ((Bounds)viewNewValue).Size;
            }
        }
    }
}
