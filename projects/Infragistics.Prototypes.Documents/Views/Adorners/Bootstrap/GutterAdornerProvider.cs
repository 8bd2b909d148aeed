/*
 * Builds GutterAdorner instances for Columns from the Column sub-selection policy, handing each
 * adorner the DesignerServices this provider received.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    /// <summary>
    /// One gutter adorner per sub-selected Column.
    /// </summary>
    [UsesItemPolicy(typeof(SubSelectionPolicy<Column>))]
    public class GutterAdornerProvider : ReusableAdornerProvider<GutterAdorner>
    {
        public GutterAdornerProvider(DesignerServices services) : base(services, 200)
        { }

        protected override GutterAdorner CreatePooledAdorner()
        {
            // GutterAdorner casts its model to Column and reads the parent Row and
            // BootstrapContainer, so it relies on this policy yielding Columns.
            return new GutterAdorner(Services);
        }
    }
}
