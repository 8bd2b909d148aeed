/*
 * Lets a container report the bounds of its content through one method.
 */
using Infragistics.Prototypes.Model.Primitives;
#pragma warning disable 1591

namespace Infragistics.Prototypes.Model.Design
{
	public interface IContainerCustomBounds
	{
		Infragistics.Prototypes.Model.Primitives.Bounds GetContentBounds();
	}
}
