namespace Infragistics.Prototypes.Documents.Policies
{
    using System.Collections.Generic;
    using Infragistics.Designers;
    using Infragistics.Models.Data;

    /// <summary>
    /// A logical 'Or' policy. An item will be part of the policy when either of the underlying policies contain it.
    /// </summary>
    public abstract class OrPolicy : ItemPolicy
    {
        /// <summary>
        /// The number of inner policies currently holding each element; an element belongs to this
        /// policy while its count is above zero.
        /// </summary>
        private readonly ItemPolicy[] _policies;
        private readonly Dictionary<DataObject, int> _counts;

        /// <summary>
        /// Creates a new instance of <see cref="OrPolicy"/>.
        /// </summary>
        protected OrPolicy(params ItemPolicy[] policies)
        {
            _counts = new Dictionary<DataObject, int>();
            _policies = policies;
            for (int i = 0; i < _policies.Length; i++)
            {
                // Subscribed for the whole lifetime, not only while active, so inner changes are
                // counted even while inactive.
                _policies[i].PolicyItemsChanged += OnPolicyItemsChanged;
            }
        }

        /// <summary>
        /// Returns the items to which the policy currently applies.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _counts.Keys; }
        }

        /// <summary>
        /// Invoked when the policy is activated.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            for (int i = 0; i < _policies.Length; i++)
            {
                _policies[i].Activate(Container);
            }
        }

        /// <summary>
        /// Invoked when the policy is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            for (int i = 0; i < _policies.Length; i++)
            {
                _policies[i].Deactivate();
            }
            // The counts are cleared after the inner policies deactivate, so whatever they report
            // on deactivation is dropped.
            Clear();
            base.OnDeactivated();
        }

        private void OnPolicyItemsChanged(object sender, PolicyItemsChangedEventArgs args)
        {
            List<DataObject> addedModels = null;
            // Only the first policy to add an element makes it new. If A and B both add X, the
            // count goes 1 then 2 and X is reported once.
            foreach (DataObject obj in args.ItemsAdded)
            {
                if (Add(obj))
                {
                    if (addedModels == null)
                    {
                        addedModels = new List<DataObject>();
                    }

                    addedModels.Add(obj);
                }
            }

            List<DataObject> removedModels = null;
            foreach (DataObject obj in args.ItemsRemoved)
            {
                // An element is reported removed only when its last holder drops it. With a count
                // of 2 one removal leaves 1 and reports nothing.
                if (Remove(obj))
                {
                    if (removedModels == null)
                    {
                        removedModels = new List<DataObject>();
                    }

                    removedModels.Add(obj);
                }
            }

            // No notification is raised when every change was absorbed by the counts.
            if (addedModels != null || removedModels != null)
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, addedModels ?? (IList<DataObject>)DataObject.EmptyDataObjects, removedModels ?? (IList<DataObject>)DataObject.EmptyDataObjects));                
            }
        }

        private void Clear()
        {
            _counts.Clear();
        }

        private bool Add(DataObject obj)
        {
            int count;
            if (_counts.TryGetValue(obj, out count))
            {
                count++;
            }
            else
            {
                count = 1;
            }
            _counts[obj] = count;
            // True only on the change from absent to present.
            return count == 1;
        }

        private bool Remove(DataObject obj)
        {
            int count;
            if (_counts.TryGetValue(obj, out count))
            {
                count--;
                if (count == 0)
                {
                    _counts.Remove(obj);
                    return true;
                }
                _counts[obj] = count;
                return false;
            }
            // Removing an element that was never counted leaves the counts unchanged and returns
            // false.
            return false;
        }
    }

    /// <summary>
    /// A logical 'Or' policy. An item will be part of the policy when either of the underlying policies contain it.
    /// </summary>
    public class OrPolicy<TPolicyA, TPolicyB> : OrPolicy
        where TPolicyA : ItemPolicy
        where TPolicyB : ItemPolicy
    {
        /// <summary>
        /// Creates a new instance of <see cref="OrPolicy{TPolicyA, TPolicyB}"/>.
        /// </summary>
        public OrPolicy(TPolicyA policyA, TPolicyB policyB)
            : base(policyA, policyB)
        {
        }
    }
}
