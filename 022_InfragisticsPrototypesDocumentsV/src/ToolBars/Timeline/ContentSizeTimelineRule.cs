/*
 * Lets only one Width or Height Set operation per key frame of a Content element appear on the
 * timeline, and keeps the other one in step with it. ShouldAddOperationToTimeline builds the
 * pairings as operations are offered, so InitRule must run before each fresh pass. Afterwards
 * OperationTimelinePropertyChanged copies timeline edits from the shown operation to its hidden
 * partner, and OperationExplicitlyRemovedFromTimeline removes the partner from the scene when the
 * shown one is deleted.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class ContentSizeTimelineRule : TimelineOperationRule
    {
        /// <summary>
        /// Membership in this map marks an operation as the shown one for its key frame;
        /// ShouldNotifyOnOperationChanged relies on it.
        /// </summary>
        private readonly Dictionary<Operation, string> _visibleToKeyFrameOperation = new Dictionary<Operation, string>();
        private readonly Dictionary<string, Operation> _keyFrameToVisibleOperation = new Dictionary<string, Operation>();
        /// <summary>
        /// Maps a shown operation to its hidden partner; only one partner is kept, so a later
        /// hidden operation for the same key frame replaces the earlier one.
        /// </summary>
        private readonly Dictionary<Operation, Operation> _visibleToHiddenOperation = new Dictionary<Operation, Operation>();
        private readonly ViewDesignerServices _services;

        public ContentSizeTimelineRule(ViewDesignerServices services)
        {
            _services = services;
        }

        public override void InitRule()
        {
            _keyFrameToVisibleOperation.Clear();
            _visibleToHiddenOperation.Clear();
            _visibleToKeyFrameOperation.Clear();
        }

        public override bool ShouldAddOperationToTimeline(Model.Views.Operations.Operation operation, Model.Views.ViewElement element)
        {
            if (element is Model.Views.Content)
            {
                var set = operation as Set;
                if (set != null)
                {
                    if (set.Property == Model.Views.Content.WidthProperty ||
                        set.Property == Model.Views.Content.HeightProperty)
                    {
                        // Example: a Width Set and then a Height Set on key frame K; the Width Set
                        // becomes the shown operation and returns true, while the Height Set finds
                        // it, is paired with it and returns false.
                        string key = set.KeyFrame.Id;

                        Operation visibleOperation;
                        // If the stored operation has lost its KeyFrame, or is this same operation
                        // offered again, the current operation becomes the shown one for the key.
                        if (_keyFrameToVisibleOperation.TryGetValue(key, out visibleOperation) &&
                            IsValidOperation(visibleOperation) && operation != visibleOperation)
                        {
                            _visibleToHiddenOperation[visibleOperation] = operation;
                            return false;
                        }

                        _keyFrameToVisibleOperation[key] = operation;
                        _visibleToKeyFrameOperation[operation] = key;
                    }
                }
            }
            // Operations on other elements, other operation types and other properties are always
            // shown.
            return true;
        }

        public override void OperationExplicitlyRemovedFromTimeline(Model.Views.Operations.Operation operation, Model.Views.ViewElement element)
        {
            Operation correspondingOperation;
            if (_visibleToHiddenOperation.TryGetValue(operation, out correspondingOperation))
            {
                _visibleToHiddenOperation.Remove(operation);
            }

            string key;
            // Both key-frame entries are dropped before the partner is removed, so a second call
            // for this operation finds nothing to do.
            if (_visibleToKeyFrameOperation.TryGetValue(operation, out key))
            {
                _visibleToKeyFrameOperation.Remove(operation);
                _keyFrameToVisibleOperation.Remove(key);
            }

            if (correspondingOperation != null && IsValidOperation(correspondingOperation))
            {
                // Because we are removing the corresponding operation there shouldn't be a corresponding as well
                _services.SceneEditorServices.RemoveSceneOperations(new List<Operation> { correspondingOperation }, null);
            }
        }

        public override void OperationTimelinePropertyChanged(Operation operation, object newValue, Action<Operation, object> setValueAction)
        {
            Operation visibleOperation;
            if (_visibleToHiddenOperation.TryGetValue(operation, out visibleOperation))
            {
                setValueAction(visibleOperation, newValue);
            }
        }

        /// <summary>
        /// True only for operations currently registered as the shown one for a key frame.
        /// </summary>
        public override bool ShouldNotifyOnOperationChanged(Operation operation)
        {
            return _visibleToKeyFrameOperation.ContainsKey(operation);
        }

        private bool IsValidOperation(Operation visible)
        {
            return visible.KeyFrame != null;
        }
    }
}
