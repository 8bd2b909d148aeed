namespace Infragistics.Prototypes.Documents.Policies
{
    using System.Collections.Generic;
    using Infragistics.Designers;
    using Infragistics.Designers.Services;
    using Infragistics.Models.Data;

    /// <summary>
    /// A policy that applies to a single selected <see cref="DataObject"/>.
    /// </summary>
    public partial class SingleSelectionPolicy<T> : ItemPolicy where T : DataObject
    {
        #region Member Variables

        private readonly DesignerServices _services;
        /// <summary>
        /// Either DataObject.EmptyDataObjects or a new one-element array, so a reference check
        /// against EmptyDataObjects tells whether anything is tracked.
        /// </summary>
        private DataObject[] _activeElement;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleSelectionPolicy{T}"/> class.
        /// </summary>
        /// <param name="services">The designer services.</param>
        public SingleSelectionPolicy(DesignerServices services)
        {
            _services = services;
            _activeElement = DataObject.EmptyDataObjects;
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Returns the items to which the policy currently applies. This set is calculated and maintained by the policy.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeElement; }
        }

        /// <summary>
        /// Returns the <see cref="DesignerServices"/> for the current view.
        /// </summary>
        public DesignerServices Services
        {
            get { return _services; }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Invoked when the policy is activated.
        /// </summary>
        protected override void OnActivated()
        {
            Services.SelectionServices.SelectionChanged += OnSelectionChanged;
            // The current selection is taken on activation without raising a notification; only
            // later changes are reported.
            T element = GetSelected();
            if (element != null)
            {
                _activeElement = new DataObject[] { element };
            }
            else
            {
                _activeElement = DataObject.EmptyDataObjects;
            }
        }
        #endregion //Methods

        /// <summary>
        /// Invoked when the policy is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            Services.SelectionServices.SelectionChanged -= OnSelectionChanged;
        }

        #region Methods

        /// <summary>
        /// The only selected element when it is a <typeparamref name="T"/>; otherwise null.
        /// </summary>
        protected virtual T GetSelected()
        {
            var selection = Services.SelectionServices;
            return selection.IsSingleSelection ? System.Linq.Enumerable.First(selection.Selection) as T : null;
        }

        /// <summary>
        /// Invoked when <see cref="IsEnabled"/> needs to be re-evaluated.
        /// </summary>
        /// <param name="element">The element to evaluate.</param>
        protected virtual bool IsEnabled(T element)
        {
            // Always true in this class, so every selected element of type T applies.
            return true;
        }

        /// <summary>
        /// Invoke when <see cref="IsEnabled"/> might have changed.
        /// </summary>
        /// <param name="element">The element whose enabled state may have changed.</param>
        protected void NotifyEnabledChanged(T element)
        {
            // re-evaluate the selected item because the element we are tracking may have gotten
            // enabled or disabled.
            UpdateActiveItem();
        }

        /// <summary>
        /// Re-evaluates the state of the policy.
        /// </summary>
        protected void UpdateActiveItem()
        {
            T element = GetSelected();

            // Leaves without notifying when the tracked element is still the one selected.
            if (_activeElement != DataObject.EmptyDataObjects && _activeElement[0] == element)
            {
                return;
            }

            // Replacing one element with another reports the new one added and the old one removed
            // in a single notification; starting from empty reports nothing removed.
            if (element != null)
            {
                DataObject[] removed = _activeElement;
                _activeElement = new DataObject[] { element };
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeElement, removed));
            }
            else if (_activeElement != DataObject.EmptyDataObjects)
            {
                DataObject[] removed = _activeElement;
                _activeElement = DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, removed));
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateActiveItem();
        }

        #endregion
    }

    /// <summary>
    /// A policy that applies to a single selected <see cref="DataObject"/>.
    /// </summary>
    public class SingleSelectionPolicy : SingleSelectionPolicy<DataObject>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleSelectionPolicy"/> class.
        /// </summary>
        /// <param name="services">The designer services.</param>
        public SingleSelectionPolicy(DesignerServices services)
            : base(services)
        {
        }

        #endregion //Constructor
    }
}
