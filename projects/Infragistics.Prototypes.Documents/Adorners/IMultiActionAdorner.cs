using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// An adorner whose parts each start an action of type T on its target model (a move handle,
    /// a resize corner, ...): HitTest tells which part, and so which action, is under a point.
    /// </summary>
    public interface IMultiActionAdorner<T>
    {
        DataObject TargetModel { get; }

        DataObject AdornedModel { get; }

        Rect GetAdornerBounds();

        AdornerHitInfo<T> HitTest(Point position);
    }
}
