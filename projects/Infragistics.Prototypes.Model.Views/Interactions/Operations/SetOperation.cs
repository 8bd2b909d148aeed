/*
 * Records a property change on a view element as an undoable editor operation that holds a scene
 * target and a view target with old and new values. Execute builds one from an applied set and
 * maps the target and any DataObject value into the view. Merge either writes the value straight
 * onto a view target that is new in the current merge context, or folds the change into an earlier
 * Set on the same target and property. The bounds extension property is handled apart: equality
 * compares only auto-size and min/max fields, and SetValue copies only those fields onto the
 * element's current bounds.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Animations;
    using Infragistics.Prototypes.Model.Views.Operations;

    internal class SetOperation : ChangePropertyOperation<ViewElement, Set, AppliedSet>
    {
        #region Constructor
        
        public SetOperation(ViewElement sceneTarget, ViewElement viewTarget, DataProperty property, object sceneNewValue, object sceneOldValue, object viewNewValue)
            : base(sceneTarget, viewTarget, property, sceneNewValue, sceneOldValue, viewNewValue)
        {
        }
        
        #endregion

        public override OperationType Kind
        {
            get { return OperationType.Set; }
        }

        public static SetOperation Execute(AppliedSet set, IViewSceneMapper editContext)
        {
            ViewElement sceneTarget = set.Target as ViewElement;
            ViewElement viewTarget = editContext.ToViewObject<ViewElement>(sceneTarget, true);
            
            DataProperty prop = set.Property;
            object oldValue = set.OldValue;
            object newValue = set.NewValue;

            var newValueDataObj = newValue as DataObject;
            // Only DataObject values get a view counterpart; any other value is used as is for
            // both scene and view.
            var viewNewValue = newValueDataObj == null ? newValue : editContext.ToViewObject<DataObject>(newValueDataObj, true);

            return new SetOperation(sceneTarget, viewTarget, prop, newValue, oldValue, viewNewValue);
        }

        public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            // When the target, and the value if it is a DataObject, are new in this merge context,
            // the view is updated directly and true reports the change as merged.
            if (context.WasAddedInCurrentContext(SceneTarget))
            {
                var sceneProp = this.SceneNewValue as DataObject; 
                if (sceneProp == null || context.IsNewObject(sceneProp) || context.WasAddedInCurrentContext(sceneProp))
                {
                    SetOperation.SetValue(ViewTarget, Property, ViewNewValue);

                    return true;
                }
            }

            // Only the first earlier Set on the same target and property is considered; returning
            // true means this operation is absorbed into it.
            for (int j = 0; j < operations.Count; j++)
            {
                // Find existing operation on the same target and property
                IEditorOperation oldEditorOperation = operations[j];
                if (oldEditorOperation.Kind == OperationType.Set)
                {
                    var oldOperation = (SetOperation)oldEditorOperation;
                    if (oldOperation.SceneTarget == this.SceneTarget && oldOperation.Property == this.Property)
                    {
                        // If the original old value and the new value are equal, but the metadata allows merging the old value, 
                        // just remove the old operation instead of changing the new value of the old operation.
                        if (this.EqualValues(oldOperation.SceneOldValue, this.SceneNewValue))
                        {
                            // The new value equals the earlier operation's original value, so the
                            // two cancel out; the earlier one is removed only when the property's
                            // metadata, or the default metadata, allows MergeOldValue, and
                            // otherwise it is left as it was.
                            if ((this.Property.GetMetadata<SetMetadata>() ?? SetMetadata.GetDefault()).MergeOldValue)
                                context.RemoveOperation(oldOperation);
                        }
                        else if (this.EqualValues(oldOperation.SceneNewValue, this.SceneNewValue) == false)
                        {
                            // The earlier operation takes over this one's scene and view values,
                            // keeping its own old value as the starting point.
                            oldOperation.UpdateNewValue(context, this.SceneNewValue, this.ViewNewValue);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public override void Rollback()
        {
            // This goes through SetValue, so for bounds only the auto-size and min/max fields are
            // restored, not position or size.
            SetValue(this.SceneTarget, this.Property, this.SceneOldValue);
        }

        public override void Update(IEditorOperation operation)
        {
            base.Update(operation);
            var alignOperation = (SetOperation)operation;
            this.ViewNewValue = alignOperation.ViewNewValue;
            this.SceneNewValue = alignOperation.SceneNewValue;
            this.SceneOldValue = alignOperation.SceneOldValue;
        }

        public override bool EqualValues(object a, object b)
        {
            if (this.Property == Panel.BoundsExtensionProperty)
            {
                Bounds boundsA = (Bounds)a;
                Bounds boundsB = (Bounds)b;

                // A match under == returns true; past that point a null on either side means the
                // values differ.
                if (boundsA == boundsB)
                    return true;

                if (boundsA == null || boundsB == null)
                    return false;

                // Position and size are ignored, so two bounds that differ only in width but share
                // AutoWidth, MinWidth and MaxWidth count as equal.
                return boundsA.AutoHeight == boundsB.AutoHeight &&
                       boundsA.AutoWidth == boundsB.AutoWidth &&
                       boundsA.MinHeight == boundsB.MinHeight &&
                       boundsA.MaxHeight == boundsB.MaxHeight &&
                       boundsA.MinWidth == boundsB.MinWidth &&
                       boundsA.MaxWidth == boundsB.MaxWidth;
            }

            return base.EqualValues(a, b);
        }
        
        protected override Set CreateOperation(ISceneEditor editor)
        {
            // The built Set carries the view value, while the applied set below records the scene
            // old and new values.
            return OperationFactory.Set(editor.Content, SceneTarget, Property, ViewNewValue);
        }
        
        protected override AppliedSet CreateAppliedOperation(Set operation)
        {
            return new AppliedSet(operation, SceneTarget, RollbackAction, null, Property, SceneOldValue, SceneNewValue);
        }
        
        protected override void UpdateNewValue(IMergeContext context, object sceneNewValue, object viewNewValue)
        {
            base.UpdateNewValue(context, sceneNewValue, viewNewValue);

            // Once applied, the definition is kept in step with the merged view value.
            if (this.IsApplied)
            {
                this.Definition.SetValue(viewNewValue);
            }
        }

        internal static void SetValue(ViewElement target, DataProperty prop, object value)
        {
            // The current bounds of the target are kept and only the auto-size flags and min/max
            // limits from the given value are copied onto them.
            if (prop == Panel.BoundsExtensionProperty)
            {
                Bounds boundsToSet = (Bounds)value;
                Bounds bounds = Panel.GetBounds(target);

                prop.SetValue(target, bounds.ChangeAutoSize(boundsToSet.AutoWidth, boundsToSet.MinWidth, boundsToSet.MaxWidth, boundsToSet.AutoHeight, boundsToSet.MinHeight, boundsToSet.MaxHeight));
            }
            else
            {
                prop.SetValue(target, value);
            }
        }
    }
}
