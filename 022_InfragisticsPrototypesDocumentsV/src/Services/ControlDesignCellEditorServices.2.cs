/*
 * Exposes ControlDesignServices through ICellEditorServices. MoveTo passes the cell's data object
 * to ControlDesignServices.MoveTo unchanged, so all cell movement behavior comes from that
 * service.
 */
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlDesignCellEditorServices : ICellEditorServices
    {
        readonly Infragistics.Prototypes.Documents.Services.ControlDesignServices _controlDesignServices;

        public ControlDesignCellEditorServices(Infragistics.Prototypes.Documents.Services.ControlDesignServices controlDesignServices)
        {
            _controlDesignServices = controlDesignServices;
        }

        public void MoveTo(DataObject cellModel)
        {
            _controlDesignServices.MoveTo(cellModel);
        }
    }
}
