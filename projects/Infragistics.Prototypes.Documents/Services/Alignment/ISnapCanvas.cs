/*
 * Declares the surface that snap feedback is drawn on: a read-only zoom plus methods taking plain
 * coordinates to draw alignment, secondary and text baseline lines, horizontal and vertical
 * segments, and padding and docking rectangles.
 */
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    public interface ISnapCanvas
    {
        double Zoom { get; }
        void AlignmentLine(double x1, double y1, double x2, double y2, PlotSide side);
        /// <summary>
        /// The extra flag tells whether this secondary line refers to the main element.
        /// </summary>
        void SecondaryLine(double x1, double y1, double x2, double y2, PlotSide side, bool refersToMainElement);
        void HorizontalSegment(double x1, double x2, double y, bool useSlopingDelimiters);
        void VerticalSegment(double x, double y1, double y2, bool useSlopingDelimiters);
        void PaddingRectangle(double x, double y, double w, double h);
        void TextBaselineLine(double x1, double y1, double x2, double y2);
        void DockingRectangle(double x, double y, double w, double h, bool isMatch, bool includeCorners);
    }
}
