/*
 * Records a property assignment on a view element as an undoable editor operation that can be
 * merged with other operations. Execute builds it from an AppliedSet and translates the target
 * into its view counterpart; when the new value is a DataObject, the value is translated too.
 * Merge first lets the base class try. If that fails, it folds this change into an earlier Set of
 * the same property on the same element, and removes that Set when the value returns to its
 * original. CreateOperation passes the view-side value to the factory, while
 * CreateAppliedOperation records the scene-side old and new values.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    internal class SetOperation : ChangePropertyOperation<ViewElement, Set, AppliedSet>
    {
        public SetOperation(ViewElement sceneTarget,
                      ViewElement viewTarget,
                      DataProperty property,
                      object sceneNewValue,
                      object sceneOldValue,
                      object viewNewValue)
            : base(sceneTarget, viewTarget, property, sceneNewValue, sceneOldValue, viewNewValue)
        {
        }

        public override OperationType Kind
        {
            get
            {
                return OperationType.Set;
            }
        }

        public static SetOperation Execute(AppliedSet set, IViewSceneMapper editContext)
        {
            var sceneTarget = (ViewElement)set.Target;
            var viewTarget = editContext.ToViewObject(sceneTarget, true);
            var property = set.Property;
            var sceneOldValue = set.OldValue;
            var sceneNewValue = set.NewValue;
            var sceneNewValueObject = sceneNewValue as DataObject;
            // Values that are not DataObjects are used unchanged on both sides; only DataObject
            // references need a view counterpart.
            var viewNewValue = sceneNewValueObject != null ? editContext.ToViewObject(sceneNewValueObject, true) : sceneNewValue;

            return new SetOperation(sceneTarget, viewTarget, property, sceneNewValue, sceneOldValue, viewNewValue);
        }

        public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            // The scan for a matching Set runs only if the base merge declines.
            if (base.Merge(context, operations))
                return true;

            for (int i = 0; i < operations.Count; i++)
            {
                var operation = operations[i];
                var setOperation = operation as SetOperation;

                // Target and property are matched by reference, so distinct but equal elements
                // never merge.
                if (setOperation != null && 
                    ReferenceEquals(setOperation.SceneTarget, SceneTarget) &&
                    ReferenceEquals(setOperation.Property, Property))
                {
                    // Example: an earlier Set changed a value from 10 to 20. A new Set to 10
                    // equals its old value and removes it. A new Set to 30 rewrites its new value,
                    // and another Set to 20 changes nothing. In every case this operation is
                    // absorbed.
                    if (EqualValues(setOperation.SceneOldValue, SceneNewValue))
                        context.RemoveOperation(setOperation);
                    else if (!EqualValues(setOperation.SceneNewValue, SceneNewValue))
                        setOperation.UpdateNewValue(context, SceneNewValue, ViewNewValue);

                    return true;
                }
            }

            return false;
        }

        public override void Update(IEditorOperation operation)
        {
            // The cast throws if the operation passed in is not a SetOperation.
            var setOperation = (SetOperation) operation;

            ViewNewValue = setOperation.ViewNewValue;
            SceneNewValue = setOperation.SceneNewValue;
            SceneOldValue = setOperation.SceneOldValue;
        }

        protected override Set CreateOperation(ISceneEditor editor)
        {
            // The factory receives the view-side value, which for a DataObject is the mapped view
            // object from Execute.
            return OperationFactory.Set(editor.Root, SceneTarget, Property, ViewNewValue);
        }

        protected override AppliedSet CreateAppliedOperation(Set operation)
        {
            // The applied record carries the scene-side old and new values, unlike the Set itself,
            // which holds the view value.
            return new AppliedSet(operation, SceneTarget, RollbackAction, null, Property, SceneOldValue, SceneNewValue);
        }

        protected override void UpdateNewValue(IMergeContext context, object sceneNewValue, object viewNewValue)
        {
            base.UpdateNewValue(context, sceneNewValue, viewNewValue);

            if (IsApplied)
            {
                // Keeps an already-applied Set definition in step with the merged view value.
                Definition.SetValue(viewNewValue);
            }
        }

        private bool EqualValues<T>(T value1, T value2)
        {
            // Every call here infers T as object, so the default comparer falls back to
            // object.Equals and boxed values compare by value; SameItem is checked first.
            return SameItem(value1, value2) || EqualityComparer<T>.Default.Equals(value1, value2);
        }
    }
}
