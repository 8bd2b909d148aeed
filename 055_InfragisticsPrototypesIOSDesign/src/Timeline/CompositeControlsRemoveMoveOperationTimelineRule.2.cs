/*
 * Keeps a record of move operations on composite control parts, so that removing one part's move
 * from the timeline also removes a matching parent-changing move of a sibling part in the current
 * keyframe. ShouldAddOperationToTimeline files each Move on an ICompositeControlPart in two
 * dictionaries: a list per composite key, and a reverse map from operation to key.
 * OperationExplicitlyRemovedFromTimeline searches the per-key list for the sibling move. The
 * OperationRemoved handler prunes both dictionaries when the scene editor drops an operation by
 * other means.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.IOS.Design.Timeline {
    public class CompositeControlsRemoveMoveOperationTimelineRule : TimelineOperationRule 
    {
        #region Constructor

      public CompositeControlsRemoveMoveOperationTimelineRule(ViewDesignerServices services)
      {
         this._services = services;
         // The subscription keeps both dictionaries in step with removals that never pass through
         // the timeline.
         this._services.SceneEditorServices.OperationRemoved += this.SceneEditorServicesOperationRemoved;
      }       
        #endregion

   #region ShouldAddOperationToTimeline

   /// <summary>
   /// Always returns true, so it never hides an operation; it only records moves. The Contains
   /// checks make repeated calls for the same operation harmless.
   /// </summary>
   public override bool ShouldAddOperationToTimeline(Operation operation, ViewElement element)
      {
      var moveOperation = operation as Move;
      if (moveOperation != null && element is ICompositeControlPart)
         {
         var key = CompositeControl.GetKey(element);
         if (!this._keysByTimelineOperation.ContainsKey(operation))
            {
            this._keysByTimelineOperation.Add(operation, key);
            }
         List<Move> moveOperations;
         // Two Move operations on parts that share key "k" end up in one list under "k", and each
         // maps back to "k" in the reverse dictionary.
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

      #endregion

   #region OperationExplicitlyRemovedFromTimeline

   public override void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element)
      {
      var compositeControlPart = element as ICompositeControlPart;
      if (compositeControlPart == null)
         {
         return;
         }
      var moveOperation = operation as Move;
      if (moveOperation == null)
         {
         return;
         }
      List<Move> moveOperations;
      if (!this._compositeMoveOperations.TryGetValue(CompositeControl.GetKey(element), out moveOperations))
        {
        return;
        }
      // A parent change involves a second part's move. So the companion is a parent-changing move
      // on another target in the current keyframe, and it is removed from the scene only if that
      // keyframe still holds it.
      if (moveOperation.ChangesParent)
        {

        Move changeParentMove = moveOperations.FirstOrDefault(move => move.ChangesParent && move.Target != element.Id && move.KeyFrame == this._services.SceneEditorServices.CurrentKeyFrame);
        if (changeParentMove == null)
            {
            return;
            }
        if (!this._services.SceneEditorServices.CurrentKeyFrame.Operations.Contains(changeParentMove))
          {
          return;
          }
        this._services.SceneEditorServices.RemoveSceneOperations(new List<Operation>() { changeParentMove });
        moveOperations.Remove(changeParentMove);
        this._keysByTimelineOperation.Remove(changeParentMove);
        }
      // The removed move always leaves the bookkeeping, but its key's list stays even when it
      // becomes empty.
      moveOperations.Remove(moveOperation);
      this._keysByTimelineOperation.Remove(moveOperation);
      }
      #endregion

      #region ShouldNotifyOnOperationChanged

      public override bool ShouldNotifyOnOperationChanged(Operation operation)
        {
            // Returning false means this rule never asks for change notifications for any
            // operation.
            return false;
        }

      #endregion

      #region OperationTimelinePropertyChanged
      public override void OperationTimelinePropertyChanged(Operation operation, object newValue,
         Action<Operation, object> setValueAction)
      {

      }
      #endregion

      #region EventHandlers

      #region SceneEditorServicesOperationRemoved

      private void SceneEditorServicesOperationRemoved(object sender, KeyFrameChangedEventArgs e)
      {
         if (!(e.Operation is Move))
         {
            return;
         }
         string key;
         // Operations this rule never recorded are ignored; the lookup finds the key so both
         // structures can drop the operation.
         if (!this._keysByTimelineOperation.TryGetValue(e.Operation, out key))
         {
            return;
         }
         if (this._compositeMoveOperations.ContainsKey(key))
         {
            this._compositeMoveOperations[key].Remove(e.Operation as Move);
         }
         this._keysByTimelineOperation.Remove(e.Operation);
      }
      #endregion

      #endregion

      #region Private members

   private readonly ViewDesignerServices _services;

   //key - CompositeControl key, list of operations for the key
   private readonly Dictionary<string, List<Move>> _compositeMoveOperations =
      new Dictionary<string, List<Move>>();

   //key - Timeline operation, value CompositeControl key
   private readonly Dictionary<Operation, string> _keysByTimelineOperation =
      new Dictionary<Operation, string>();

      #endregion
    }
}
