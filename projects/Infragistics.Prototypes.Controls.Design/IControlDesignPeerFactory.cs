/*
 * Returns a design peer of a requested class type for a control.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
	public interface IControlDesignPeerFactory
	{
		TPeer GetPeer<TPeer>(DataObject control)
			where TPeer : class;
	}
}
