/*
 * Resizes a control from old to new bounds for an interactive operation.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Controls.Design
{
    public interface IResizePeer
    {
		void Reset();
		void Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation);
		Bounds GetBounds();
    }
}
