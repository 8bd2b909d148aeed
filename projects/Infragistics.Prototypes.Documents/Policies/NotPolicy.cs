namespace Infragistics.Prototypes.Documents.Policies
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Designers;
    using Infragistics.Designers.Services;
    using Infragistics.Models.Data;

    /// <summary>
    /// This policy applies to all of models that the inner policy does not.
    /// </summary>
    public class NotPolicy<T> : ItemPolicy where T : ItemPolicy
    {
        private readonly T _policy;
        private readonly IModelServices _modelServices;

        /// <summary>
        /// Creates a new instance of <see cref="NotPolicy{T}"/>.
        /// </summary>
        /// <param name="policy">The inner policy.</param>
        /// <param name="modelServices">The model services of the document.</param>
        public NotPolicy(T policy, IModelServices modelServices)
        {
            // The subscription from the constructor is replaced by the one in OnActivated, so each
            // inner change is handled once while active.
            _policy = policy;
            _policy.PolicyItemsChanged += OnPolicyItemsChanged;
            _modelServices = modelServices;
        }

        /// <summary>
        /// Returns the items to which the underlying policy currently does not apply.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            // Computed anew on each read: every model of the document minus the inner policy's
            // items, so the cost grows with document size.
            get { return _modelServices.FindAllItemsOfType<DataObject>().Except(_policy.PolicyItems); }
        }

        /// <summary>
        /// Invoked when the policy is activated.
        /// </summary>
        /// <param name="container">The container in which the policy is activated.</param>
        protected override void OnActivated(IContainerServices container)
        {
            base.OnActivated();
            // The inner policy is activated here so its items are tracked while this policy
            // depends on them.
            _policy.Activate(container);
            _policy.PolicyItemsChanged -= OnPolicyItemsChanged;
            _policy.PolicyItemsChanged += OnPolicyItemsChanged;
            _modelServices.ModelAttached += OnModelAttached;
            _modelServices.ModelDetached += OnModelDetached;
        }

        /// <summary>
        /// Invoked when the policy is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            _policy.Deactivate();
            _policy.PolicyItemsChanged -= OnPolicyItemsChanged;
            _modelServices.ModelAttached -= OnModelAttached;
            _modelServices.ModelDetached -= OnModelDetached;
            base.OnDeactivated();
        }

        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            // A model the inner policy already covers is not part of this policy, so its attach is
            // not reported.
            if (!_policy.PolicyItems.Contains(e.Object))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { e.Object }, DataObject.EmptyDataObjects));
            }
        }

        private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            // A detached model is reported removed only if this policy counted it.
            if (!_policy.PolicyItems.Contains(e.Object))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { e.Object }));
            }
        }

        private void OnPolicyItemsChanged(object sender, PolicyItemsChangedEventArgs args)
        {
            // Added and removed are swapped: an item the inner policy gains leaves this policy,
            // and one it loses joins it.
            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, args.ItemsRemoved, args.ItemsAdded));
        }
    }
}
