/*
 * Service that moves cell editing to a cell model or deactivates it.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Services
{
	public interface ICellEditorServices
	{
		void MoveTo(DataObject cellModel);
		void DeactivateCell();
	}
}
