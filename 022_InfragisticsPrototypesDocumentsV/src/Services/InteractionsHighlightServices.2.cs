/*
 * Highlights the controls that trigger scene transitions, in two modes. EnableHighlightTransitions
 * starts a persistent mode: it highlights every trigger on the active or annotations layer and
 * subscribes to scene, model-view and layer events so the set follows edits.
 * DisableHighlightTransitions unsubscribes and clears. While the persistent mode is on, the
 * one-off calls HighlightAll, Highlight, Clear and ClearAll do nothing, so ad-hoc highlighting
 * cannot disturb the persistent set. The _isHighlightAll flag is the state every event handler
 * checks before acting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class InteractionsHighlightServices
	{
		#region Fields

		private readonly InteractionsHighlightPolicy _policy;
		private readonly ViewDesignerServices _services;
        /// <summary>
        /// True from the end of EnableHighlightTransitions until DisableHighlightTransitions runs;
        /// event handlers act only while it is set.
        /// </summary>
        private bool _isHighlightAll;

        #endregion

		public InteractionsHighlightServices(InteractionsHighlightPolicy policy, ViewDesignerServices services)
		{
			_policy = policy;
			_services = services;
		}

        public bool IsHighlightingTransitions
	    {
            get { return _isHighlightAll; }
	    }

        /// <summary>
        /// A second call while enabled does nothing, so the handlers are never subscribed twice.
        /// </summary>
        public void EnableHighlightTransitions()
        {
            if (!IsHighlightingTransitions)
            {
                RegisterToTransitionsChanges();
                HighlightAllPrivate();
                _isHighlightAll = true;
            }
        }

	    /// <summary>
	    /// Only acts when enabled, so unsubscribing never runs without a matching subscription.
	    /// </summary>
	    public void DisableHighlightTransitions()
	    {
            if (IsHighlightingTransitions)
            {
                UnregisterToTransitionsChanges();
                ClearAllPrivate();
                _isHighlightAll = false;
            }
        }

        /// <summary>
        /// One-off highlight of the current triggers with no subscriptions, so it does not follow
        /// later transition changes.
        /// </summary>
        public void HighlightAll()
        {
            if (!IsHighlightingTransitions)
            {
                HighlightAllPrivate();
            }
        }

		public void Highlight(SceneTransition transition)
		{
			// Ignored in persistent mode; a transition whose trigger resolves to null is skipped.
			if (!IsHighlightingTransitions)
			{
				var triggerObject = GetTriggerObject(transition);
				if (triggerObject != null)
				{
					_policy.ActivateOnly((DataObject)GetTriggerObject(transition));
				}
			}
		}

        public void Clear(SceneTransition transition)
		{
            // Ignored in persistent mode so a single clear cannot remove a control from the
            // persistent set.
            if (!IsHighlightingTransitions)
            {
                Control triggerObject = GetTriggerObject(transition);
                if (triggerObject != null)
                {
                    _policy.Deactivate(triggerObject);
                }
            }
        }

        public void ClearAll()
        {
            if (!IsHighlightingTransitions)
            {
                ClearAllPrivate();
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

        /// <summary>
        /// Lazily yields, for each active transition, its trigger Control when that control lives
        /// on the active layer or the annotations layer. For example, a button on an inactive layer
        /// is skipped, which is why OnActiveLayerChanged rebuilds the set. Being an iterator, it
        /// only runs when the policy enumerates it.
        /// </summary>
        private IEnumerable<DataObject> GetAllTriggerObjects()
        {
            foreach (SceneTransition transition in _services.SceneEditorServices.GetActiveTransitions())
            {
                Control triggerObject = GetTriggerObject(transition);
                if (triggerObject != null)
                {
                    if (triggerObject.OwnerLayer == _services.LayerManager.ActiveLayer ||
                        triggerObject.OwnerLayer == _services.LayerManager.AnnotationsLayer)
                    {
                        yield return triggerObject;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the transition has no TriggerObject or when ResolveTrigger yields
        /// something that is not a Control.
        /// </summary>
        private Control GetTriggerObject(SceneTransition transition)
		{
			// If trigger object was deleted, return null.
            if (transition.TriggerObject != null)
			{
                var source = _services.SceneEditorServices.ResolveTrigger(transition, false) as Control;
                if (source != null)
                {
                    return source;
                }
			}
            return null;
		}

		/// <summary>
		/// Must stay paired with UnregisterToTransitionsChanges, handler for handler, or events
		/// keep firing into this object after highlighting is disabled.
		/// </summary>
		private void RegisterToTransitionsChanges()
		{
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
            _services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
			_services.SceneEditorServices.TransitionAdded -= OnTransitionAdded;
			_services.SceneEditorServices.TransitionRemoved -= OnTransitionRemoved;
			// The scene document may already be disposed when highlighting is turned off; in that
			// case its CollectionChanged subscription is left untouched.
			if (!_services.SceneEditorServices.SceneViewDocument.IsDisposed)
			{
				_services.SceneEditorServices.SceneViewDocument.CollectionChanged -= SceneDocumentCollectionChanged;
			}
            _services.ModelViewServices.ModelAddedToVisualTree -= OnModelAddedToVisualTree;
			_services.ModelViewServices.ModelRemovedFromVisualTree -= OnModelRemovedFromVisualTree;
            _services.LayerManager.ActiveLayerChanged -= OnActiveLayerChanged;
		}

		private void OnActiveLayerChanged(object sender, EventArgs e)
        {
            // Which triggers qualify depends on the active layer, so the whole set is rebuilt
            // rather than patched.
            if (_isHighlightAll)
            {
                _policy.ActivateOnly(GetAllTriggerObjects());
            }
        }

		private void OnEditedStateChanged(object sender, System.EventArgs e)
		{
            // Rebuilds the full set from the currently active transitions instead of adjusting
            // individual controls.
            if (_isHighlightAll)
		    {
                _policy.ActivateOnly(GetAllTriggerObjects());
		    }
		}

		private void OnTransitionAdded(object sender, SceneTransitionEventArgs e)
		{
			SceneTransition transition = e.Transition;

			// The trigger can be null here; TransitionAdded ignores it in that case.
			Control triggerObject = GetTriggerObject(transition);
			TransitionAdded(triggerObject);
		}

		private void TransitionAdded(DataObject triggerObject)
		{
			if (_isHighlightAll && triggerObject != null)
			{
				_policy.Activate(triggerObject);
			}
		}

		private void OnTransitionRemoved(object sender, SceneTransitionEventArgs e)
		{
			SceneTransition transition = e.Transition;

			Control triggerObject = GetTriggerObject(transition);
			TransitionRemoved(triggerObject);
		}

		private void TransitionRemoved(DataObject triggerObject)
		{
			// A control keeps its highlight while it still triggers another active transition. For
			// example, a button with two transitions stays highlighted after one of them is
			// removed, and loses it after the second.
			if (_isHighlightAll && triggerObject != null && !_services.SceneEditorServices.GetActiveTransitions((ViewElement)triggerObject).Any())
			{
				_policy.Deactivate(triggerObject);
			}
		}

		/// <summary>
		/// Reacts only to IDataEventCommand collections owned by a DataEventCommandProperty on a
		/// ViewElement. Removal is tested first, so a change carrying both old and new items counts
		/// as a removal. An addition counts only when the control already has an OwnerView.
		/// </summary>
		private void SceneDocumentCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			var dataObjectCollection = sender as DataCollection<IDataEventCommand>;
			if (dataObjectCollection == null)
			{
				return;
			}

			if (!(dataObjectCollection.OwnerProperty is DataEventCommandProperty))
			{
				return;
			}

			var control = dataObjectCollection.OwnerObject as ViewElement;

			if (control != null)
			{
				if (e.OldItems != null && ((object[])e.OldItems).Any())
				{
					TransitionRemoved(dataObjectCollection.OwnerObject);
				}
				else if (e.NewItems != null && ((object[])e.NewItems).Any() && control.OwnerView != null)
				{
					TransitionAdded(dataObjectCollection.OwnerObject);
				}
			}
		}

		/// <summary>
		/// Only ViewElements are considered; a null or empty transition list counts as no triggers,
		/// so such a control is not highlighted.
		/// </summary>
		private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
		{
			if (_isHighlightAll)
			{
			    var control = e.DataObject as ViewElement;
				if (control == null)
				{
					return;
				}

			    IEnumerable<SceneTransition> triggers = _services.SceneEditorServices.GetActiveTransitions(control);
				if (triggers != null && triggers.Any())
				{
					_policy.Activate(e.DataObject);
				}
			}
		}
		
		private void OnModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
		{
			// Deactivates any model leaving the visual tree without checking whether it was
			// highlighted.
			if (_isHighlightAll)
			{
				_policy.Deactivate(e.DataObject);
			}
		}
    }
}
