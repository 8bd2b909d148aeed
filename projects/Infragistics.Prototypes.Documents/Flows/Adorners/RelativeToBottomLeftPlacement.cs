using Infragistics.Designers;
using Infragistics.Designers.Features;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    /// <summary>
    /// Puts the adorner's top-left corner on the adorned element's left edge at its bottom. It
    /// never sets a size.
    /// </summary>
    public class RelativeToBottomLeftPlacement : IAdornerPlacement
    {
        #region IAdornerPlacement Members

        /// <summary>
        /// Factor and Offset are always 0. The whole position comes from GetPositionTerms.
        /// </summary>
        public double Factor 
        {
            get { return 0; }
        }

        /// <summary>
        /// Offset
        /// </summary>
        public double Offset
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns an array of value descriptors to apply the adorner position dimension value from.
        /// If a center position is specified for example, the array should contain the left or top dimension value plus the width or height divided by 2.
        /// </summary>
        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            // The element, stretch and scale arguments are ignored, so the result is the same for
            // any zoom.
            return new AdornerPlacementValue[]{
                new AdornerPlacementValue(AdornerPlacementDimension.AdornedX, 0), 
                new AdornerPlacementValue(AdornerPlacementDimension.AdornedBottom, 0)
            };
        }
        /// <summary>
        /// Returns an array of value descriptors to apply the adorner size dimension value from.
        /// </summary>
        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            // No size terms, so the adorner keeps whatever size it already has.
            return AdornerPlacementValue.Empty;
        }

        #endregion IAdornerPlacement Members
    }
}
