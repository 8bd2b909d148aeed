using Infragistics.Designers.Features;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Documents.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Generic interface for an adorner that inforces <see cref="HitTestAdorner"/> behavior.
    /// </summary>
    public interface IHittableAdorner : IAdorner, IReportableElement
    {
        /// <summary>
        /// Gets whether this instnace of adorner can be hit tested on press and move action.
        /// </summary>
        bool HittableOnHoldAndMove
        {
            // Each flag gates hit testing for one kind of pointer interaction. An adorner that
            // returns false for an interaction is left out of hit testing for it.
            get;
        }
        
        /// <summary>
        /// Gets whether this instnace of adorner can be hit tested on mouse left button down.
        /// </summary>
        bool HittableOnButtonDown
        {
            get;
        }
        
        /// <summary>
        /// Gets whether this instnace of adorner can be hit tested on mouse right button down.
        /// </summary>
        bool HittableOnRightClick
        {
            get;
        }
    }
}
