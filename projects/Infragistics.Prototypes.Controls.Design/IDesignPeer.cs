/*
 * Base design peer contract: model control, opaque State, activation.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
	public interface IDesignPeer
	{
		DataObject Control { get; }
		object State { get; set; }
		void Activate();
		void Deactivate();
	}
}
