
namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Up is the zero value and so the default direction.
    /// </summary>
    public enum MoveDirection
    {
        Up, Down, Left, Right
    }

}
