/*
 * Adds an item to the end of a picker and moves editing onto that new item. When the caller is not
 * already inside a transaction, the work runs inside its own transaction.
 */
using System.Linq;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
	public class AddPickerItemAction : AddItemEditorAction
	{
		public AddPickerItemAction(Documents.Views.Services.ViewDesignerServices services) : base(services)
		{
		}

		public override void Execute(bool insideTransaction)
		{
			// The action stops here if the model cannot enter edit mode, and then nothing changes.
			if (!Services.ControlDesignServices.TryBeginEdit(Model)) return;
			System.Action editAction = () =>
			{
                var picker = Model as Picker;
                if (picker == null) return;

                // The picker is shown first so the new item can be edited in place. The cell
                // manager then moves to the last item, which is the one just inserted.
                picker.ShowPicker = true;
                Services.ControlDesignServices.InsertLast(!insideTransaction);
                Services.ControlDesignServices.StartDesigningControl(picker);
                Services.ControlDesignServices.CellManager.MoveTo(picker.Items.Last());
			};


			// Reuses the caller's transaction when there is one, so the insertion is undone
			// together with the caller's other changes.
			if (!insideTransaction)
			{
				Services.ExecuteInsideTransaction(SR.AddItemToPicker, editAction);
			}
			else
			{
				editAction();
			}
		}
	}
}
