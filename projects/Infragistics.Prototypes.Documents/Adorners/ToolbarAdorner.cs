using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A floating toolbar over an element: each part (a button of the toolbar) runs its action
    /// when it is clicked, as one undoable step unless the part says otherwise.
    /// </summary>
    public abstract class ToolbarAdorner : PlacementBasedUserControlAdorner
    {
        private PartsTask _task;

        protected ToolbarAdorner()
        {
        }

        protected ToolbarAdorner(IReusableAdornerProvider provider)
            : base(provider)
        {
        }

        /// <summary>The parts of the toolbar and what each one does.</summary>
        protected abstract PartAction[] GetPartActions();

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            if (_task == null)
            {
                _task = new PartsTask(this);
                Tasks.Add(_task);
            }
        }

        private void OnLeftClick(object sender, ExecutedToolEventArgs e)
        {
            foreach (var part in GetPartActions())
            {
                if (part.Element == null || !ClickedOnElement(e, part.Element.Name))
                    continue;
                var action = part;
                if (action.UseTransaction)
                    Services.ExecuteInsideTransaction(action.PartName, () => action.Handler(this, e));
                else
                    action.Handler(this, e);
                ((GestureData)e.Parameter).Handled = true;
                return;
            }
        }

        private sealed class PartsTask : BaseTask
        {
            public PartsTask(ToolbarAdorner owner)
            {
                SubscribeAndActivate(LeftClickInput, owner.OnLeftClick);
            }
        }
    }
}
