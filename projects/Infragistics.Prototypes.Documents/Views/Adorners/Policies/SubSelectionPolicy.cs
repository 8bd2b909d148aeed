namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    using System.Collections.Generic;
    using Infragistics.Designers;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services;

    /// <summary>
    /// Represents a selection policy where the selected element is a specific type.
    /// </summary>
    /// <typeparam name="T">Type of data object to select.</typeparam>
    public class SubSelectionPolicy<T> : ItemPolicy
        where T : DataObject
    {
        private readonly DesignerServices _services;
        /// <summary>
        /// Holds either the shared empty array or a single-element array. The reference check
        /// against DataObject.EmptyDataObjects is what marks "nothing active".
        /// </summary>
        private DataObject[] _activeElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubSelectionPolicy{T}"/> class.
        /// </summary>
        /// <param name="services">Designer services.</param>
        public SubSelectionPolicy(DesignerServices services)
        {
            _services = services;
            _activeElement = DataObject.EmptyDataObjects;
        }

        /// <summary>
        /// Collection of policy items.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeElement; }
        }

        /// <summary>
        /// Designer services.
        /// </summary>
        public DesignerServices Services
        {
            get { return _services; }
        }

        /// <summary>
        /// Called when the policy is activated.
        /// </summary>
        protected override void OnActivated()
        {
            this.Services.SelectionServices.SubSelectionChanged += this.SubSelectionChanged;
            if (this.Services.SelectionServices.SubSelection is T)
            {
                // Takes the current sub-selection when activated, without raising a change
                // notification.
                _activeElement= new DataObject[] { this.Services.SelectionServices.SubSelection };
            }
            else
            {
                _activeElement = DataObject.EmptyDataObjects;
            }
        }

        /// <summary>
        /// Called when the policy is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            this.Services.SelectionServices.SubSelectionChanged -= this.SubSelectionChanged;
        }

        private void SubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            this.UpdateActiveItem();
        }

        /// <summary>
        /// Updates the active items and raises change notifications as necessary.
        /// </summary>
        protected void UpdateActiveItem()
        {
            // A sub-selection that is not of type T casts to null and clears the active element.
            var desicedItem = this.Services.SelectionServices.SubSelection as T;

            // Index 0 is only read when the array is not the empty one, and then it always holds
            // exactly one element. The same item reselected raises nothing.
            if (_activeElement != DataObject.EmptyDataObjects && _activeElement[0] == desicedItem)
            {
                return;
            }

            if (desicedItem != null)
            {
                // A new array is made for every change, so the old array passed in the event keeps
                // the previous item.
                var oldValue = _activeElement;
                _activeElement = new DataObject[] { desicedItem };
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeElement, oldValue));
            }
            else if (_activeElement != DataObject.EmptyDataObjects)
            {
                var oldValue = _activeElement;
                _activeElement = DataObject.EmptyDataObjects;
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeElement, oldValue));
            }
        }
    }
}
