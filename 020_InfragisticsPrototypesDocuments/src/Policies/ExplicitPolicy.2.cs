using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// A policy that will apply itself only on an explicit item.
    /// </summary>
    public abstract class ExplicitPolicy : ItemPolicy
    {
        #region Fields

        private DataObject _item;

        #endregion

        /// <summary>
        /// Returns whether this policy has any active items. 
        /// Usually useful for ExplicitPolicies. They will report HasActiveItems false when they don't have an actually applied item.
        /// </summary>
        public virtual bool HasActiveItems { get { return _item != null; } }

        #region ItemPolicy Members

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                if (_item != null)
                {
                    yield return _item;
                }
            }
        }

        #endregion

        #region Methods

        public virtual void ActivateOnItem(DataObject obj)
        {
            //will only work on virtuals
            obj = obj.GetVirtual();
            // A null virtual or the item already active raises no change, so repeating the call
            // does nothing.
            if (obj != null && _item != obj)
            {
                DataObject previous = _item;
                _item = obj;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { _item },
                                                                     previous != null
                                                                         ? new[] { previous }
                                                                         : DataObject.EmptyDataObjects));
            }
        }

        /// <summary>
        /// Turns off the policy.
        /// </summary>
        public virtual void DeactivateCurrentItem()
        {
            DeactivateOnItem(_item);
        }


        private void DeactivateOnItem(DataObject obj)
        {
            //will only work on virtuals
            obj = obj.GetVirtual();
            // Only the current item can be removed; for any other object the call does nothing.
            if (obj != null && _item == obj)
            {
                DataObject previous = _item;
                _item = null;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { previous }));
            }
        }

        #endregion

    }
}
