/*
 * Builds the right-click menu for a flow connector. It lists scene transitions from the views
 * behind the connector's source and target steps, which the user can associate with the connector,
 * and adds Edit and Remove entries for transitions already associated. Activate resets state and
 * starts repository loads for one or both views. Each load callback stores a SceneGraph and calls
 * LoadTransitions once the other side has loaded, has failed or was never needed. Choosing an
 * entry writes the transition onto the connector inside an undo/redo transaction. Deactivate
 * clears the menu and the loaded graphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Flows.Adorners.ContextMenu
{
    [UsesItemPolicy(typeof(RightClickConnectorPolicy))]
    public class InteractionsContextMenuProvider : ContextMenuProvider
    {
        #region Members
        /// <summary>
        /// Used for repository loads, undo/redo transactions and opening a transition for editing.
        /// </summary>
        private readonly FlowDesignerServices _services;
        /// <summary>
        /// Null until the source view loads successfully. Deactivate resets it, and LoadTargetView
        /// reads it to decide whether it still has to wait.
        /// </summary>
        private SceneGraph _sourceViewGraph;
        /// <summary>
        /// Null until a separate target view loads. It stays null when both steps share one view,
        /// and that changes which query LoadSourceToTargetTransitions runs.
        /// </summary>
        private SceneGraph _targetViewGraph;
        /// <summary>
        /// The steps' ContentState values, used as scene ids. Whether each one is empty decides
        /// which transitions are listed.
        /// </summary>
        private string _sourceSceneId;
        private string _targetSceneId;
        /// <summary>
        /// Set when that side's load fails, so the other side's callback stops waiting for it and
        /// builds the menu.
        /// </summary>
        private bool _isSourceOnError;
        private bool _isTargetOnError;
        #endregion

        #region Constructor
        public InteractionsContextMenuProvider(FlowDesignerServices designerServices)
        {
            _services = designerServices;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The first associated model must be a Connector, because the cast fails otherwise.
        /// </summary>
        public override void Activate(IEnumerable<DataObject> associatedModels)
        {
          
            base.Activate(associatedModels);
            // Clearing is needed because LoadTransitions builds only when Items is empty, and
            // stale entries from an earlier activation would block it.
            this.Items.Clear();

            var connector = (Connector)associatedModels.First();
            var stepSource = connector.Source;
            var stepTarget = connector.Target;

            // The same provider instance is reused across activations, so error flags left over
            // from a previous connector must not cause a wait to be skipped.
            this._isSourceOnError = this._isTargetOnError = false;

            this._sourceSceneId = stepSource.ContentState;
            this._targetSceneId = stepTarget.ContentState;

            // waitForTarget is true only when the target has its own distinct view that is loaded
            // separately. When the views match, the source graph alone serves both scenes.
            if (stepSource.ContentView != null)
                this._services.RepositoryServices.Load(stepSource.ContentView, RepositoryOptions.Detached, result =>
                {
                    if (result.Succeeded)
                    {
                        this.LoadSourceView(result.Data.DataObject,
                            stepTarget.ContentView != null &&
                            stepSource.ContentView != stepTarget.ContentView);
                    }
                    else
                    {
                        this._isSourceOnError = true;

                        // The placeholder is added here only when no separate target load was
                        // started. Otherwise the target callback decides what to show.
                        if (stepTarget.ContentView == null || stepSource.ContentView == stepTarget.ContentView)
                        {
                            this.AddNoFoundMenuItem();
                        }
                    }
                });


            // A target view that equals the source view is not loaded again, so _targetViewGraph
            // stays null in that case.
            if (stepTarget.ContentView != null && stepSource.ContentView != stepTarget.ContentView)
                this._services.RepositoryServices.Load(stepTarget.ContentView, RepositoryOptions.Detached, result =>
                {
                    if (result.Succeeded)
                    {
                        // waitForSource is true whenever the source has a view, because that load
                        // was started in Activate.
                        this.LoadTargetView(result.Data.DataObject, stepSource.ContentView != null);
                    }
                    else
                    {
                        this._isTargetOnError = true;

                        // With no source view, no other code path would add an item, so the
                        // placeholder goes in here.
                        if (stepSource.ContentView == null)
                        {
                            this.AddNoFoundMenuItem();
                        }

                    }
                });

            // With no view on either step no load starts and no callback runs, so the placeholder
            // is added immediately.
            if (stepTarget.ContentView == null && stepSource.ContentView == null)
                this.AddNoFoundMenuItem();
        }
     
        public override void Deactivate()
        {
            this.Items.Clear();
            this._sourceViewGraph = this._targetViewGraph = null;
            this._sourceSceneId = this._targetSceneId = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Uses the repository's owner document when the view has one and otherwise wraps the view
        /// in a new DataDocument. Example: for distinct views, if the source finishes first,
        /// _targetViewGraph is null and the target has no error, so it waits. The target callback
        /// then sees _sourceViewGraph set and builds the menu.
        /// </summary>
        private void LoadSourceView(DataObject sourceView, bool waitForTarget)
        {
            var dataDocument = _services.RepositoryServices.GetOwnerDocument(sourceView)
                               ?? new DataDocument(sourceView);

            this._sourceViewGraph = new SceneGraph(dataDocument);

            if (!waitForTarget || this._targetViewGraph != null || this._isTargetOnError)
            {
                LoadTransitions();
            }

        }

        private void LoadTargetView(DataObject targetView, bool waitForSource)
        {
            var dataDocument = _services.RepositoryServices.GetOwnerDocument(targetView)
                               ?? new DataDocument(targetView);

            this._targetViewGraph = new SceneGraph(dataDocument);

            if (!waitForSource || this._sourceViewGraph != null || this._isSourceOnError)
            {
                LoadTransitions();
            }

        }

        private void LoadTransitions()
        {
            // A non-empty menu means it was already built or a placeholder was added, so it is not
            // built twice.
            if (this.Items.Count > 0)
                return;

            var connector = (Connector)this.AssociatedModels.First();

            if (connector.Bidirectional)
            {
                // A bidirectional connector resolves both scene ids in a single graph, preferring
                // the source graph. Passing null as toGraph below lets the between-two-scenes
                // query run.
                var lazyGraph = this._sourceViewGraph ?? this._targetViewGraph;

                if (lazyGraph != null)
                {

                    // An empty scene id gives an empty title, so a header can read " -> Details".
                    var fromTitle = string.IsNullOrEmpty(this._sourceSceneId)
                        ? string.Empty
                        : lazyGraph.GetScene(this._sourceSceneId, true).Title;

                    var toTitle = string.IsNullOrEmpty(this._targetSceneId)
                        ? string.Empty
                        : lazyGraph.GetScene(this._targetSceneId, true).Title;


                    // Forward suggestions use TransitionSelected and reverse suggestions use
                    // RevertTransitionSelected. Each group is added only if it received items.
                    var fromSourceGroup = new MenuGroup("fromSource", fromTitle + " -> " + toTitle);
                    LoadSourceToTargetTransitions(lazyGraph, this._sourceSceneId, null, this._targetSceneId,  fromSourceGroup.Items, (s,e)=>TransitionSelected(s,e));

                    if (fromSourceGroup.Items.Count > 0)
                    {
                        this.Items.Add(fromSourceGroup);
                    }

                    var fromTargetGroup = new MenuGroup("fromTarget", toTitle + " -> " + fromTitle);
                    LoadSourceToTargetTransitions(lazyGraph, this._targetSceneId, null, this._sourceSceneId, fromTargetGroup.Items, (s, e) => RevertTransitionSelected(s, e));

                    if (fromTargetGroup.Items.Count > 0)
                    {
                        this.Items.Add(fromTargetGroup);
                    }
                }


            }
            else
            {

                // Both graphs are passed here. When the views differ and both scene ids are set,
                // none of the three queries matches, because the between-scenes query requires
                // toGraph to be null.
                LoadSourceToTargetTransitions(this._sourceViewGraph, this._sourceSceneId, this._targetViewGraph, this._targetSceneId, this.Items, TransitionSelected);
            }


            // Existing associations come after the suggestions, so the separator logic can check
            // whether anything precedes them.
            this.AddExistingTransitions();

            // When nothing was suggested and nothing is associated, the menu still shows an
            // informational entry.
            if (this.Items.Count == 0)
            {
                this.AddNoFoundMenuItem();
            }
        }

        /// <summary>
        /// Picks one of three queries. With both ids and only fromGraph, it lists transitions
        /// between the two scenes in that graph. With only the from id, it lists all transitions
        /// leaving that scene. With only the to id and a toGraph, it lists all transitions entering
        /// that scene. Any other combination adds nothing.
        /// </summary>
        private void LoadSourceToTargetTransitions(SceneGraph fromGraph, string fromSceneId, SceneGraph toGraph, string toSceneId, ICollection<MenuItem> itemsContainer, EventHandler<MenuActionEventArgs> handlerSelected)
        {
            if (fromGraph != null && !string.IsNullOrEmpty(fromSceneId) && !string.IsNullOrEmpty(toSceneId) && toGraph == null)
            {
                var transitions =
                    fromGraph.GetSceneInstance(fromGraph.GetScene(fromSceneId, true), true)
                        .GetTransitionsTo(
                            fromGraph.GetSceneInstance(fromGraph.GetScene(toSceneId, true), true));
                foreach (var sceneTransition in transitions)
                {
                    AddSelectableTransition(sceneTransition, itemsContainer, handlerSelected);
                }
            }
            else if (fromGraph != null && !string.IsNullOrEmpty(fromSceneId) && string.IsNullOrEmpty(toSceneId))
            {
                var transitions = fromGraph.GetTransitionsFrom(fromGraph.GetScene(fromSceneId, true), false);
                foreach (var sceneTransition in transitions)
                {
                    AddSelectableTransition(sceneTransition, itemsContainer, handlerSelected);
                }
            }
            else if (toGraph != null && !string.IsNullOrEmpty(toSceneId) && string.IsNullOrEmpty(fromSceneId))
            {
                var transitions = toGraph.GetTransitionsTo(toGraph.GetScene(toSceneId, true));
                foreach (var sceneTransition in transitions)
                {
                    AddSelectableTransition(sceneTransition, itemsContainer, handlerSelected);
                }
            }
        }

        /// <summary>
        /// A transition is skipped when it matches the connector's forward association (source
        /// state, target state, event name and trigger). It is also skipped when it matches the
        /// revert association, whose source and target states are swapped.
        /// </summary>
        private void AddSelectableTransition(SceneTransition sceneTransition, ICollection<MenuItem> itemsContainer, EventHandler<MenuActionEventArgs> handlerSelected)
        {
            var transitionTargetSceneId = sceneTransition.Target.Scene.Id;

            var connector = (Connector)this.AssociatedModels.First();

            // disable existent transitions
            if ((sceneTransition.Source.Scene.Id == connector.TransitionSourceState && transitionTargetSceneId == connector.TransitionTargetState && sceneTransition.EventName == connector.TransitionEventName && sceneTransition.Trigger == connector.TransitionTrigger)
                ||
                (sceneTransition.Source.Scene.Id == connector.TransitionTargetState && transitionTargetSceneId == connector.TransitionSourceState && sceneTransition.EventName == connector.RevertTransitionEventName && sceneTransition.Trigger == connector.RevertTransitionTrigger))
            {
                return;
            }

            // The SceneTransition travels as the item's data, and the selection handlers read it
            // back from MenuAction.Data.
            itemsContainer.Add(new MenuAction(sceneTransition.EventName, sceneTransition.EventName, sceneTransition, handlerSelected));
        }

        /// <summary>
        /// Adds one group per stored direction, titled by its event name and holding Edit and
        /// Remove actions. Nothing is added when neither event name is set.
        /// </summary>
        private void AddExistingTransitions()
        {
            var connector = (Connector)this.AssociatedModels.First();

            if (string.IsNullOrEmpty(connector.TransitionEventName) && string.IsNullOrEmpty(connector.RevertTransitionEventName))
            {
                return;
            }

            // The separator appears only when suggestions precede it, so the menu never starts
            // with one.
            if (this.Items.Count > 0)
            {
                this.Items.Add(new MenuSeparator());
            }

            if (!string.IsNullOrEmpty(connector.TransitionEventName))
            {
                var transitionGroup = new MenuGroup(connector.TransitionEventName, connector.TransitionEventName);

                transitionGroup.Add(new MenuAction("Edit", "Edit", null, EditTransition));
                transitionGroup.Add(new MenuAction("Remove", "Remove", null, RemoveTransition));

                this.Items.Add(transitionGroup);
            }

            if (!string.IsNullOrEmpty(connector.RevertTransitionEventName))
            {
                var transitionGroup = new MenuGroup(connector.RevertTransitionEventName, connector.RevertTransitionEventName);

                transitionGroup.Add(new MenuAction("Edit", "Edit", null, EditRevertTransition));
                transitionGroup.Add(new MenuAction("Remove", "Remove", null, RemoveRevertTransition));

                this.Items.Add(transitionGroup);
            }
        }

        private void AddNoFoundMenuItem()
        {
            // The handler does nothing, so the entry is purely informational.
            this.Items.Add(new MenuAction("NoTransitions", "No suggested transitions.", null, (sender, e) => { }));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Copies the chosen transition onto the connector's forward fields inside one transaction,
        /// so a single undo reverts every assignment.
        /// </summary>
        private void TransitionSelected(object sender, MenuActionEventArgs e)
        {
            var option = (MenuAction)sender;

            var connector = (Connector)this.AssociatedModels.First();

            var sceneTransition = (SceneTransition)option.Data;

            using (var transaction = this._services.UndoRedoServices.BeginTransaction("AssociateTransitionToConnector"))
            {
                connector.TransitionSourceView = connector.Source.ContentView;
                connector.TransitionSourceState = sceneTransition.Source.Scene.Id;
                // A target step with no view is treated as using the source's view.
                connector.TransitionTargetView = connector.Target.ContentView ?? connector.Source.ContentView;
                connector.TransitionTargetState = sceneTransition.Target.Scene.Id;
                connector.TransitionEventName = sceneTransition.EventName;
                connector.TransitionTrigger = sceneTransition.Trigger;
                // A condition is stored as an XML string, and a missing condition is stored as an
                // empty string.
                connector.TransitionCondition = sceneTransition.Condition != null
                    ? DataXmlWriter.SaveToString(sceneTransition.Condition, null, null)
                    : string.Empty;

                // The target is filled first, so if only the source lacked a view it then takes
                // the target's view.
                if (connector.Target.ContentView == null)
                {
                    // if the target is not a view we can set the target to "same as"
                    connector.Target.ContentView = connector.Source.ContentView;
                    connector.Target.ContentState = connector.TransitionTargetState;
                }

                if (connector.Source.ContentView == null)
                {
                    // if the source is not a view we can set the source to "same as"
                    connector.Source.ContentView = connector.Target.ContentView;
                    connector.Source.ContentState = connector.TransitionSourceState;
                }

                transaction.CommitChanges();
            }
        }

        /// <summary>
        /// Stores the chosen transition as the connector's revert direction. Its source and target
        /// scenes are swapped into the forward state fields only when no forward transition is set
        /// yet. Example: a revert transition from scene B to scene A with no forward event gives
        /// TransitionSourceState A and TransitionTargetState B.
        /// </summary>
        private void RevertTransitionSelected(object sender, MenuActionEventArgs e)
        {
            var option = (MenuAction)sender;

            var connector = (Connector)this.AssociatedModels.First();

            var sceneTransition = (SceneTransition)option.Data;

            using (var transaction = this._services.UndoRedoServices.BeginTransaction("AssociateTransitionToConnector"))
            {
                if (string.IsNullOrEmpty(connector.TransitionEventName))
                {
                    connector.TransitionSourceView = connector.Source.ContentView;
                    connector.TransitionSourceState = sceneTransition.Target.Scene.Id;
                    connector.TransitionTargetView = connector.Target.ContentView ?? connector.Source.ContentView;
                    connector.TransitionTargetState = sceneTransition.Source.Scene.Id;
                }

                // The "same as" fill-in runs after the state fields are set, so it can copy
                // TransitionTargetState and TransitionSourceState into the steps.
                if (connector.Target.ContentView == null)
                {
                    // if the target is not a view we can set the target to "same as"
                    connector.Target.ContentView = connector.Source.ContentView;
                    connector.Target.ContentState = connector.TransitionTargetState;
                }

                if (connector.Source.ContentView == null)
                {
                    // if the source is not a view we can set the source to "same as"
                    connector.Source.ContentView = connector.Target.ContentView;
                    connector.Source.ContentState = connector.TransitionSourceState;
                }


                // The revert fields are always overwritten, even when a revert transition was
                // already associated.
                connector.RevertTransitionEventName = sceneTransition.EventName;
                connector.RevertTransitionTrigger = sceneTransition.Trigger;

                connector.RevertTransitionCondition = sceneTransition.Condition != null
                    ? DataXmlWriter.SaveToString(sceneTransition.Condition, null, null)
                    : string.Empty;

                transaction.CommitChanges();
            }
        }

        private void RemoveTransition(object sender, MenuActionEventArgs e)
        {
            var connector = (Connector)this.AssociatedModels.First();
            // The removal is delegated to the connector and wrapped in a named transaction, so it
            // can be undone.
            this._services.ExecuteInsideTransaction("RemoveTransitionToConnector", connector.RemoveAssociation);
        }

        private void EditTransition(object sender, MenuActionEventArgs e)
        {
            var connector = (Connector)this.AssociatedModels.First();

            // Rebuilds a reference from the stored forward fields and opens it in the target view,
            // where the transition was recorded.
            var reference = new SceneTransitionReference(connector.TransitionSourceState, connector.TransitionRoot,
                connector.TransitionTrigger, connector.TransitionEventName, connector.TransitionCondition, connector.TransitionTargetState);

            this._services.ActivateTransition(connector.TransitionTargetView, reference);
        }

        private void RemoveRevertTransition(object sender, MenuActionEventArgs e)
        {
            var connector = (Connector)this.AssociatedModels.First();
            this._services.ExecuteInsideTransaction("RemoveTransitionToConnector", connector.RemoveReverseAssociation);
        }

        private void EditRevertTransition(object sender, MenuActionEventArgs e)
        {
            var connector = (Connector)this.AssociatedModels.First();

            // Mirrors EditTransition with the directions reversed: it starts from
            // TransitionTargetState, ends at TransitionSourceState and opens in
            // TransitionSourceView.
            var reference = new SceneTransitionReference(connector.TransitionTargetState, connector.RevertTransitionRoot,
                connector.RevertTransitionTrigger, connector.RevertTransitionEventName, connector.RevertTransitionCondition, connector.TransitionSourceState);

            this._services.ActivateTransition(connector.TransitionSourceView, reference);
        }
        #endregion

    }
}
