using System;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    /// <summary>
    /// Base interface for a text box and similar.
    /// </summary>
    public interface ITextElement
    {
        /// <summary>
        /// Gets or sets the font size to use with this element.
        /// </summary>
        double FontSize
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the font weight to use with this element.
        /// </summary>
        FontWeight FontWeight
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the font style to use with this element.
        /// </summary>
        FontStyle FontStyle
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the padding to use with this element.
        /// </summary>
        Thickness Padding
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the border thickness to use with this element.
        /// </summary>
        Thickness BorderThickness
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the text alignment to use with this element.
        /// </summary>
        TextAlignment TextAlignment
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the font family to use with this element.
        /// </summary>
        FontFamily FontFamily
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the text wrapping on this element.
        /// </summary>
        TextWrapping TextWrapping
        {
            get; set;
        }

        /// <summary>
        /// Gets the actual width of this element.
        /// </summary>
        double ActualWidth
        {
            // ActualWidth and ActualHeight come from layout, so they are only meaningful after
            // Measure or a layout pass.
            get;
        }

        /// <summary>
        /// Gets or sets the text displayed within this element.
        /// </summary>
        string Text
        {
            get; set;
        }

        /// <summary>
        /// Gets a value indicating whether this element wraps another.
        /// </summary>
        bool HasElement
        {
            // When this is false, the element wraps nothing, so the other members have no
            // underlying element to read from or write to.
            get;
        }

        /// <summary>
        /// Gets the actual height.
        /// </summary>
        double ActualHeight
        {
            get;
        }

        /// <summary>
        /// Gets or sets the width of this element.
        /// </summary>
        double Width
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the left coordinate of this element.
        /// </summary>
        double Left
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the top coordinate of this element.
        /// </summary>
        double Top
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the vertical alignment of content within this element.
        /// </summary>
        VerticalAlignment VerticalContentAlignment
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of content within this element.
        /// </summary>
        HorizontalAlignment HorizontalContentAlignment
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the height of this element.
        /// </summary>
        double Height
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the line stacking strategy to use with this element.
        /// </summary>
        LineStackingStrategy LineStackingStrategy
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the line height to use with this element.
        /// </summary>
        double LineHeight
        {
            get; set;
        }

        /// <summary>
        /// Measures this element with the specified size.
        /// </summary>
        /// <param name="size">The size by which to measure.</param>
        void Measure(Size size);

        /// <summary>
        /// Transforms to visual using the specified element's coordinate system.
        /// </summary>
        /// <param name="ownerControl">The visual that will be the common ancestor the caller's visual element that the method will use to generate the returned transform.</param>
        GeneralTransform TransformToVisual(UIElement ownerControl);

        /// <summary>
        /// Clear the font family from this element.
        /// </summary>
        void ClearFontFamily();

        /// <summary>
        /// Fires when the size of the element changes.
        /// </summary>
        event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// Raised immediately after the System.Windows.UIElement.Measure(System.Windows.Size) and System.Windows.UIElement.Arrange(System.Windows.Rect) methods are called.
        /// </summary>
        event EventHandler LayoutUpdated;
    }
}
