/*
 * Toggles highlighting of controls that trigger scene transitions. Enabling subscribes to undo
 * transaction, edited state, transition, scene document, visual tree and active layer events, then
 * highlights every trigger control in the active content. Disabling unsubscribes and clears all
 * highlights. Layer and edited-state changes rebuild the whole set, while transition,
 * command-collection and visual-tree changes adjust single controls. Visual-tree changes made
 * inside an undo transaction are buffered and applied when it ends.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class InteractionsHighlightServices
    {
        private readonly InteractionsHighlightPolicy _policy;
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Visual-tree adds and removes seen during an undo transaction, replayed and emptied in
        /// OnTransactionEnded.
        /// </summary>
        private readonly DifferenceSet<DataObject> _addedRemoved;

        /// <summary>
        /// Also checked by every handler, so events arriving while highlighting is off change
        /// nothing.
        /// </summary>
        private bool _isHighlightAll;

        public InteractionsHighlightServices(InteractionsHighlightPolicy policy, ViewDesignerServices services)
        {
            _policy = policy;
            _services = services;

            _addedRemoved = new DifferenceSet<DataObject>();
        }


        public bool IsHighlightingTransitions { get { return _isHighlightAll; } }

        public void EnableHighlightTransitions()
        {
            // Repeated calls do nothing, and analytics is tracked only when highlighting actually
            // turns on.
            if (!IsHighlightingTransitions)
            {
                RegisterToTransitionsChanges();
                HighlightAllPrivate();
                _isHighlightAll = true;

                AnalyticsTracker.Track(AnalyticsTracker.CViewDesigner, 
                    AnalyticsTracker.ATurnOnInteractionHighlight);
            }
        }

        public void DisableHighlightTransitions()
        {
            if (IsHighlightingTransitions)
            {
                UnregisterToTransitionsChanges();
                ClearAllPrivate();
                _isHighlightAll = false;
            }
        }


        private void HighlightAllPrivate()
        {
            _policy.ActivateOnly(GetAllTriggerObjects());
        }

        private void ClearAllPrivate()
        {
            _policy.DeactivateAll();
        }

        private IEnumerable<DataObject> GetAllTriggerObjects()
        {
            // A lazy iterator, evaluated whenever the policy consumes it. A control qualifies when
            // it belongs to a view, the last Content yielded by VisualAncestors is the layer
            // manager's active content, and it has at least one active transition.
            IEnumerable<Control> scene =
                _services.SceneEditorServices.SceneViewDocument.GetObjects().OfType<Control>();
            foreach (Control control in scene.Where(e => e.OwnerView != null))
            {
                Content topLevelContent =
                    control.VisualAncestors<Content>().LastOrDefault();

                if (topLevelContent == _services.LayerManager.ActiveContent
                    && _services.SceneEditorServices.GetActiveTransitions(control).Any())
                {
                    yield return control;
                }
            }
        }

        private Control GetTriggerObject(SceneTransition transition)
        {
            // Null when the transition has no trigger object or the resolved trigger is not a
            // Control, so callers skip it.
            if (transition.TriggerObject != null)
            {
                var visualObject = _services.SceneEditorServices.ResolveTrigger(transition, null, false) as Control;
                if (visualObject != null)
                {
                    return visualObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Each subscription here has a matching unsubscription in UnregisterToTransitionsChanges,
        /// and the two must stay in step.
        /// </summary>
        private void RegisterToTransitionsChanges()
        {
            _services.UndoRedoServices.Ended += OnTransactionEnded;

            _services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
            _services.SceneEditorServices.TransitionAdded += OnTransitionAdded;
            _services.SceneEditorServices.TransitionRemoved += OnTransitionRemoved;
            _services.SceneEditorServices.SceneViewDocument.CollectionChanged += SceneDocumentCollectionChanged;
            _services.ModelViewServices.ModelAddedToVisualTree += OnModelAddedToVisualTree;
            _services.ModelViewServices.ModelRemovedFromVisualTree += OnModelRemovedFromVisualTree;

            _services.LayerManager.ActiveLayerChanged += OnActiveLayerChanged;
        }

        private void UnregisterToTransitionsChanges()
        {
            _services.UndoRedoServices.Ended -= OnTransactionEnded;

            _services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
            _services.SceneEditorServices.TransitionAdded -= OnTransitionAdded;
            _services.SceneEditorServices.TransitionRemoved -= OnTransitionRemoved;
            // The collection-changed handler is detached only while the scene document is not
            // disposed.
            if (_services.SceneEditorServices.SceneViewDocument.IsDisposed == false)
            {
                _services.SceneEditorServices.SceneViewDocument.CollectionChanged -= SceneDocumentCollectionChanged;
            }
            _services.ModelViewServices.ModelAddedToVisualTree -= OnModelAddedToVisualTree;
            _services.ModelViewServices.ModelRemovedFromVisualTree -= OnModelRemovedFromVisualTree;

            _services.LayerManager.ActiveLayerChanged -= OnActiveLayerChanged;
        }

        private void OnActiveLayerChanged(object sender, System.EventArgs e)
        {
            if (_isHighlightAll)
            {
                // A layer change recomputes the whole trigger set for the new active content.
                _policy.ActivateOnly(GetAllTriggerObjects());
            }
        }

        private void OnEditedStateChanged(object sender, System.EventArgs e)
        {
            if (_isHighlightAll)
            {
                _policy.ActivateOnly(GetAllTriggerObjects());
            }
        }

        private void OnTransitionAdded(object sender, SceneTransitionEventArgs e)
        {
            SceneTransition transition = e.Transition;
            // The trigger is resolved to a Control first. TransitionAdded and TransitionRemoved
            // are shared with the command-collection handler.
            var triggerObject = GetTriggerObject(transition);
            TransitionAdded(triggerObject);
        }

        private void TransitionAdded(DataObject triggerObject)
        {
            // A null trigger from an unresolved transition is ignored.
            if (_isHighlightAll && triggerObject != null)
            {
                _policy.Activate(triggerObject);
            }
        }

        private void OnTransitionRemoved(object sender, SceneTransitionEventArgs e)
        {
            SceneTransition transition = e.Transition;
            var triggerObject = GetTriggerObject(transition);
            TransitionRemoved(triggerObject);
        }

        private void TransitionRemoved(DataObject triggerObject)
        {
            // A trigger that still has active transitions stays highlighted.
            if (_isHighlightAll && triggerObject != null && !_services.SceneEditorServices.GetActiveTransitions((ViewElement)triggerObject).Any())
            {
                _policy.Deactivate(triggerObject);
            }
        }

        private void SceneDocumentCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            // Only changes to IDataEventCommand collections held by a DataEventCommandProperty of
            // a ViewElement matter. Removal is checked first, so a change carrying both old and
            // new items is handled as a removal. Additions count only when the control belongs to
            // a view.
            var collection = sender as DataCollection<IDataEventCommand>;
            if (collection==null)
            {
                return;
            }
            if (!(collection.OwnerProperty is DataEventCommandProperty))
            {
                return;
            }
            var control = collection.OwnerObject as ViewElement;
            if (control != null)
            {
                if (e.OldItems != null && e.OldItems.Length > 0)
                {
                    TransitionRemoved(collection.OwnerObject);
                }
                else
                {
                    if (e.NewItems != null && e.NewItems.Length > 0 
                        && control.OwnerView!=null)
                    {
                        TransitionAdded(collection.OwnerObject);
                    } 
                }
            }
        }

        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // Buffered additions are applied before removals, then the buffer is emptied for the
            // next transaction.
            _addedRemoved.Added.ForEach(ProcessAddedObject);
            _addedRemoved.Removed.ForEach(ProcessRemovedObject);
            _addedRemoved.Clear();
        }

        private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            if (_isHighlightAll)
            {
                // Inside a transaction the object is only recorded, so the active-transition check
                // runs once the transaction has ended.
                if (_services.UndoRedoServices.IsTransactionInProgress)
                {
                    _addedRemoved.Add(e.DataObject);
                }
                else
                {
                    ProcessAddedObject(e.DataObject);
                }
            }
        }

        private void OnModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            if (_isHighlightAll)
            {
                if (_services.UndoRedoServices.IsTransactionInProgress)
                {
                    _addedRemoved.Remove(e.DataObject);
                }
                else
                {
                    ProcessRemovedObject(e.DataObject);
                }
            }
        }

        private void ProcessAddedObject(DataObject dataObject)
        {
            if (_isHighlightAll)
            {
                var viewOwner = dataObject as ViewElement;
                // Objects that are not ViewElements, or that have no active transition, stay
                // unhighlighted.
                if (viewOwner != null && _services.SceneEditorServices.GetActiveTransitions(viewOwner).Any())
                {
                    _policy.Activate(viewOwner);
                }
            }
        }

        private void ProcessRemovedObject(DataObject dataObject)
        {
            if (_isHighlightAll)
            {
                // Removal deactivates without checking transitions, since the object has left the
                // visual tree.
                _policy.Deactivate(dataObject);
            }
        }
    }
}
