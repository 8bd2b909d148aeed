using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// An <see cref="ItemPolicy"/> that stops searching on the policy items on the first <see cref="ItemPolicy.PolicyItems"/> array
    /// with elements.
    /// </summary>
    public abstract class FirstPolicy : ItemPolicy
    {
        /// <summary>
        /// Order matters: earlier policies take precedence over later ones.
        /// </summary>
        private readonly ItemPolicy[] _policies;

        private DataObject _current;

        /// <summary>
        /// Creates a <see cref="FirstPolicy"/>
        /// </summary>
        /// <param name="policies">The <see cref="ItemPolicy"/> to search first.</param>
        protected FirstPolicy(params ItemPolicy[] policies)
        {
            _policies = policies;
            for (int index = 0; index < _policies.Length; index++)
            {
                _policies[index].PolicyItemsChanged += this.OnPolicyItemsChanged;
            }

            // PolicyItems yields at most one item, so SingleOrDefault cannot throw here; it is
            // null when every child is empty.
            _current = PolicyItems.SingleOrDefault();
        }

        /// <summary>
        /// Provides the <see cref="DataObject"/> for this item policy, from the first child item policy that has
        /// <see cref="DataObject"/> different to length zero.
        /// </summary>
        public sealed override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                for (int index = 0; index < _policies.Length; index++)
                {
                    // Only the first item of the first non-empty child is exposed, even if that
                    // child has several.
                    var policyItem = _policies[index].PolicyItems.FirstOrDefault();
                    // A child whose first item is null counts as empty.
                    if (policyItem != null)
                    {
                        yield return policyItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Activates the policy.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Every child is activated, not just the winning one, because a lower-priority child
            // has to be ready when the higher-priority one empties.
            for (int index = 0; index < _policies.Length; index++)
            {
                _policies[index].Activate(Container);
            }
        }

        /// <summary>
        /// Deactivates the policy.
        /// </summary>
        protected override void OnDeactivated()
        {
            for (int index = 0; index < _policies.Length; index++)
            {
                _policies[index].Deactivate();
            }

            base.OnDeactivated();
        }

        /// <summary>
        /// Handles the <see cref="ItemPolicy.PolicyItemsChanged"/>.
        /// </summary>
        /// <param name="sender">Source of the event invokation.</param>
        /// <param name="args">Event argument information.</param>
        private void OnPolicyItemsChanged(object sender, PolicyItemsChangedEventArgs args)
        {
            // Any child change recomputes the winner; an event is raised only if the exposed item
            // actually changes.
            DataObject newCurrent = PolicyItems.SingleOrDefault();
            if (_current != newCurrent)
            {
                // Reported as a swap of the single exposed item: the old one removed, the new one
                // added.
                DataObject removed = _current;
                _current = newCurrent;

                // We don't need such grained info as to what exactly was
                // removed
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this,
                                                  newCurrent != null ? new DataObject[] {newCurrent} : DataObject.EmptyDataObjects,
                                                  removed != null ? new DataObject[] {removed} : DataObject.EmptyDataObjects));
            }
        }
    }

        /// <summary>
    /// An <see cref="ItemPolicy"/> that stops searching on the first <see cref="ItemPolicy.PolicyItems"/> array
    /// with different than zero count.
    /// </summary>
    /// <typeparam name="TPolicyA">Type of the first policy that is to be consulted.</typeparam>
    /// <typeparam name="TPolicyB">Type of the second policy that is to be consulted if <typeparamref name="TPolicyA"/> had no items.</typeparam>
    public class FirstPolicy<TPolicyA, TPolicyB> : FirstPolicy
        where TPolicyA : ItemPolicy
        where TPolicyB : ItemPolicy
    {
        /// <summary>
        /// Creates a <see cref="FirstPolicy{TPolicyA,TPolicyB}"/>
        /// </summary>
        /// <param name="policyA">The <see cref="ItemPolicy"/> to search first.</param>
        /// <param name="policyB">The other <see cref="ItemPolicy"/> to search just in case policyA has empty arrays.</param>
        public FirstPolicy(TPolicyA policyA, TPolicyB policyB)
            : base(policyA, policyB)
        {
        }
    }    
}
