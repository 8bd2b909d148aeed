/*
 * Turns keyboard gestures into edits of the current designer selection, each run as one named
 * transaction through the shared ViewDesignerServices. The constructor registers and activates
 * every key binding. Delete and Backspace remove the selected elements, and the four arrow keys
 * move the selection, with Shift picking a separate move variant. Ctrl+G or Apple+G groups the
 * selection, and adding Shift ungroups it. Each handler reads the selection only when its
 * transaction body runs, so it acts on whatever is selected at the moment the key is handled.
 */
using System.Windows.Input;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    [DeactivateWhenInteractiveOperationInProgress]
    public class KeyboardInputTask : Documents.Tasks.BaseTask
    {
        /// <summary>
        /// Shared designer services that supply the selection, grouping, movement, deletion and
        /// transaction support for every handler.
        /// </summary>
        private readonly Services.ViewDesignerServices _services;

        public KeyboardInputTask(Services.ViewDesignerServices services)
        {
            _services = services;

            // Delete and Backspace both go to the same handler, so they behave identically.
            SubscribeAndActivate(DeleteKeyInput, OnElementDeleted);
            SubscribeAndActivate(BackKeyInput, OnElementDeleted);

            // Each plain arrow and its Shift variant call the same move method; the plain key
            // passes true and the Shift variant passes false as the second argument.
            SubscribeAndActivate(UpInput, OnUp);
            SubscribeAndActivate(ShiftUpKeyInput, OnUpLarge);
            SubscribeAndActivate(LeftInput, OnLeft);
            SubscribeAndActivate(ShiftLeftKeyInput, OnLeftLarge);
            SubscribeAndActivate(RightInput, OnRight);
            SubscribeAndActivate(ShiftRightKeyInput, OnRightLarge);
            SubscribeAndActivate(DownInput, OnDown);
            SubscribeAndActivate(ShiftDownKeyInput, OnDownLarge);

            // Each grouping command is bound twice, once with Control and once with Apple, so both
            // modifier keys trigger it; adding Shift to either switches to ungroup.
            SubscribeAndActivate(Key.G, ModifierKeys.Control, OnGroup);
            SubscribeAndActivate(Key.G, ModifierKeys.Apple, OnGroup);
            SubscribeAndActivate(Key.G, ModifierKeys.Control | ModifierKeys.Shift, OnUngroup);
            SubscribeAndActivate(Key.G, ModifierKeys.Apple | ModifierKeys.Shift, OnUngroup);
        }

        #region GroupUngroup
        private void OnGroup(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            // Grouping is skipped entirely while an interactive operation is in progress, so no
            // transaction is opened at all; the arrow and delete handlers below do not make this
            // check themselves.
            if (_services.InteractiveOperationsServices.OperationInProgress)
                return;

            _services.ExecuteInsideTransaction(
                "Group",
                () =>
                {
                    // The enablement check runs inside the transaction, so when grouping is not
                    // allowed for the selection the transaction runs with an empty body.
                    if (_services.GroupingServices.GroupEnabled(_services.SelectionServices.Selection))
                        _services.GroupingServices.Group(_services.SelectionServices.Selection);
                });
        }

        private void OnUngroup(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            if (_services.InteractiveOperationsServices.OperationInProgress)
                return;

            _services.ExecuteInsideTransaction(
                SR.TransactionUngroup,
                () =>
                {
                    // As with grouping, an ungroup that is not enabled for the selection leaves
                    // the transaction empty rather than skipping it.
                    if (_services.GroupingServices.UnGroupEnabled(_services.SelectionServices.Selection))
                        _services.GroupingServices.Ungroup(_services.SelectionServices.Selection);
                });
        }
        #endregion

        #region Move using arrow keys
        private void OnDown(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveDown",
                () => _services.MoveDown(_services.SelectionServices.Selection, true));
        }

        private void OnDownLarge(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveDownLarge",
                () => _services.MoveDown(_services.SelectionServices.Selection, false));
        }

        private void OnRight(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveRight",
                () => _services.MoveRight(_services.SelectionServices.Selection, true));
        }

        private void OnRightLarge(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveRightLarge",
                () => _services.MoveRight(_services.SelectionServices.Selection, false));
        }

        private void OnLeft(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveLeft",
                () => _services.MoveLeft(_services.SelectionServices.Selection, true));
        }

        private void OnLeftLarge(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveLeftLarge",
                () => _services.MoveLeft(_services.SelectionServices.Selection, false));
        }

        private void OnUp(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveUp",
                () => _services.MoveUp(_services.SelectionServices.Selection, true));
        }

        private void OnUpLarge(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "MoveUpLarge",
                () => _services.MoveUp(_services.SelectionServices.Selection, false));
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletion works on the selection held inside the services, so no selection argument is
        /// passed here.
        /// </summary>
        private void OnElementDeleted(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.ExecuteInsideTransaction(
                "Delete",
                () => _services.DeleteSelectedElements());
        }
        #endregion
    }
}
