/*
 * Tracks the single selected item while a move operation is in progress. When a move begins and
 * exactly one item is selected, the policy activates on that item, and it deactivates the current
 * item when any operation ends. Callers can also activate it directly and record whether a key was
 * pressed.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class MovePolicy : ExplicitPolicy
    {
        private readonly DesignerServices _services;

        public MovePolicy(DesignerServices services)
        {
            _services = services;
        }

        public bool IsKeyPressed { get; set; }

        /// <summary>
        /// Stores the flag before the base activation runs, so code triggered by activation can
        /// read it.
        /// </summary>
        public void ActivateOnItem(DataObject obj, bool isKeyPressed = false)
        {
            IsKeyPressed = isKeyPressed;
            base.ActivateOnItem(obj);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The helper's events are attached only while the policy is active and removed on
            // deactivation.
            _services.InteractiveOperationHelper.OperationBegan += OperationBegan;
            _services.InteractiveOperationHelper.OperationEnded += OperationEnded;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _services.InteractiveOperationHelper.OperationBegan -= OperationBegan;
            _services.InteractiveOperationHelper.OperationEnded -= OperationEnded;
        }

        protected bool IsValidOperation(InteractiveOperationHelper helper)
        {
            return helper.Operation == InteractiveOperation.Move;
        }

        private void OperationEnded(object sender, EventArgs e)
        {
            // Does not check the operation kind; the end of any operation drops the current item.
            DeactivateCurrentItem();
        }

        private void OperationBegan(object sender, EventArgs e)
        {
            // Activation from a gesture always clears the flag, so only a direct ActivateOnItem
            // call with true leaves it set.
            IsKeyPressed = false;
            // Empty or multi-item selections never activate, even during a move.
            if (IsValidOperation(_services.InteractiveOperationHelper) &&
              _services.SelectionServices.Selection.Count == 1)
            {
                var dataObject = _services.SelectionServices.Selection.First();
                base.ActivateOnItem(dataObject);
            }
        }
    }
}
