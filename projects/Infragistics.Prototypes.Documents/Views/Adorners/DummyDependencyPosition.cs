/*
 * Wraps a fixed rectangle as a dependency position with both width and height bound. Dispose is
 * overridden to do nothing and does not call the base version.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class DummyDependencyPosition : DependencyPosition
    {
        public DummyDependencyPosition(System.Windows.Rect bounds)
            : base(bounds)
        {
            BindWidth = true;
            BindHeight = true;
        }

        public override void Dispose()
        {
        }
    }
}
