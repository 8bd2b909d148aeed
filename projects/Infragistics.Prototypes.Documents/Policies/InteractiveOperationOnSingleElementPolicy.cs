using Infragistics.Designers;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Turns on when an interactive operation is in progress and a single element exists in selection.
    /// </summary>
    /// <remarks>
    /// Design time elements will turn this policy on by default, however they may need to react to the interactive operations. If they don't, they will need to turn the policy off.
    /// </remarks>
    public abstract class InteractiveOperationOnSingleElementPolicy
        : ItemPolicy
    {
        private readonly DesignerServices _services;
        private DataObject _item;

        protected InteractiveOperationOnSingleElementPolicy(DesignerServices services)
        {
            _services = services;
        }

        protected abstract bool IsValidOperation(InteractiveOperationHelper helper);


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

        protected override void OnActivated()
        {
            base.OnActivated();

            // Operation events are only listened to while the policy is active, so an operation
            // that begins while it is inactive never captures an item.
            _services.InteractiveOperationHelper.OperationBegan += this.OperationBegan;
            _services.InteractiveOperationHelper.OperationEnded += this.OperationEnded;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            _services.InteractiveOperationHelper.OperationBegan -= this.OperationBegan;
            _services.InteractiveOperationHelper.OperationEnded -= this.OperationEnded;
        }


        void OperationEnded(object sender, System.EventArgs e)
        {
            if (this._item != null)
            {
                // Removal is announced before the field is cleared so listeners still receive the
                // item that was removed.
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { this._item }));
                this._item = null;
            }
        }

        void OperationBegan(object sender, System.EventArgs e)
        {
            // Multi-selection or an operation rejected by IsValidOperation leaves the policy empty
            // for that operation.
            if (this.IsValidOperation(_services.InteractiveOperationHelper) && _services.SelectionServices.Selection.Count == 1)
            {
                this._item = _services.SelectionServices.Selection.First();

                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { this._item }, DataObject.EmptyDataObjects));
            }
        }
    }
}
