/*
 * Declares a paired getter and setter for an object's Bounds value.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Design
{
    public interface ICustomBounds
    {
        Bounds GetBounds();

        void SetBounds(Bounds bounds);
    }
}
