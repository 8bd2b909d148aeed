/*
 * Builds MarginAdorner instances for the Column sub-selection policy. MarginAdornerProvider builds
 * the same adorner type for explicit selection, so a sub-selected column gets its margin band too.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
	/// <summary>
	/// Margin adorners for sub-selected Columns. MarginAdornerProvider covers explicit selection.
	/// </summary>
	[UsesItemPolicy(typeof(SubSelectionPolicy<Column>))]
    public class MarginAdornerForCellProvider : ReusableAdornerProvider<MarginAdorner>
	{
        public MarginAdornerForCellProvider(DesignerServices services) : base(services, 200)
        { }

        protected override MarginAdorner CreatePooledAdorner()
        {
            // Each adorner takes these services for bounds, zoom and the undo/redo and
            // operation-ended events that time its fade.
            return new MarginAdorner(Services);
        }
	}
}
