/*
 * Records Move operations on parts of composite controls, grouped by the composite's key. When a
 * parent-changing move is explicitly removed from the timeline, its partner move on another part
 * of the same composite in the current key frame is removed too. Two maps hold the state: one maps
 * each key to its moves, and a reverse map lets the OperationRemoved handler find a move's key
 * from the operation alone. The constructor subscribes to that event so the maps follow removals
 * made by any route.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.IOS.Design.Timeline
{
    public class CompositeControlsRemoveMoveOperationTimelineRule : TimelineOperationRule
    {
        /// <summary>
        /// Each list holds a given move at most once.
        /// </summary>
        private readonly Dictionary<string, List<Move>> _compositeMoveOperations = new Dictionary<string, List<Move>>();
        /// <summary>
        /// Maps a recorded move back to its key. Events that carry only the operation use it to
        /// reach the right list.
        /// </summary>
        private readonly Dictionary<Operation, string> _keysByTimelineOperation = new Dictionary<Operation, string>();

        private readonly ViewDesignerServices _services;

        public CompositeControlsRemoveMoveOperationTimelineRule(ViewDesignerServices services)
        {
            this._services = services;
            this._services.SceneEditorServices.OperationRemoved += SceneEditorServicesOperationRemoved;
        }

        /// <summary>
        /// Always returns true, so every operation still reaches the timeline. The method only
        /// records composite-part moves.
        /// </summary>
        public override bool ShouldAddOperationToTimeline(Operation operation, ViewElement element)
        {
            var moveOperation = operation as Move;

            if (moveOperation != null && element is ICompositeControlPart)
            {
                var key = CompositeControl.GetKey(element);

                // Guards Dictionary.Add, which throws if the same operation is offered twice.
                if (!this._keysByTimelineOperation.ContainsKey(operation))
                {
                    this._keysByTimelineOperation.Add(operation, key);
                }

                List<Move> moveOperations;
                if (!this._compositeMoveOperations.TryGetValue(key, out moveOperations))
                {
                    moveOperations = new List<Move>();
                    this._compositeMoveOperations.Add(key, moveOperations);
                }

                if (!moveOperations.Contains(moveOperation))
                {
                    moveOperations.Add(moveOperation);
                }
            }

            return true;
        }

        public override void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element)
        {
            var compositeElement = element as ICompositeControlPart;
            if (compositeElement == null) return;

            var moveOperation = operation as Move;
            if (moveOperation == null) return;

            List<Move> moveOperations;
            if (!this._compositeMoveOperations.TryGetValue(CompositeControl.GetKey(element), out moveOperations))
            {
                return;
            }

            if (moveOperation.ChangesParent)
            {
                // The partner is the first parent-changing move on the same key that targets another
                // element in the current key frame.
                var opToRemove = moveOperations.FirstOrDefault(move => move.ChangesParent && move.Target != element.Id && move.KeyFrame == this._services.SceneEditorServices.CurrentKeyFrame);

                // On this return and the next, the explicitly removed move stays recorded in both
                // maps.
                if (opToRemove == null)
                {
                    return;
                }

                if (!this._services.SceneEditorServices.CurrentKeyFrame.Operations.Contains(opToRemove))
                {
                    return;
                }

                this._services.SceneEditorServices.RemoveSceneOperations(new List<Operation> { opToRemove }, null);

                // Drops the partner from both maps. Remove on an entry that is already gone just
                // returns false.
                moveOperations.Remove(opToRemove);
                this._keysByTimelineOperation.Remove(opToRemove);
            }

            // Non-parent-changing moves come straight here. Parent-changing ones arrive after
            // their partner is removed.
            moveOperations.Remove(moveOperation);
            this._keysByTimelineOperation.Remove(moveOperation);
        }

        public override bool ShouldNotifyOnOperationChanged(Operation operation)
        {
            return false;
        }

        public override void OperationTimelinePropertyChanged(Operation operation, Action<Operation> setValueAction)
        {
        }

        /// <summary>
        /// Ignores operations that are not moves or were never recorded. Otherwise it drops the
        /// move from its key's list, which stays in the map even when empty, and from the reverse
        /// map.
        /// </summary>
        private void SceneEditorServicesOperationRemoved(object sender, KeyFrameChangedEventArgs e)
        {
            if (!(e.Operation is Move)) return;

            string key;
            if (!this._keysByTimelineOperation.TryGetValue(e.Operation, out key)) return;

            if (this._compositeMoveOperations.ContainsKey(key))
            {
                this._compositeMoveOperations[key].Remove(e.Operation as Move);
            }

            this._keysByTimelineOperation.Remove(e.Operation);
        }
    }
}
