/*
 * Exposes an object's bounds as a Bounds value that callers can both read and replace.
 */
using Infragistics.Prototypes.Model.Primitives;
#pragma warning disable 1591

namespace Infragistics.Prototypes.Model.Design
{
	public interface ICustomBounds
	{
		Infragistics.Prototypes.Model.Primitives.Bounds GetBounds();
		void SetBounds(Infragistics.Prototypes.Model.Primitives.Bounds bounds);
	}
}
