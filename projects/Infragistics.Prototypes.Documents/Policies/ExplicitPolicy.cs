using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Abstract <see cref="ItemPolicy"/> that allows activating and deactivating
    /// on specified target <see cref="DataObject"/>.
    /// </summary>
    /// <seealso cref="PolicyItemsChanged"/>
    /// <seealso cref="PolicyItems"/>
    /// <seealso cref="ItemPolicy"/>
    public abstract class ExplicitPolicy : Designers.ItemPolicy
    {
        #region Members
        /// <summary>
        /// The single targeted item; null means the policy is inactive, so PolicyItems yields at
        /// most this one item.
        /// </summary>
        DataObject _item;
        #endregion Members

        #region Properties

        /// <summary>
        /// Returns a value within whether there are any targeted for this policy items.
        /// </summary>
        public virtual bool HasActiveItems
        {
            get { return _item != null; }
        }

        /// <summary>
        /// Gets the policy items
        /// <see cref="DataObject"/>s on which this policy was applied to.
        /// </summary>
        /// <remarks>Usually the implementation returns one single item declared in <see cref="Item"/></remarks>
        public override IEnumerable<Models.Data.DataObject> PolicyItems
        {
            get { if (_item != null) yield return _item; }
        }

        /// <summary>
        /// Gets the single policy item
        /// <see cref="DataObject"/> on which this policy was applied to.
        /// </summary>
        public DataObject Item
        {
            get { return _item; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Activate the policy on the given
        /// <see cref="DataObject"/> item.
        /// </summary>
        /// <param name="obj"></param>
        public virtual void ActivateOnItem(DataObject obj)
        {
            // Normalize to the virtual object first so the stored item and the comparison use the
            // same form; activating on the current item again raises no event.
            obj = VirtualElement.GetVirtual(obj);
            if (obj != null && _item != obj)
            {
                var oldObject = _item;
                // The new item is stored before raising so handlers reading Item or PolicyItems
                // see the new target; the old item is reported as removed, or an empty array when
                // there was none.
                _item = obj;
                OnPolicyItemsChanged(new Designers.PolicyItemsChangedEventArgs(this, new DataObject[] { _item },
                    oldObject != null ? new DataObject[] { oldObject } : DataObject.EmptyDataObjects));
            }
        }

        /// <summary>
        /// Deactivates any active policy items
        /// <see cref="DataObject"/>.
        /// </summary>
        public virtual void DeactivateCurrentItem()
        {
            DeactivateOnItem(_item);
        }

        private void DeactivateOnItem(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);
            // Only the current item can be deactivated; any other object changes nothing and
            // raises no event.
            if (obj != null && _item == obj)
            {
                var oldObject = _item;
                _item = null;
                OnPolicyItemsChanged(new Designers.PolicyItemsChangedEventArgs(this,
                    DataObject.EmptyDataObjects, new DataObject[] { oldObject }));
            }
        }

        #endregion Methods

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ExplicitPolicy"/> class.
        /// </summary>
        protected ExplicitPolicy()
        {
        }
        #endregion Constructors
    }
}
