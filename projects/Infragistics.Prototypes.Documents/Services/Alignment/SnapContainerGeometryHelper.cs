/*
 * Converts element geometry between container-relative and absolute coordinates, and measures an
 * element's distance to the container's edges, for one container Rect fixed at construction. Going
 * to absolute adds the container's top-left offset, and going to relative subtracts it. Right and
 * bottom margins and shifts are measured against the container's width and height, not its
 * absolute right or bottom, so they expect container-relative element coordinates.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	public class SnapContainerGeometryHelper 
	{
		#region Members
		private Rect _container; 
		#endregion
		#region Constructor
		public SnapContainerGeometryHelper(Rect container)
		{
			_container = container; 
		}
		#endregion
		#region Properties
		public Rect											ContainerBounds			{ get { return _container; } } 
		#endregion
		#region Methods
		#region Static to translate element with regard to another container
		public static Bounds MakeAbsolute(Bounds relative, Rect container)
		{
			// The (int) casts truncate toward zero, so a container at Left 10.7 moves the bounds
			// by 10, whereas MakeAbsoluteRect keeps the fraction.
			return relative.Move((int)container.Left, (int)container.Top);
		}
		#endregion
		#region Make absolute
		/// <summary>
		/// Returns absolute position of the element
		/// with regard to the container
		/// </summary>
		/// <param name="relative">Element</param>
		public Rect MakeAbsoluteRect(Bounds relative)
		{
			return new Rect(relative.Left + _container.Left, relative.Top + _container.Top, relative.Width, relative.Height);
		}
		#endregion
		#region Margins
		public double LeftMargin(Rect element)												{ return element.Left; }
		/// <summary>
		/// Uses the container width rather than its Right, so the element must be
		/// container-relative; width 200 and element Right 150 give 50.
		/// </summary>
		public double RightMargin(Rect element)												{ return _container.Width - element.Right; }
		public double TopMargin(Rect element)												{ return element.Top; }
		public double BottomMargin(Rect element)											{ return _container.Height - element.Bottom; }
		public double RightMargin(Bounds element)											{ return _container.Width - element.Right; }
		public double BottomMargin(Bounds element)											{ return _container.Height - element.Bottom; } 
		#endregion
		#region Make relative (to the canvas)
		/// <summary>
		/// Subtracting the container's top-left maps a rect at the container origin to (0,0), the
		/// inverse of MakeAbsoluteRect.
		/// </summary>
		public Rect MakeRelative(Rect element)												{ return element.Move(-_container.Left, -_container.Top); }
		public double MakeRelativeX(double x)												{ return x - _container.Left; }	
		public double MakeRelativeY(double y)												{ return y - _container.Top; }	
		#endregion
		public Bounds MakeAbsolute(Bounds element)											{ return MakeAbsolute(element, _container); }
		#region Shift
		/// <summary>
		/// Gives the coordinate that lies the given distance in from the container's right edge, in
		/// relative terms; width 200 and distance 30 give 170.
		/// </summary>
		public double ShiftRight(double distance)											{ return _container.Width - distance; }
		public double ShiftBottom(double distance)											{ return _container.Height - distance; } 
		#endregion
		#endregion
	}
}
