using System;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    /// <summary>
    /// Tracks selected containers with no children, except layers and lists. It reports them all
    /// removed during an interactive operation.
    /// </summary>
    public class EmptyContainerAdornerPolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Each container appears at most once, because ActivateOnItem and DeactivateOnItem check
        /// membership first.
        /// </summary>
        private readonly List<DataObject> _activeContainers = new List<DataObject>();

        //Layer - exclude Layers from the functionality of this policy - no focus should be drawn around them
        //List - exclude List from the functionality of this policy - no focus should be drawn around them
        private readonly List<Type> _excludeContentTypes = new List<Type> { typeof(Layer),
                                                                            typeof(Infragistics.Prototypes.Model.Views.Controls.List)};


        public EmptyContainerAdornerPolicy(ViewDesignerServices viewServices)
        {
            _services = viewServices;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeContainers; }
        }

        /// <summary>
        /// Deactivates this policy for the specified model.
        /// </summary>
        /// <param name="item">The model for which the policy will be deactivated.</param>
        public void DeactivateOnItem(DataObject item)
        {
            // Items not tracked are ignored, so no removal event is raised for them.
            if (_activeContainers.Contains(item) == false)
                return;

            _activeContainers.Remove(item);

            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { item }));
        }

        /// <summary>
        /// Activates this policy for the specified model.
        /// </summary>
        /// <param name="item">The model for which the policy will be activated.</param>
        public void ActivateOnItem(DataObject item)
        {
            // A container already tracked raises no second event.
            if (_activeContainers.Contains(item))
                return;

            _activeContainers.Add(item);

            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { item }, DataObject.EmptyDataObjects));
        }

        protected override void OnActivated()
        {
            // There is no initial scan. Containers already selected at activation are not adorned
            // until the selection changes.
            _services.SelectionServices.SelectionChanged += SelectionChanged;
            _services.InteractiveOperationHelper.OperationBegan += InteractiveOperationBegan;
            _services.InteractiveOperationHelper.OperationEnded += InteractiveOperationEnded;
        }

        protected override void OnDeactivated()
        {
            _services.SelectionServices.SelectionChanged -= SelectionChanged;
            _services.InteractiveOperationHelper.OperationBegan -= InteractiveOperationBegan;
            _services.InteractiveOperationHelper.OperationEnded -= InteractiveOperationEnded;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //foreach added - activate adorners for each empty container
            foreach (DataObject removedModel in e.AddedItems)
            {
                // Despite its name, the loop variable holds newly selected items.
                IContainer addedContainer = removedModel as IContainer;

                // The exclusion matches the exact runtime type, so subclasses of Layer or List are
                // not excluded. Children are checked only at selection time. Adding children later
                // keeps the adorner until deselection.
                if (addedContainer != null && !_excludeContentTypes.Contains(removedModel.GetType()) && addedContainer.Children.Count == 0)
                {
                    ActivateOnItem(removedModel);
                }
            }

            //foreach removed - deactivate adorners
            foreach (DataObject unselectedModel in e.RemovedItems)
            {
                if (_activeContainers.Contains(unselectedModel))
                {
                    DeactivateOnItem(unselectedModel);
                }
            }

        }

        private void InteractiveOperationBegan(object sender, EventArgs e)
        {
            // All active containers are reported removed, but the list is kept so they return when
            // the operation ends.
            OnPolicyItemsChanged(
                new PolicyItemsChangedEventArgs(
                    this,
                    DataObject.EmptyDataObjects,
                    _activeContainers));
        }

        private void InteractiveOperationEnded(object sender, EventArgs e)
        {
            // Reports the current list as added again, including any selection changes made during
            // the operation.
            OnPolicyItemsChanged(
                new PolicyItemsChangedEventArgs(
                    this,
                    _activeContainers,
                    DataObject.EmptyDataObjects));
        }

    }
}
