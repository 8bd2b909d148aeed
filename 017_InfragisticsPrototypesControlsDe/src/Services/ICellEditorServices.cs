using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Services
{
    /// <summary>
    /// Provides services for managing cell editing.
    /// </summary>
    public interface ICellEditorServices
    {
        /// <summary>
        /// Moves the cell manager to select the specified cell.
        /// </summary>
        void MoveTo(DataObject cellModel);
    }
}
