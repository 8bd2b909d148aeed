/*
 * Extension methods pair ToNative and ToModel for each primitive: colors, thicknesses and corner
 * radii are rebuilt field by field, enum values are returned unchanged, and sizes and rects are
 * rebuilt only when not empty, with the empty value passed through. Dimensions and Position
 * convert only toward the native side, and points have three paths: ToPrimitive, ToNative from
 * shape points, and ToModel to shape points. Every method is static and keeps no state between
 * calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// Converts between the tool's model primitives and Silverlight types (the model's colors, thicknesses, sizes,
	/// alignments, keys, rects and points are the System.Windows types, so those conversions are identities). The ToNative and ToModel
	/// pairs round-trip, so a change to one direction needs the matching change in the other.
	/// </summary>
	public static class PrimitiveExtensions
	{
		/// <summary>
		/// Builds a new Color from the argument's four channels, so alpha, red, green and blue come
		/// through unchanged; for example A=128, R=255, G=0, B=0 yields the same half-transparent
		/// red.
		/// </summary>
		public static System.Windows.Media.Color ToNative(this System.Windows.Media.Color color)
		{
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static System.Windows.Media.Color ToModel(this System.Windows.Media.Color color)
		{
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		
		/// <summary>
		/// The Thickness constructor takes left, top, right, bottom, matching the order passed
		/// here; swapping two arguments would silently mirror the edges.
		/// </summary>
		public static System.Windows.Thickness ToNative(this System.Windows.Thickness thickness)
		{
			return new System.Windows.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}

		public static System.Windows.Thickness ToModel(this System.Windows.Thickness thickness)
		{
			return new System.Windows.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}

		/// <summary>
		/// CornerRadius takes its corners clockwise from top-left, so bottom-right is the third
		/// argument and bottom-left the fourth.
		/// </summary>
		public static CornerRadius ToNative(this System.Windows.CornerRadius cornerRadius)
		{
			return new CornerRadius(cornerRadius.TopLeft, cornerRadius.TopRight, cornerRadius.BottomRight, cornerRadius.BottomLeft);
		}

		public static System.Windows.CornerRadius ToModel(this CornerRadius cornerRadius)
		{
			return new System.Windows.CornerRadius(cornerRadius.TopLeft, cornerRadius.TopRight, cornerRadius.BottomRight, cornerRadius.BottomLeft);
		}

		/// <summary>
		/// From here through ModifierKeys each method returns its argument as is, so a value such
		/// as Dock.Left maps to Dock.Left in both directions.
		/// </summary>
		public static Dock ToNative(this System.Windows.Controls.Dock dock)
		{
			return dock;
		}

		public static System.Windows.Controls.Dock ToModel(this Dock dock)
		{
			return dock;
		}

		public static VerticalAlignment ToNative(this System.Windows.VerticalAlignment verticalAlignment)
		{
			return verticalAlignment;
		}

		public static System.Windows.VerticalAlignment ToModel(this VerticalAlignment verticalAlignment)
		{
			return verticalAlignment;
		}

		public static HorizontalAlignment ToNative(this System.Windows.HorizontalAlignment horizontalAlignment)
		{
			return horizontalAlignment;
		}

		public static System.Windows.HorizontalAlignment ToModel(this HorizontalAlignment horizontalAlignment)
		{
			return horizontalAlignment;
		}

		public static TextAlignment ToNative(this System.Windows.TextAlignment textAlignment)
		{
			return textAlignment;
		}

		public static System.Windows.TextAlignment ToModel(this TextAlignment textAlignment)
		{
			return textAlignment;
		}

		public static Orientation ToNative(this System.Windows.Controls.Orientation orientation)
		{
			return orientation;
		}

		public static System.Windows.Controls.Orientation ToModel(this Orientation orientation)
		{
			return orientation;
		}

		public static Key ToNative(this System.Windows.Input.Key key)
		{
			return key;
		}

		public static System.Windows.Input.Key ToModel(this Key key)
		{
			return key;
		}

		public static ModifierKeys ToNative(this System.Windows.Input.ModifierKeys modifierKeys)
		{
			return modifierKeys;
		}

		public static System.Windows.Input.ModifierKeys ToModel(this ModifierKeys modifierKeys)
		{
			return modifierKeys;
		}
        /// <summary>
        /// A negative width or height is mapped to Size.Empty instead of being passed to the Size
        /// constructor, which throws on negative values; for example Width -1, Height 20 gives
        /// Size.Empty, while 0 by 0 gives a real zero size.
        /// </summary>
        public static Size ToNative(this Model.Primitives.Dimensions dimensions)
        {
            if (dimensions.Width < 0 || dimensions.Height < 0)
            {
                return Size.Empty;
            }

            return new Size(dimensions.Width, dimensions.Height);
        }

        /// <summary>
        /// Size.Empty stores negative infinity in both dimensions, so it is returned directly;
        /// rebuilding it through the constructor would throw. Any other size has its width and
        /// height copied.
        /// </summary>
        public static Size ToNative(this System.Windows.Size size)
		{
			if (size.IsEmpty)
			{
				return Size.Empty;
			}

			return new Size(size.Width, size.Height);
		}

		/// <summary>
		/// Same empty guard as ToNative, so an empty size round-trips as Size.Empty.
		/// </summary>
		public static System.Windows.Size ToModel(this Size size)
		{
			if (size.IsEmpty)
			{
				return System.Windows.Size.Empty;
			}

			return new System.Windows.Size(size.Width, size.Height);
		}

		/// <summary>
		/// Rect.Empty has a negative infinite size, which the Rect constructor rejects, so it is
		/// returned as is; otherwise X, Y, Width and Height are copied, and (10, 20, 30, 40) stays
		/// (10, 20, 30, 40).
		/// </summary>
		public static Rect ToNative(this System.Windows.Rect rect)
		{
			if (rect.IsEmpty)
			{
				return Rect.Empty;
			}

			return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static System.Windows.Rect ToModel(this Rect rect)
		{
			if (rect.IsEmpty)
			{
				return System.Windows.Rect.Empty;
			}
			
			return new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Position has no empty case here; X and Y go straight into a Point, and no ToModel
		/// overload leads back to Position.
		/// </summary>
		public static Point ToNative(this Model.Primitives.Position position)
		{
			return new Point(position.X, position.Y);
		}

		public static Point ToNative(this System.Windows.Point point)
		{
			return new Point(point.X, point.Y);
		}

		/// <summary>
		/// ToModel on Point returns a shape Point, so getting a System.Windows.Point back goes
		/// through this method instead.
		/// </summary>
		public static System.Windows.Point ToPrimitive(this Point point)
		{
			return new System.Windows.Point(point.X, point.Y);
		}

		public static Point ToNative(this Model.Views.Controls.Shapes.Point point)
		{
			return new Point(point.X, point.Y);
		}

		/// <summary>
		/// Pairs with the shape-point ToNative above; X and Y are copied both ways, so a shape
		/// point (3, 4) comes back as (3, 4).
		/// </summary>
		public static Model.Views.Controls.Shapes.Point ToModel(this Point point)
		{
			return new Model.Views.Controls.Shapes.Point(point.X, point.Y);
		}

	}
}
