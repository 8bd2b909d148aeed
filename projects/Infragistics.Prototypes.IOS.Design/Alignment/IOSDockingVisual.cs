/*
 * Draws docking rectangles on a snap canvas, shifting every left and top by the container
 * rectangle's origin so that callers can pass positions without that offset.
 */
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
	public class IOSDockingVisual : Infragistics.Prototypes.Documents.Services.Alignment.SnapVisualBase
    {
        
        public IOSDockingVisual(Rect containerRect, Infragistics.Prototypes.Documents.Services.Alignment.ISnapCanvas canvas)
            : base(canvas)
        {
            this._containerRect = containerRect;
        }

        public void DrawRectangle(double left, double top, double width, double height, bool isMatch)
        {
            Canvas.DockingRectangle(left - _containerRect.Left, top - _containerRect.Top, width, height, isMatch, false);
        }

        /// <summary>
        /// Differs from DrawRectangle only in the final argument, which is true here and false
        /// there.
        /// </summary>
        public void DrawRectangleWidthCorners(double left, double top, double width, double height, bool isMatch)
        {
            Canvas.DockingRectangle(left - _containerRect.Left, top - _containerRect.Top, width, height, isMatch, true);
        }
        private readonly Rect _containerRect;
    }
}
