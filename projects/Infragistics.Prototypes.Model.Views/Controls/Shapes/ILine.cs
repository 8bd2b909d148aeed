/*
 * Line shape contract that reads the two endpoints and their positions, moves a point and sets
 * rotation.
 */
namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    public interface ILine
    {
        Point GetStart();
        Point GetEnd();
        int GetEndPosition();
        int GetStartPosition();
        void SetRotationAngle();
        void MovePointTo(int position, double valueX, double valueY);
    }
}
