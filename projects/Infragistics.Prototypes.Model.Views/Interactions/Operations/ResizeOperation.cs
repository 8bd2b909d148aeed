namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    using System.Collections.Generic;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Operations;
    using Infragistics.Models.Data;
    /// <summary>
    /// Resize step on a control. Old and new bounds are recorded, but only their size is applied,
    /// merged, rolled back and stored.
    /// </summary>
    internal class ResizeOperation : ChangePropertyOperation<Control, Resize, AppliedResize>
    {
        #region Constructor
        
        /// <summary>
        /// The new bounds serve as both the scene and the view new value, so the value itself is
        /// never mapped between scene and view.
        /// </summary>
        public ResizeOperation(Control sceneTarget, Control viewTarget, Bounds newBounds, Bounds oldBounds)
            : base(sceneTarget, viewTarget, Panel.BoundsExtensionProperty, newBounds, oldBounds, newBounds)
        {
        }
        
        #endregion

        public override OperationType Kind
        {
            get { return OperationType.Resize; }
        }

        public static ResizeOperation Execute(AppliedResize resize, IViewSceneMapper editContext)
        {
            Control sceneTarget = resize.Target as Control;
            Control viewTarget = editContext.ToViewObject<Control>(sceneTarget, true);
            Bounds sceneBaseBounds = resize.OldBounds;
            Bounds sceneNewBounds = resize.NewBounds;
            
            return new ResizeOperation(sceneTarget, viewTarget, sceneNewBounds, sceneBaseBounds);
        }

        public override void Rollback()
        {
            Bounds bounds = (Bounds)this.SceneOldValue;
            // Only the old size is restored onto the scene target. The target's current position
            // is kept.
            BoundsHelper.SetBounds(SceneTarget, BoundsHelper.GetBounds(SceneTarget).ResizeTo(bounds.Size));
        }

        public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            if (context.WasAddedInCurrentContext(SceneTarget))
            {
                // If the new value is not a DataObject, or is itself new in this context, the step
                // is not kept. The size goes straight onto the view target instead.
                var sceneProp = this.SceneNewValue as DataObject;
                if (sceneProp == null || context.IsNewObject(sceneProp) || context.WasAddedInCurrentContext(sceneProp))
                {
                    // if the target is new (has not been commited yet) just change its value and return as if there is no previous operations
                    Bounds bounds = (Bounds)this.SceneNewValue;
                    BoundsHelper.SetBounds(this.ViewTarget, BoundsHelper.GetBounds(this.ViewTarget).ResizeTo(bounds.Size));
                    return true;
                }
            }

            for (int j = 0; j < operations.Count; j++)
            {
                // Find existing resize operation on the same target
                IEditorOperation oldEditorOperation = operations[j];
                // Only resize steps are compared. The cast below relies on Kind Resize always
                // meaning ResizeOperation.
                if (oldEditorOperation.Kind == OperationType.Resize)
                {
                    var oldOperation = (ResizeOperation)oldEditorOperation;
                    if (oldOperation.SceneTarget == this.SceneTarget)
                    {
                        // Example: an earlier step went from 100x50 to 120x50. A new step to
                        // 100x50 removes it. A new step to 140x50 updates it to 140x50. A new step
                        // to 120x50 leaves it as it is.
                        var sceneBounds = (Bounds)this.SceneNewValue;
                        var oldBounds = (Bounds)oldOperation.SceneOldValue;
                        var newBounds = (Bounds)oldOperation.SceneNewValue;
                        // We need to compare only size because in the viewport we can change relative width or height that causes another target element sizes changes (fixed and relative).
                        // In such cases we should create another resize operation to keep the dirty flag properly and animate the properties with the same target.
                        if (sceneBounds.Size == oldBounds.Size)//the size is the same, so the old operation would not do anything
                        {
                            //we can discard the old operation since it would not do anything
                            context.RemoveOperation(oldOperation);
                        }
                        else if (sceneBounds.Size != newBounds.Size)
                        {
                            //get the new size for the existing operation since it should be the same as the updtated operation
                            oldOperation.UpdateNewValue(context, sceneBounds, sceneBounds);
                        }
                        
                        //no reason to increase the number of operation if it has the same target an prop, we would merge this the last one
                        return true;
                    }
                }
            }
            // No earlier resize on this target, so this step is kept on its own.
            return false;
        }
        
        public override void Update(IEditorOperation operation)
        {
            base.Update(operation);
            var resizeOperation = (ResizeOperation)operation;
            // The old value is taken over as well, so this step adopts the other step's whole
            // range.
            this.ViewNewValue = resizeOperation.ViewNewValue;
            this.SceneNewValue = resizeOperation.SceneNewValue;
            this.SceneOldValue = resizeOperation.SceneOldValue;
        }
        
        protected override Resize CreateOperation(ISceneEditor editor)
        {
            // Only width and height go into the stored operation. Position is not recorded.
            var size = (Bounds)this.SceneNewValue;
            return OperationFactory.Resize(editor.Content, this.SceneTarget, size.Width, size.Height);
        }
        
        protected override AppliedResize CreateAppliedOperation(Resize operation)
        {
            var newSize = (Bounds)this.SceneNewValue;
            var oldSize = (Bounds)this.SceneOldValue;
            return new AppliedResize(operation, SceneTarget, RollbackAction, null, oldSize, newSize);
        }
        
        protected override void UpdateNewValue(IMergeContext context, object sceneNewValue, object viewNewValue)
        {
            base.UpdateNewValue(context, sceneNewValue, viewNewValue);

            // Once applied, the definition's To size follows the merged view value so the stored
            // step matches the view.
            if (this.IsApplied)
            {
                Definition.To = ((Bounds)viewNewValue).Size;
            }
        }
    }
}
