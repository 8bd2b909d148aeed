/*
 * Base rule that pairs hidden operations per key frame and element. The first hidden operation
 * seen for a key frame and element stays on the timeline, and a later, different one is left off
 * and recorded as its partner. Timing edits on the shown operation are replayed on the partner,
 * and explicitly removing the shown one also removes the partner from the scene. Subclasses decide
 * only which operations count as hidden, and InitRule resets all three maps.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Rules
{
    public abstract class HiddenOperationTimelineRule : TimelineOperationRule
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Maps each shown hidden operation to the key frame id it was recorded under.
        /// </summary>
        private readonly Dictionary<Operation,string> _visibleToKeyFrameOperation = new Dictionary<Operation, string>();
        /// <summary>
        /// Maps a key frame id to each element's first recorded hidden operation, which is the one
        /// kept visible.
        /// </summary>
        private readonly Dictionary<string, Dictionary<ViewElement, Operation>> _keyFrameToControlsVisibleOperation = new Dictionary<string, Dictionary<ViewElement, Operation>>();
        /// <summary>
        /// Maps a shown operation to its partner that was left off the timeline; a later partner
        /// replaces an earlier one.
        /// </summary>
        private readonly Dictionary<Operation,Operation> _visibleToHiddenOperation = new Dictionary<Operation, Operation>();

        protected abstract bool IsHiddenOperation(Operation operation, ViewElement element);

        protected HiddenOperationTimelineRule(ViewDesignerServices services)
        {
            _services = services;
        }

        public override void InitRule()
        {
            _keyFrameToControlsVisibleOperation.Clear();
            _visibleToHiddenOperation.Clear();
            _visibleToKeyFrameOperation.Clear();
        }

        public override bool ShouldAddOperationToTimeline(Operation operation, ViewElement element)
        {
            if( IsHiddenOperation(operation, element) )
            {
                // Hidden operations must have a key frame here, because it is dereferenced without
                // a check.
                string keyId = operation.KeyFrame.Id;
                Dictionary<ViewElement, Operation> visibleOperations;
                if (_keyFrameToControlsVisibleOperation.TryGetValue(keyId, out visibleOperations))
                {
                    Operation visibleOperation;
                    if (visibleOperations.TryGetValue(element, out visibleOperation))
                    {
                        // With operations A then B for key frame k and element E, A is recorded
                        // and shown, and B becomes A's partner and is hidden. If A has lost its
                        // key frame, or B is A again, B is shown instead, but the element entry
                        // still points to A.
                        if (IsValidOperation(visibleOperation) && operation != visibleOperation)
                        {
                            _visibleToHiddenOperation[visibleOperation] = operation;
                            return false;
                        }
                    }
                    else
                    {
                        visibleOperations.Add(element, operation);
                    }
                }
                else
                {
                    visibleOperations = new Dictionary<ViewElement, Operation>
                        {
                            { element, operation }
                        };
                    _keyFrameToControlsVisibleOperation[keyId] = visibleOperations;
                }
                _visibleToKeyFrameOperation[operation] = keyId;
            }
            return true;
        }

        /// <summary>
        /// Removing a shown operation drops the map entry for its whole key frame, covering every
        /// element under it, and then removes its partner from the scene if the partner still has a
        /// key frame.
        /// </summary>
        public override void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element)
        {
            Operation hiddenOperation;
            if (_visibleToHiddenOperation.TryGetValue(operation, out hiddenOperation))
            {
                _visibleToHiddenOperation.Remove(operation);
            }

            string keyId;
            if (_visibleToKeyFrameOperation.TryGetValue(operation, out keyId))
            {
                _visibleToKeyFrameOperation.Remove(operation);
                _keyFrameToControlsVisibleOperation.Remove(keyId);
            }
            // hiddenOperation stays null when the removed operation had no partner.
            if (hiddenOperation != null && IsValidOperation(hiddenOperation))
            {
                _services.SceneEditorServices.RemoveSceneOperations(new List<Operation>(1) {hiddenOperation}, null);
            }
        }

        /// <summary>
        /// Only shown operations that already have a partner are affected, and the action writes
        /// the edited value onto that partner.
        /// </summary>
        public override void OperationTimelinePropertyChanged(Operation operation, System.Action<Operation> setValueAction)
        {
            Operation hiddenOperation;
            if (_visibleToHiddenOperation.TryGetValue(operation, out hiddenOperation))
            {
                setValueAction( hiddenOperation );
            }
        }

        /// <summary>
        /// This is true for any shown operation, even one that has no partner yet, so
        /// TimelineOperationServices subscribes to it.
        /// </summary>
        public override bool ShouldNotifyOnOperationChanged(Operation operation)
        {
            // when one of the visible operation properties changed, there should be a change to the key-frame operation accordingly
           return _visibleToKeyFrameOperation.ContainsKey(operation);
        }

        /// <summary>
        /// An operation counts as valid only while it is still attached to a key frame.
        /// </summary>
        private bool IsValidOperation(Operation visible)
        {
            return visible.KeyFrame != null;
        }
    }
}
