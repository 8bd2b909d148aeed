/*
 * Adds an item to a Picker in the designer: it makes the picker shown, inserts a new item last and
 * moves the editing cell onto it. If the edit cannot begin, nothing happens. The work runs in its
 * own transaction unless the caller is already inside one.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using System.Linq;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
    public class AddPickerItemAction : AddItemEditorAction
    {
        public AddPickerItemAction(ViewDesignerServices services)
            : base(services)
        {
        }

        public override void Execute(bool insideTransaction)
        {
            if (!Services.ControlDesignServices.TryBeginEdit(Model, false)) return;

            System.Action executeAction = () =>
                {
                    // A model that is not a Picker makes the action do nothing, even though the
                    // edit has already begun.
                    Picker picker = Model as Picker;
                    if (picker == null)
                    {
                        return;
                    }

                    picker.ShowPicker = true;
                    Services.ControlDesignServices.InsertLast(!insideTransaction);
                    Services.ControlDesignServices.StartDesigningControl(picker);
                    // Moves the cell to the picker's last item, the position InsertLast targets.
                    Services.ControlDesignServices.CellManager.MoveTo(picker.Items.Last());
                };

            if (!insideTransaction)
            {
                Services.ExecuteInsideTransaction(SR.AddItemToPicker, executeAction);
            }
            else
            {
                executeAction();
            }
        }
    }
}
