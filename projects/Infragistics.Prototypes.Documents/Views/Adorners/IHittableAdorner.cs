using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Decorates the adorners that can receive interaction 
    /// for example mouse events
    /// </summary>
    public interface IHittableAdorner : Designers.Features.IAdorner, Designers.Services.IReportableElement
    {
        /// <summary>
        /// Gets whether this control should be available in the selection logic after a MouseButtonDown, MouseMove event.
        /// </summary>
        bool HittableOnHoldAndMove { get; }

        /// <summary>
        /// Gets whether this control should be available in the selection logic after a MouseButtonDown event.
        /// </summary>
        bool HittableOnButtonDown { get; }

        /// <summary>
        /// Gets whether this control should be available in the selection logic after a MouseButtonDown (RightButton), MouseButtonUp (RightButton) event.
        /// </summary>
        bool HittableOnRightClick { get; }
    }
}
