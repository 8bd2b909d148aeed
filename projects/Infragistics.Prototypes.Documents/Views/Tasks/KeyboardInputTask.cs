/*
 * Maps designer keyboard shortcuts to editing actions on the current selection: the two delete
 * inputs remove it, the arrow inputs nudge it, Ctrl or Apple with G groups it or (with Shift)
 * ungroups it, and Ctrl or Apple with 1 to 4 jumps to a responsive breakpoint preset. All handlers
 * work through the shared ViewDesignerServices. Edits are wrapped in named transactions via
 * ExecuteInsideTransaction. After every arrow move, the move policy is re-activated on the item if
 * exactly one is selected. The class is marked to deactivate during interactive operations, and
 * the grouping handlers also check that flag themselves.
 */
using System.Linq;
using System.Windows.Input;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// The task that handles keyboard shortcuts for the view designer.
    /// </summary>
    [DeactivateWhenInteractiveOperationInProgress]
    public class KeyboardInputTask : BaseTask
    {
        /// <summary>
        /// Single source for everything the handlers touch: selection, grouping, responsive
        /// presets, interactive-operation state, moves, deletion and transactions.
        /// </summary>
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Used only by MoveSingleSelection, after arrow-key moves.
        /// </summary>
        private readonly MovePolicy _movePolicy;


        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardInputTask"/> class.
        /// </summary>
        /// <param name="services">
        /// The <see cref="ViewDesignerServices"/>.
        /// </param>
        /// <param name="movePolicy">
        /// The <see cref="MovePolicy"/>.
        /// </param>
        public KeyboardInputTask(ViewDesignerServices services, MovePolicy movePolicy)
        {
            this._services = services;
            this._movePolicy = movePolicy;
            // These predefined inputs are subscribed with false as a third argument, unlike the
            // key-and-modifier registrations further down. Both delete inputs are routed to the
            // same OnElementDeleted handler.
            this.SubscribeAndActivate(KeyboardInputTask.DeleteKeyInput,
                                      this.OnElementDeleted, false);
            this.SubscribeAndActivate(KeyboardInputTask.BackKeyInput,
                                      this.OnElementDeleted, false);

            // Plain arrow inputs go to the handlers that pass true to the move call. The
            // Shift-named inputs go to the Large handlers, which pass false.
            this.SubscribeAndActivate(KeyboardInputTask.UpInput,
                                      this.OnUp, false);
            this.SubscribeAndActivate(KeyboardInputTask.ShiftUpKeyInput,
                                      this.OnUpLarge, false);
            this.SubscribeAndActivate(KeyboardInputTask.LeftInput,
                                      this.OnLeft, false);
            this.SubscribeAndActivate(KeyboardInputTask.ShiftLeftKeyInput,
                                      this.OnLeftLarge, false);
            this.SubscribeAndActivate(KeyboardInputTask.RightInput,
                                      this.OnRight, false);
            this.SubscribeAndActivate(KeyboardInputTask.ShiftRightKeyInput,
                                      this.OnRightLarge, false);
            this.SubscribeAndActivate(KeyboardInputTask.DownInput,
                                      this.OnDown, false);
            this.SubscribeAndActivate(KeyboardInputTask.ShiftDownKeyInput,
                                      this.OnDownLarge, false);

            // Every G shortcut is registered once with Control and once with Apple, so either
            // modifier runs the same handler. Adding Shift switches the G shortcut from grouping
            // to ungrouping.
            this.SubscribeAndActivate(Key.G, ModifierKeys.Control, this.OnGroup);
            this.SubscribeAndActivate(Key.G, ModifierKeys.Apple, this.OnGroup);
            this.SubscribeAndActivate(Key.G, ModifierKeys.Control | ModifierKeys.Shift, this.OnUngroup);
            this.SubscribeAndActivate(Key.G, ModifierKeys.Apple | ModifierKeys.Shift, this.OnUngroup);

            // Each preset handler gets four registrations: the digit-row key and the numpad key,
            // each with Control and with Apple. That makes sixteen registrations for the four
            // handlers.
            this.SubscribeAndActivate(Key.D1, ModifierKeys.Control, this.OnCtrl1);
            this.SubscribeAndActivate(Key.D1, ModifierKeys.Apple, this.OnCtrl1);
            this.SubscribeAndActivate(Key.NumPad1, ModifierKeys.Control, this.OnCtrl1);
            this.SubscribeAndActivate(Key.NumPad1, ModifierKeys.Apple, this.OnCtrl1);
            this.SubscribeAndActivate(Key.D2, ModifierKeys.Control, this.OnCtrl2);
            this.SubscribeAndActivate(Key.D2, ModifierKeys.Apple, this.OnCtrl2);
            this.SubscribeAndActivate(Key.NumPad2, ModifierKeys.Control, this.OnCtrl2);
            this.SubscribeAndActivate(Key.NumPad2, ModifierKeys.Apple, this.OnCtrl2);
            this.SubscribeAndActivate(Key.D3, ModifierKeys.Control, this.OnCtrl3);
            this.SubscribeAndActivate(Key.D3, ModifierKeys.Apple, this.OnCtrl3);
            this.SubscribeAndActivate(Key.NumPad3, ModifierKeys.Control, this.OnCtrl3);
            this.SubscribeAndActivate(Key.NumPad3, ModifierKeys.Apple, this.OnCtrl3);
            this.SubscribeAndActivate(Key.D4, ModifierKeys.Control, this.OnCtrl4);
            this.SubscribeAndActivate(Key.D4, ModifierKeys.Apple, this.OnCtrl4);
            this.SubscribeAndActivate(Key.NumPad4, ModifierKeys.Control, this.OnCtrl4);
            this.SubscribeAndActivate(Key.NumPad4, ModifierKeys.Apple, this.OnCtrl4);
        }

        private void OnGroup(object sender, ExecutedToolEventArgs e)
        {
            // Returns before any transaction is opened while an interactive operation is running,
            // so no group step is recorded.
            if (this._services.InteractiveOperationsServices.OperationInProgress)
            {
                return;
            }

            // The selection is read inside the transaction, so it reflects the state at the moment
            // the transaction runs. Nothing changes unless GroupEnabled accepts the controls.
            this._services.ExecuteInsideTransaction("Group", () =>
            {
                // OfType drops selected items that are not Control. This query is not
                // materialized, so GroupEnabled and Group each enumerate it separately.
                var selectedControls = this._services.SelectionServices.Selection.OfType<Control>();
                if (this._services.GroupingServices.GroupEnabled(selectedControls))
                {
                    this._services.GroupingServices.Group(selectedControls);
                }
            });
        }

        private void OnUngroup(object sender, ExecutedToolEventArgs e)
        {
            // Same guard as OnGroup: nothing happens while an interactive operation is in
            // progress.
            if (this._services.InteractiveOperationsServices.OperationInProgress)
            {
                return;
            }

            this._services.ExecuteInsideTransaction(SR.TransactionUngroup, () =>
            {
                // ToList fixes the set of controls once, so UnGroupEnabled checks exactly the list
                // that Ungroup then receives.
                var selectedControls = this._services.SelectionServices.Selection.OfType<Control>().ToList();
                if (this._services.GroupingServices.UnGroupEnabled(selectedControls))
                {
                    this._services.GroupingServices.Ungroup(selectedControls);
                }
            });
        }

        /// <summary>
        /// The whole selection is passed, not just Control items. MoveSingleSelection runs only
        /// after the transaction call has returned, so the policy sees the moved position.
        /// </summary>
        private void OnDown(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveDown",
                                                    () => this._services.MoveDown(this._services.SelectionServices.Selection, true));
            this.MoveSingleSelection();
        }

        /// <summary>
        /// Same as OnDown but passes false, the value every Shift-named handler uses.
        /// </summary>
        private void OnDownLarge(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveDownLarge",
                                                    () => this._services.MoveDown(this._services.SelectionServices.Selection, false));
            this.MoveSingleSelection();
        }

        /// <summary>
        /// Horizontal counterpart of OnDown, with its own transaction name so the step is recorded
        /// as MoveRight.
        /// </summary>
        private void OnRight(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveRight",
                                                    () => this._services.MoveRight(this._services.SelectionServices.Selection, true));
            this.MoveSingleSelection();
        }

        private void OnRightLarge(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveRightLarge",
                                                    () => this._services.MoveRight(this._services.SelectionServices.Selection, false));
            this.MoveSingleSelection();
        }

        /// <summary>
        /// Passes true, like the other plain-arrow handlers.
        /// </summary>
        private void OnLeft(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveLeft",
                                                    () => this._services.MoveLeft(this._services.SelectionServices.Selection, true));
            this.MoveSingleSelection();
        }

        private void OnLeftLarge(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveLeftLarge",
                                                    () => this._services.MoveLeft(this._services.SelectionServices.Selection, false));
            this.MoveSingleSelection();
        }

        /// <summary>
        /// Last of the four small-step handlers. Each one differs only in the move method and the
        /// transaction name.
        /// </summary>
        private void OnUp(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveUp",
                                                    () => this._services.MoveUp(this._services.SelectionServices.Selection, true));
            this.MoveSingleSelection();
        }

        private void OnUpLarge(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("MoveUpLarge",
                                                    () => this._services.MoveUp(this._services.SelectionServices.Selection, false));
            this.MoveSingleSelection();
        }

        /// <summary>
        /// With zero or several items selected this does nothing. Single() would throw unless
        /// exactly one item is selected, so the IsSingleSelection check must stay in front of it.
        /// </summary>
        private void MoveSingleSelection()
        {
            if (this._services.SelectionServices.IsSingleSelection)
            {
                this._movePolicy.ActivateOnItem(this._services.SelectionServices.Selection.Single(), true);
            }
        }

        /// <summary>
        /// Handlers 1 to 4 map to preset indexes 0 to 3; for example Ctrl+3 or Apple+NumPad3 calls
        /// GetPreset(2). When responsive mode is off, or no preset comes back for the index, the
        /// key does nothing.
        /// </summary>
        private void OnCtrl1(object sender, ExecutedToolEventArgs e)
        {
            if (this._services.ResponsiveServices.IsResponsiveEnabled)
            {
                var preset = this._services.ResponsiveServices.GetPreset(0);
                if (preset != null)
                {
                    this._services.ResponsiveServices.GoToBreakpoint(preset, true);
                }
            }
        }

        /// <summary>
        /// Index 1, reached from D2 or NumPad2. Otherwise identical to OnCtrl1, including passing
        /// true to GoToBreakpoint.
        /// </summary>
        private void OnCtrl2(object sender, ExecutedToolEventArgs e)
        {
            if (this._services.ResponsiveServices.IsResponsiveEnabled)
            {
                var preset = this._services.ResponsiveServices.GetPreset(1);
                if (preset != null)
                {
                    this._services.ResponsiveServices.GoToBreakpoint(preset, true);
                }
            }
        }

        /// <summary>
        /// Index 2, from D3 or NumPad3.
        /// </summary>
        private void OnCtrl3(object sender, ExecutedToolEventArgs e)
        {
            if (this._services.ResponsiveServices.IsResponsiveEnabled)
            {
                var preset = this._services.ResponsiveServices.GetPreset(2);
                if (preset != null)
                {
                    this._services.ResponsiveServices.GoToBreakpoint(preset, true);
                }
            }
        }

        /// <summary>
        /// Index 3, from D4 or NumPad4. Like the other preset handlers, it opens no transaction.
        /// </summary>
        private void OnCtrl4(object sender, ExecutedToolEventArgs e)
        {
            if (this._services.ResponsiveServices.IsResponsiveEnabled)
            {
                var preset = this._services.ResponsiveServices.GetPreset(3);
                if (preset != null)
                {
                    this._services.ResponsiveServices.GoToBreakpoint(preset, true);
                }
            }
        }

        /// <summary>
        /// Handles both delete inputs. Unlike OnGroup and OnUngroup, it has no in-progress check of
        /// its own; deletion runs in a transaction named Delete and covers whatever
        /// DeleteSelectedElements removes.
        /// </summary>
        private void OnElementDeleted(object sender, ExecutedToolEventArgs e)
        {
            this._services.ExecuteInsideTransaction("Delete",
                                                    () => this._services.DeleteSelectedElements());
        }
    }
}
