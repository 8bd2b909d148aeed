/*
 * Declares one method returning a Bounds value for a container's content.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Design
{
    public interface IContainerCustomBounds
    {
        Bounds GetContentBounds();
    }
}
