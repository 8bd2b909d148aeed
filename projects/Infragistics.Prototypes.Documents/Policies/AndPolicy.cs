/*
 * Combines item policies so that an object counts as a policy item only while every child policy
 * reports it. Each child's PolicyItemsChanged feeds a per-object counter. An object is announced
 * as added when its counter reaches the number of children, and any decrement of a tracked counter
 * is announced as a removal. Activating or deactivating this policy does the same to every child,
 * and deactivation also clears the counters.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    public abstract class AndPolicy : ItemPolicy
    {
        private readonly ItemPolicy[] _policies;
        /// <summary>
        /// Number of children that have reported each object as added; entries are dropped when
        /// they fall to zero.
        /// </summary>
        private readonly Dictionary<DataObject, int> _counts;

        protected AndPolicy(params ItemPolicy[] policies)
        {
            _counts = new Dictionary<DataObject, int>();
            _policies = policies;

            for (int i = 0; i < _policies.Length; i++)
            {
                _policies[i].PolicyItemsChanged += OnPolicyItemsChanged;
            }            
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                // With two children, an object reported by only one has count 1 and is left out;
                // once both report it, its count is 2 and it appears.
                return _counts.Where(e => e.Value == _policies.Length).Select(e => e.Key);
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            for (int i = 0; i < _policies.Length; i++)
            {                
                // Children are activated with this policy's own container.
                _policies[i].Activate(Container);
            }
        }

        protected override void OnDeactivated()
        {
            for (int i = 0; i < _policies.Length; i++)
            {
                _policies[i].Deactivate();
            }
            Clear();
            base.OnDeactivated();
        }

        private void OnPolicyItemsChanged(object sender, PolicyItemsChangedEventArgs args)
        {
            List<DataObject> itemsAdded = null;
            foreach (DataObject obj in args.ItemsAdded)
            {
                if (Add(obj))
                {
                    if (itemsAdded == null)
                    {
                        itemsAdded = new List<DataObject>();
                    }
                    itemsAdded.Add(obj);
                }                
            }
            {
                List<DataObject> itemsRemoved = null;
                foreach (DataObject obj in args.ItemsRemoved)
                {
                    if (Remove(obj))
                    {
                        if (itemsRemoved == null)
                        {
                            itemsRemoved = new List<DataObject>();
                        }
                        itemsRemoved.Add(obj);
                    }
                }

                if (itemsAdded != null || itemsRemoved != null)
                {
                    // An event is raised only when something changed, with an empty set standing
                    // in for the side that did not.
                    OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, (IEnumerable<DataObject>)itemsAdded ?? DataObject.EmptyDataObjects, (IEnumerable<DataObject>)itemsRemoved ?? DataObject.EmptyDataObjects));
                }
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
            // True only on the step that reaches the child count, so with two children the first
            // add of X returns false and the second returns true.
            return count == _policies.Length;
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
                }
                else
                {
                    _counts[obj] = count;
                }
                // Any tracked object is reported as removed, whether or not its count had reached
                // the child count.
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Convenience form for exactly two child policies.
    /// </summary>
    public class AndPolicy<TPolicyA, TPolicyB> : AndPolicy
        where TPolicyA : ItemPolicy
        where TPolicyB : ItemPolicy
    {
        public AndPolicy(TPolicyA policyA, TPolicyB policyB)
            : base(policyA, policyB)
        {
        }
    }
}
