/*
 * Four screen directions plus Any, which stands for no single direction.
 */
namespace Infragistics.Prototypes.Documents
{
    public enum Direction
    {
        Up, Down, Left, Right, Any
    }
}
