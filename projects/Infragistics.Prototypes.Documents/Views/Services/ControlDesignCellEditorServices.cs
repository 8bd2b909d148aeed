/*
 * Adapts ControlDesignServices to ICellEditorServices by forwarding cell moves and cell
 * deactivation to the instance passed to the constructor.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlDesignCellEditorServices : ICellEditorServices
    {
        /// <summary>
        /// Both interface methods delegate straight to this instance and make no checks of their
        /// own.
        /// </summary>
        private readonly ControlDesignServices _controlDesignServices;

        public ControlDesignCellEditorServices(ControlDesignServices controlDesignServices)
        {
            _controlDesignServices = controlDesignServices;
        }

        #region Overrides of ICellEditorServices

        public void MoveTo(DataObject cellModel)
        {
            _controlDesignServices.MoveTo(cellModel);
        }

        public void DeactivateCell()
        {
            _controlDesignServices.DeactivateCell();
        }

        #endregion

    }
}
