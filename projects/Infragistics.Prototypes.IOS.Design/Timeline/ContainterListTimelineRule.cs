using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.IOS.Design.Timeline {
    // This rule is used to handle the operations in the container list and its child container list items
    public class ContainterListTimelineRule : TimelineOperationRule {
        #region Constructor

        /// <summary>
        /// Hides Add, Remove, Move and selection or text Set operations on container lists and
        /// their items from the timeline, and mirrors timeline edits onto the hidden operations.
        /// </summary>
        public ContainterListTimelineRule(ViewDesignerServices services)
        {
            this._services = services;
            this._services.SceneEditorServices.OperationRemoved += this.SceneEditorServicesOperationRemoved;
        }

        #endregion

        #region InitRule

        public override void InitRule()
        {
            // Hidden operations are rebuilt each time the rule is initialised. Timeline keys are
            // kept and are only dropped as operations leave the scene.
            this._hiddenOperationsByKey.Clear();
        }
        #endregion

        #region ShouldAddOperationToTimeline
        /// <summary>
        /// The logic behind the nullified timeline of the operations in the container list:
        /// 1.OperationExplicitlyRemovedFromTimeline for the operation
        ///   If the operation has "high order" (Add/Remove on container list item, Set on IsSelected + ...),
        ///   it is kept hidden from the timeline; when an operation is removed from the timeline,
        ///   the equivalent hidden operation in the current keyframe is removed from the scene.
        /// 2.ShouldNotifyOnOperationChanged for the operation
        ///   Inorder for the last operation on a container item to be validated, it must be present in the
        ///   Timeline and must not be one of the hidden operations.
        /// 3.OperationTimelinePropertyChanged
        ///   The key of the operation is searched in the _hiddenOperationsByKey and an equivalent operation with the
        ///   same KF as the changed one is searched for.
        ///   When found the value is set on it
        /// </summary>
        public override bool ShouldAddOperationToTimeline(Operation operation, ViewElement element)
        {
            string key = this.GetKey(element);
            // Elements with neither a composite key nor an item key are not managed by this rule
            // and are always shown.
            if (string.IsNullOrEmpty(key))
            {
                return true;
            }
            if (ShouldHideOperation(operation, element))
            {
                List<Operation> operations;
                if (!this._hiddenOperationsByKey.TryGetValue(key, out operations))
                {
                    operations = new List<Operation>();
                    this._hiddenOperationsByKey.Add(key, operations);
                }
                // Hidden operations are not checked for duplicates, so one key can hold several
                // operations of the same type in different keyframes.
                operations.Add(operation);
                return false;
            }
            // Only visible operations get a key entry; OperationTimelinePropertyChanged depends on
            // that entry being present.
            if (!this._keysByTimelineOperation.ContainsKey(operation))
            {
                this._keysByTimelineOperation.Add(operation, key);
            }
            return true;
        }

        #endregion

        #region ShouldNotifyOnOperationChanged
        #region Description
        /// <summary>
        /// Example 1:
        /// 
        /// 1. Pick edit mode
        /// 2. Remove 1 item. Set button combo's ItemsCollection to pickerItems (contains 4 items)
        /// 3. Add another one. Button combo's ItemsCollection is set to newPickerItemsList which contains the old items.
        /// 4. Go backwards to keyframe KF0
        /// 5. Start going forward, untill KF2
        /// 6. Notice in KF1 the selection is missed
        /// 
        /// -- The logic is the following:
        ///    * because the two Operations are not present in the timeline get the equivalent things in the _hiddenOperation Dictionary.
        /// -- The problem is that the Remove item is not defined in the _hiddenOperation dictionary. It appears only if the
        ///    where container item has the role ListSelector, which is not true in this example, and the Remove item is not added to
        ///    the hidden operations.
        ///    So make the Remove container item be included in the dictionary.
        ///    
        /// Example 2:
        /// 
        /// 1. Pick edit mode
        /// 2. Set IsSelected on any button combo container item
        /// 3. Remove all the items from the ItemCollection
        /// 4. Go backward, start going forward - all items should be removed.
        /// 
        /// Remove the last Item Add/Remove from the timeline.
        /// The behavior would be the same that user would observe if setting IsSelected = true for other item before removing the last one.
        /// No items will be selected in both cases.
        /// </summary>
        #endregion

        public override bool ShouldNotifyOnOperationChanged(Operation operation)
        {
            string key;
			// Operations without a recorded key, hidden ones included, never trigger change
			// notifications.
			if (!this._keysByTimelineOperation.TryGetValue(operation, out key))
            {
                return false;
            }
            return !ShouldHideOperation(operation, this._services.SceneEditorServices.ToViewObject(operation.Target, false));
        }
        #endregion

        #region OperationExplicitlyRemovedFromTimeline
        public override void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element)
        {
            string key = this.GetKey(element);
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            List<Operation> operations;
            if (this._hiddenOperationsByKey.TryGetValue(key, out operations))
            {
                // Only the hidden operation of the same kind in the current keyframe is removed,
                // so equivalent operations in other keyframes stay.
                Operation hiddenOperation = operations.FirstOrDefault(ho => EquivalentOperations(ho, operation) && ho.KeyFrame == this._services.SceneEditorServices.CurrentKeyFrame);
                if (hiddenOperation != null)
                {
                    this._services.SceneEditorServices.RemoveSceneOperations(new List<Operation>() {hiddenOperation}, null);
                    operations.Remove(hiddenOperation);
                    // An empty list is removed so that ContainsKey checks later see no hidden
                    // operations for the key.
                    if (operations.Count == 0)
                    {
                        this._hiddenOperationsByKey.Remove(key);
                    }
                }
            }
        }
        #endregion

        #region OperationTimelinePropertyChanged
        public override void OperationTimelinePropertyChanged(Operation operation, Action<Operation> setValueAction)
        {
            // The indexer throws when the operation was never recorded; this assumes only
            // operations shown through this rule reach here.
            string key = this._keysByTimelineOperation[operation];
            if (!this._hiddenOperationsByKey.ContainsKey(key))
            {
                return;
            }
            // The value is copied to the hidden twin in the same keyframe as the edited operation,
            // which is not necessarily the current keyframe.
            var hiddenOperation = this._hiddenOperationsByKey[key].FirstOrDefault(op => EquivalentOperations(operation, op) && operation.KeyFrame == op.KeyFrame);
            if (hiddenOperation != null)
            {
                setValueAction(hiddenOperation);
            }
        }
        #endregion

        #region Private helper methods

        private static bool ShouldHideOperation(Operation operation, ViewElement element)
        {
            if (!(element is ContainerList) && !(element is ContainerListItem))
            {
                return false;
            }
            // For list elements, every Add or Remove is hidden, whether it is on the list or on an
            // item.
            if (operation is Add || operation is Remove)
            {
                return true;
            }
            // Moves are hidden only on items; a Move of the whole ContainerList stays visible.
            if (operation is Move && element is ContainerListItem)
            {
                return true;
            }
            Set set = operation as Set;
            if (set == null)
            {
                return false;
            }
            return set.Property == ItemBase.IsSelectedProperty || set.Property == Item.TextProperty;
        }

        private bool EquivalentOperations(Operation op1, Operation op2)
        {
            Set set1 = op1 as Set;
            if (set1 != null)
            {
                Set set2 = op2 as Set;
                if (set2 == null)
                {
                    return false;
                }
                // Set operations are matched by property name alone, not by property instance or
                // value.
                return set1.Property.Name == set2.Property.Name;
            }
            // Any other operation matches only another operation of exactly the same runtime type.
            return op1.GetType() == op2.GetType();
        }

        #endregion

        #region EventHandlers

        private void SceneEditorServicesOperationRemoved(object sender, KeyFrameChangedEventArgs e)
        {
            // Only the timeline key map is cleaned up here; hidden lists are cleared in InitRule
            // or as their operations are explicitly removed.
            this._keysByTimelineOperation.Remove(e.Operation);
        }
        #endregion

        #region GetKey

        private string GetKey(ViewElement element)
        {
            // A composite key takes precedence over the item key, so every part of a composite
            // control shares one hidden-operation list.
            if (!string.IsNullOrEmpty(CompositeControl.GetKey(element)))
            {
                return CompositeControl.GetKey(element);
            }
            return ContainerListControl.GetItemKey(element);
        }

        #endregion

        #region Private data members

        private readonly ViewDesignerServices _services;
        private readonly Dictionary<string, List<Operation>> _hiddenOperationsByKey =
            new Dictionary<string, List<Operation>>();
        private readonly Dictionary<Operation, string> _keysByTimelineOperation =
            new Dictionary<Operation, string>();

        #endregion
    }
}
