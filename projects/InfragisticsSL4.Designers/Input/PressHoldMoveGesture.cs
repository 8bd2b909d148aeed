using System.Windows;
using System.Diagnostics.Contracts;
using System.Windows.Input;


namespace Infragistics.Designers.Input
{
	/// <summary>
    /// Defines an base gesture for all pressed and hold and then move.
	/// </summary>
	public class PressHoldMoveGesture : MouseGesture
	{
		/// <summary>
		/// Passing a null root to GetOriginalPositionRelativeTo returns OriginalPositionRootVisual
		/// unchanged, so callers can rely on a position without any conversion in that case.
		/// </summary>
		public PressHoldMoveGesture(Point originalPosition, Point originalPositionRootVisual, Point position, UIElement root)
			: base(GestureAction.PressHoldMove, position, root)
		{
            this.OriginalPosition = originalPosition;
			this.OriginalPositionRootVisual = originalPositionRootVisual;
		}
		internal PressHoldMoveGesture(Point originalPosition, Point originalPositionRootVisual, MouseEventArgs args, UIElement root)
			: base(GestureAction.PressHoldMove, args, root)
		{
            this.OriginalPosition = originalPosition;
			this.OriginalPositionRootVisual = originalPositionRootVisual;
		}
        /// <summary>
        /// With a null element the stored root-visual position comes back as is; otherwise
        /// OriginalPosition goes through the base GetPosition conversion against relativeTo.
        /// </summary>
        public Point GetOriginalPositionRelativeTo(UIElement relativeTo)
        {
            if (relativeTo == null)
                return this.OriginalPositionRootVisual;
            return GetPosition(relativeTo, this.OriginalPosition);
        }

		/// <summary>
		/// Gets the original position on the OriginalHostElement.
		/// </summary>
		public Point OriginalPosition { get; private set; }

		/// <summary>
		/// Gets the original position on the root visual.
		/// </summary>
		public Point OriginalPositionRootVisual { get; private set; }
	}
}
