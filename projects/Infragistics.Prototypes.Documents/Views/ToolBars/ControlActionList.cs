/*
 * Shows the editor actions available for one tree node's model: a templated control that starts
 * collapsed and has a title visibility switch, and a view model that keeps two observable lists,
 * one for actions specific to the element and one for general actions. Binding subscribes to the
 * scene editor's edited-state change and to the model's property changes, then builds the lists;
 * unbinding removes both subscriptions and unloads every action. Each rebuild first unloads all
 * previously loaded actions, then, unless the element is locked, asks the edit-actions service for
 * new ones and loads each against the model. An action's Load result decides whether it is listed,
 * and the callback it receives lets it ask to be loaded again later.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Models.Data;
    using Infragistics.Models.Injection;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using System.Collections.ObjectModel;
    using Infragistics.Prototypes.Model.Views;
    using System.Collections.Generic;
    using System;

    public class ControlActionList : System.Windows.Controls.Control
    {
        /// <summary>
        /// Defaults to Visible, so the title shows unless a binding or setter hides it.
        /// </summary>
        public static readonly DependencyProperty TitleVisibilityProperty = DependencyProperty.Register("TitleVisibility", typeof(Visibility), typeof(ControlActionList), new PropertyMetadata(Visibility.Visible));

        public ControlActionList()
        {
            DefaultStyleKey = typeof(ControlActionList);
            // Starts collapsed, and nothing in this class makes it visible again.
            Visibility = System.Windows.Visibility.Collapsed;
        }

        public Visibility TitleVisibility
        {
            get { return (Visibility)GetValue(TitleVisibilityProperty); }
            set { SetValue(TitleVisibilityProperty, value); }
        }
    }

    public class ControlActionListViewModel : ViewModelBase
    {
        private readonly ViewDesignerServices _services;
        private readonly DataObjectTreeNode _element;
        /// <summary>
        /// Holds every action the service handed out in the current rebuild, including those whose
        /// Load returned false and so appear in neither visible list, so each one can still be
        /// unloaded on the next clear.
        /// </summary>
        private readonly List<IEditorAction> _loadedActions;
        private readonly ObservableCollection<IEditorAction> _controlSpecificActions;
        private readonly ObservableCollection<IEditorAction> _generalActions;

        public ControlActionListViewModel(ViewDesignerServices services, DataObjectTreeNode element)
        {
            _services = services;
            _element = element;
            _controlSpecificActions = new ObservableCollection<IEditorAction>();
            _generalActions = new ObservableCollection<IEditorAction>();
            _loadedActions = new List<IEditorAction>();
            // LayeringEnabled has no backing field and is read from the alignment services on each
            // get; this is the only place it is announced.
            RaisePropertyChanged("LayeringEnabled");
        }

        public bool HasActions
        {
            // Computed from the live collection counts, so the rebuild and LoadAction raise these
            // names explicitly after changing the collections.
            get { return ControlSpecificActions.Count > 0 || GeneralActions.Count > 0; }
        }

        public bool LayeringEnabled
        {
            get { return _services.AlignmentServices.LayeringEnabledFor(_element.Model); }
        }

        public bool HasControlSpecificActions
        {
            get { return ControlSpecificActions.Count > 0; }
        }

        public bool HasControlGeneralActions
        {
            get { return GeneralActions.Count > 0; }
        }

        public ObservableCollection<IEditorAction> ControlSpecificActions
        {
            get { return _controlSpecificActions; }
        }

        public ObservableCollection<IEditorAction> GeneralActions
        {
            get { return _generalActions; }
        }

        protected override void OnBind()
        {
            base.OnBind();
            // These subscriptions are mirrored in OnUnbind; the rebuild right after them fills the
            // lists for the current state.
            _services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
            _element.Model.PropertyChanged += OnElementPropertyChanged;
            UpdateActionsForElement();
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();
            _services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
            _element.Model.PropertyChanged -= OnElementPropertyChanged;
            ClearActionsForElement();
        }

        private void OnElementPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only lock and visibility changes trigger a rebuild; any other model property change
            // leaves the lists as they are.
            if (e.Property == ControlExtensions.LockedExtensionProperty || e.Property == Infragistics.Prototypes.Model.Views.Control.IsVisibleProperty)
            {
                UpdateActionsForElement();
            }
        }

        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            UpdateActionsForElement();
        }

        private void ClearActionsForElement()
        {
            if (_loadedActions != null)
            {
                // Unload is called on each action before the tracking list is emptied, then both
                // visible collections are cleared.
                for (int i = 0; i < _loadedActions.Count; i++)
                {
                    _loadedActions[i].Unload();
                }
                _loadedActions.Clear();
            }

            _controlSpecificActions.Clear();
            _generalActions.Clear();
        }

        private void UpdateActionsForElement()
        {
            ClearActionsForElement();
            // Raised after clearing, so bindings see the empty state even when a locked element
            // returns early below.
            RaisePropertyChanged("HasActions");
            RaisePropertyChanged("HasControlSpecificActions");
            RaisePropertyChanged("HasControlGeneralActions");

            // A locked element keeps both lists empty until it is unlocked, which raises a
            // property change and rebuilds.
            if (ControlExtensions.GetLocked(_element.Model))
                return;

            // Specific actions are requested for the model and general ones without an element;
            // each is tracked before loading so it is unloaded later even if Load rejects it.
            foreach (var action in _services.EditActionsServices.GetSpecificActions(_element.Model))
            {
                _loadedActions.Add(action);
                LoadAction(action, _controlSpecificActions);
            }
            foreach (var action in _services.EditActionsServices.GetGeneralActions())
            {
                _loadedActions.Add(action);
                LoadAction(action, _generalActions);
            }
        }

        private void LoadAction(IEditorAction action, ObservableCollection<IEditorAction> actions)
        {
            // Load gets the model, the execution callback and a reload callback that reruns this
            // method for the same action and list, so an action can add or remove itself without a
            // full rebuild; true adds it once, since Contains stops duplicates on reload, and
            // false removes it.
            if (action.Load(_element.Model, NotifyActionExecuted, x =>
                                                                      {
                                                                          LoadAction(action, actions);
                                                                      }))
            {
                if (!actions.Contains(action))
                {
                    actions.Add(action);
                }
            }
            else
            {
                actions.Remove(action);
            }
            // Raised after every single load, including loads requested through the reload
            // callback.
            RaisePropertyChanged("HasActions");
            RaisePropertyChanged("HasControlSpecificActions");
        }

        private void NotifyActionExecuted()
        {
            // With no subscribers the execution notice is dropped.
            if (ActionExcecuted != null)
                this.ActionExcecuted(this, EventArgs.Empty);
        }

        public event EventHandler ActionExcecuted;
    }
}
