/*
 * Shows the editor actions available for the selected tree node's model, and collapses itself
 * whenever none apply. It rebuilds the list when Element or DesignerServices changes, when the
 * template is applied, when the scene's edited state changes, or when the model's locked or
 * visibility property changes. Subscriptions are made on Loaded and removed on Unloaded. Each
 * rebuild unloads the previous actions, fetches every available action and loads each one, showing
 * only those whose Load succeeds; an action can later ask to be loaded again through the callback
 * it receives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Interactions;
using System.Collections;
using Infragistics.Prototypes;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ControlActionList : System.Windows.Controls.Control
    {
        #region DependencyProperties

        /// <summary>
        /// Replacing the services moves the EditedStateChanged subscription to the new instance and
        /// rebuilds the list.
        /// </summary>
        public static readonly DependencyProperty DesignerServicesProperty =
            DependencyProperty.Register(
                "DesignerServices",
                typeof(ViewDesignerServices),
                typeof(ControlActionList),
                new PropertyMetadata(OnServicesChanged));

        public static readonly DependencyProperty ElementProperty =
            DependencyProperty.Register(
                "Element",
                typeof(DataObjectTreeNode),
                typeof(ControlActionList),
                new PropertyMetadata(null, OnElementChanged));

        public static readonly DependencyProperty TitleVisibilityProperty =
          DependencyProperty.Register(
              "TitleVisibility",
              typeof(Visibility),
              typeof(ControlActionList),
              new PropertyMetadata(Visibility.Visible));

        #endregion

        public Visibility TitleVisibility
        {
            get { return (Visibility)this.GetValue(TitleVisibilityProperty); }
            set { this.SetValue(TitleVisibilityProperty, value); }
        }

        /// <summary>
        /// Starts collapsed; UpdateVisibility shows the control once at least one action loads.
        /// </summary>
        public ControlActionList()
        {
            this.Visibility = Visibility.Collapsed;
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnload;
        }

        /// <summary>
        /// The actions currently shown, bound as the ItemsSource, so LoadAction adding or removing
        /// one updates the list.
        /// </summary>
        private ObservableCollection<EditorAction> _currentActions;

        /// <summary>
        /// Every action fetched in the last rebuild, kept so ClearActions can unload all of them,
        /// including ones not shown.
        /// </summary>
        private List<EditorAction> _allActions;
        public ViewDesignerServices DesignerServices
        {
            get { return (ViewDesignerServices)this.GetValue(DesignerServicesProperty); }
            set { this.SetValue(DesignerServicesProperty, value); }
        }

        public DataObjectTreeNode Element
        {
            get { return (DataObjectTreeNode)this.GetValue(ElementProperty); }
            set { this.SetValue(ElementProperty, value); }
        }

        private ItemsControl _actionsControl;

        /// <summary>
        /// Before the template runs, UpdateActionsForElement only calls ApplyTemplate and returns;
        /// OnApplyTemplate then sets this flag and rebuilds.
        /// </summary>
        private bool _templateApplied;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._templateApplied = true;
            // The template must supply an ItemsControl named Actions; the rebuild assigns its
            // ItemsSource without a null check.
            this._actionsControl = (ItemsControl)this.GetTemplateChild("Actions");
            this.UpdateActionsForElement();
        }

        private static void OnServicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ControlActionList control = (ControlActionList)d;
            control.UpdateService((ViewDesignerServices)e.OldValue, (ViewDesignerServices)e.NewValue);
        }

        private static void OnElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ControlActionList control = (ControlActionList)d;
            control.UpdateElement((DataObjectTreeNode)e.OldValue, (DataObjectTreeNode)e.NewValue);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RegisterElement(this.Element);
            this.RegisterService(this.DesignerServices);
        }

        private void OnUnload(object sender, RoutedEventArgs e)
        {
            this.UnregisterElement(this.Element);
            this.UnregisterService(this.DesignerServices);
            this.UpdateActionsForElement();
        }

        private void UpdateElement(DataObjectTreeNode oldElement, DataObjectTreeNode newElement)
        {
            this.UnregisterElement(oldElement);
            this.RegisterElement(newElement);
            this.UpdateActionsForElement();
        }

        private void UpdateService(ViewDesignerServices oldService, ViewDesignerServices newService)
        {
            this.UnregisterService(oldService);
            this.RegisterService(newService);
            this.UpdateActionsForElement();
        }

        /// <summary>
        /// Removes the handler before adding it, so repeated registration from Loaded and from
        /// property changes leaves a single subscription.
        /// </summary>
        private void RegisterElement(DataObjectTreeNode element)
        {
            if (element != null)
            {
                this.UnregisterElement(element);
                element.Model.PropertyChanged += this.ElementPropertyChanged;
            }
        }

        private void UnregisterElement(DataObjectTreeNode element)
        {
            if (element != null)
            {
                element.Model.PropertyChanged -= this.ElementPropertyChanged;
            }
        }

        private void UnregisterService(ViewDesignerServices service)
        {
            if (service != null)
            {
                service.SceneEditorServices.EditedStateChanged -= this.OnEditedStateChanged;
            }
        }

        /// <summary>
        /// Same remove-then-add rule as RegisterElement, keeping one EditedStateChanged handler per
        /// service.
        /// </summary>
        private void RegisterService(ViewDesignerServices service)
        {
            if (service != null)
            {
                this.UnregisterService(service);
                service.SceneEditorServices.EditedStateChanged += this.OnEditedStateChanged;
            }
        }

        private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            this.UpdateActionsForElement();
        }

        /// <summary>
        /// Only changes to the locked extension or IsVisible trigger a rebuild; other property
        /// changes are ignored.
        /// </summary>
        private void ElementPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == ControlExtensions.LockedExtensionProperty ||
                e.Property == Infragistics.Prototypes.Model.Views.Control.IsVisibleProperty)
            {
                this.UpdateActionsForElement();
            }
        }

        private void UpdateVisibility()
        {
            this.Visibility = this._currentActions == null || this._currentActions.Count == 0
                                  ? Visibility.Collapsed
                                  : Visibility.Visible;
        }

        /// <summary>
        /// Passes itself as the reload callback, so an action can re-evaluate later. A successful
        /// Load adds the action once, thanks to the Contains check, and a failed one removes it.
        /// Visibility is refreshed after each call.
        /// </summary>
        private void LoadAction(EditorAction action)
        {
            if (action.Load(this.Element.Model, this.ActionExecuted, this.LoadAction))
            {
                if (!this._currentActions.Contains(action))
                {
                    this._currentActions.Add(action);
                }
            }
            else
            {
                this._currentActions.Remove(action);
            }
            this.UpdateVisibility();
        }

        /// <summary>
        /// Raised with empty arguments whenever a loaded action reports through its executed
        /// callback.
        /// </summary>
        public event EventHandler ActionExcecuted;

        private void ActionExecuted()
        {
            if (this.ActionExcecuted != null)
            {
                this.ActionExcecuted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Without services nothing happens. With a null Element no actions are fetched, the
        /// ItemsSource becomes null and the control collapses.
        /// </summary>
        private void UpdateActionsForElement()
        {
            if (this.DesignerServices == null)
            {
                return;
            }

            if (!this._templateApplied)
            {
                this.ApplyTemplate();
                return;
            }

            this.ClearActions();

            IEnumerable<EditorAction> actions = this.Element == null ? 
                null : this.DesignerServices.EditActionsServices.GetAllAvailableActions(this.Element.Model);

            if (actions != null)
            {
                this._allActions = new List<EditorAction>();
                this._currentActions = new ObservableCollection<EditorAction>();
                foreach (var action in actions)
                {
                    this._allActions.Add(action);
                    this.LoadAction(action);
                }
            }
            this._actionsControl.ItemsSource = this._currentActions;

            this.UpdateVisibility();
        }

        /// <summary>
        /// Calls Unload on every previously fetched action before dropping both lists and detaching
        /// the ItemsSource. It does nothing when no list exists yet.
        /// </summary>
        private void ClearActions()
        {
            if (this._allActions != null)
            {
                for (int i = 0; i < this._allActions.Count; i++)
                {
                    this._allActions[i].Unload();
                }
                this._allActions = null;
                this._actionsControl.ItemsSource = null;
                this._currentActions = null;
            }
        }
    }
}
