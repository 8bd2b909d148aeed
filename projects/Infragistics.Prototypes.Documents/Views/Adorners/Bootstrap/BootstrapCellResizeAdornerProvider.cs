using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    /// <summary>
    /// Resizes the cells of a bootstrap box with the cell resize adorner, as lists and grids do
    /// (ViewDesignerMetadata gives it to BootstrapBox when bootstrap containers are supported).
    /// </summary>
    public class BootstrapCellResizeAdornerProvider : CellResizeAdornerProvider
    {
        public BootstrapCellResizeAdornerProvider(DesignerServices services)
            : base(services)
        {
        }
    }
}
