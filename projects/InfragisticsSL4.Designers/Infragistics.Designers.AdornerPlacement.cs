using System.Windows;
using Infragistics.Designers.Features;

namespace Infragistics.Designers
{
    /// <summary>
    /// Adorned dimension.
    /// </summary>
    public enum AdornerPlacementDimension
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
        Width = 4,
        Height = 5,
        AdornedX = Left,
        AdornedBottom = Bottom
    }

    /// <summary>
    /// Adorner position.
    /// </summary>
    public enum Position
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        TopLeft = 4,
        BottomRight = 5,
        TopRight = 6,
        BottomLeft = 7,
    };

    /// <summary>
    /// Provides contract for computing adorner placement.
    /// </summary>
    public interface IAdornerPlacement
    {
        /// <summary>
        /// Gets the terms describing the position of an element relative to its adorned element.
        /// </summary>
        /// <param name="element">The placed element.</param>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="verticalStretch">Vertical stretch strategy.</param>
        /// <param name="horizontalStretch">Horizontal stretch strategy.</param>
        /// <param name="scale">Current scale.</param>
        /// <returns>Position terms.</returns>
        AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale);

        /// <summary>
        /// Gets the terms describing the size of an element relative to its adorned element.
        /// </summary>
        /// <param name="element">The placed element.</param>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="verticalStretch">Vertical stretch strategy.</param>
        /// <param name="horizontalStretch">Horizontal stretch strategy.</param>
        /// <param name="scale">Current scale.</param>
        /// <returns>Size terms.</returns>
        AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale);

        /// <summary>
        /// Gets the placement factor.
        /// </summary>
        double Factor { get; }

        /// <summary>
        /// Gets the placement offset.
        /// </summary>
        double Offset { get; }
    }
}
