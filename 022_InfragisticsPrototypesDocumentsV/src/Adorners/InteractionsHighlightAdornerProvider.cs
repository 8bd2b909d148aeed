/*
 * Supplies pooled InteractionsHighlightAdorner instances for the elements chosen by
 * InteractionsHighlightPolicy. It hands each adorner the same context-menu task and target-info
 * loader it was constructed with, so every adorner it builds shares them.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(InteractionsHighlightPolicy))]
    public class InteractionsHighlightAdornerProvider : ReusableAdornerProvider<InteractionsHighlightAdorner>
    {
        private readonly ContextMenuTask _contextMenuTask;
        private readonly TargetInfoLoader _targetInfoLoader;

        public InteractionsHighlightAdornerProvider(DesignerServices services, ContextMenuTask contextMenuTask, TargetInfoLoader targetInfoLoader)
            : base(services)
        {
            this._contextMenuTask = contextMenuTask;
            this._targetInfoLoader = targetInfoLoader;
        }

        protected override InteractionsHighlightAdorner CreatePooledAdorner()
        {
            // Each new adorner subscribes to the shared task's ContextMenuOpenedChanged in its own
            // constructor.
            return new InteractionsHighlightAdorner(this, this._contextMenuTask, this._targetInfoLoader);
        }
    }
}
