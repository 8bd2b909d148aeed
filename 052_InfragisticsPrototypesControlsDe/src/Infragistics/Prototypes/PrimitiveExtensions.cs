using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// Converts between the tool's model primitives and Silverlight types. The ToNative and ToModel
	/// pairs round-trip, so a change to one direction needs the matching change in the other.
	/// </summary>
	public static class PrimitiveExtensions
	{
		public static System.Windows.Media.Color ToNative(this Model.Views.Primitives.Color color)
		{
			// FromArgb takes alpha first. Passing the channels in any other order would silently
			// mix them up.
			return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static Model.Views.Primitives.Color ToModel(this System.Windows.Media.Color color)
		{
			return Model.Views.Primitives.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		
		public static System.Windows.Thickness ToNative(this Model.Views.Primitives.Thickness thickness)
		{
			return new System.Windows.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}

		public static Model.Views.Primitives.Thickness ToModel(this System.Windows.Thickness thickness)
		{
			return new Model.Views.Primitives.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}

		public static CornerRadius ToNative(this Model.Views.Primitives.CornerRadius cornerRadius)
		{
			// The Silverlight CornerRadius constructor takes its corners clockwise from top-left,
			// so BottomRight comes before BottomLeft here.
			return new CornerRadius(cornerRadius.TopLeft, cornerRadius.TopRight, cornerRadius.BottomRight, cornerRadius.BottomLeft);
		}

		public static Model.Views.Primitives.CornerRadius ToModel(this CornerRadius cornerRadius)
		{
			return new Model.Views.Primitives.CornerRadius(cornerRadius.TopLeft, cornerRadius.TopRight, cornerRadius.BottomRight, cornerRadius.BottomLeft);
		}

		public static Dock ToNative(this Model.Views.Primitives.Dock dock)
		{
			// An enum cast maps by underlying integer value, not by name. Both enums must keep the
			// same numbers for every member; otherwise this maps silently to a different member.
			return (Dock)dock; //same string representation
		}

		public static Model.Views.Primitives.Dock ToModel(this Dock dock)
		{
			return (Model.Views.Primitives.Dock)dock; //same string representation
		}

		public static VerticalAlignment ToNative(this Model.Views.Primitives.VerticalAlignment verticalAlignment)
		{
			return (VerticalAlignment)verticalAlignment; //same string representation
		}

		public static Model.Views.Primitives.VerticalAlignment ToModel(this VerticalAlignment verticalAlignment)
		{
			return (Model.Views.Primitives.VerticalAlignment)verticalAlignment; //same string representation
		}

		public static HorizontalAlignment ToNative(this Model.Views.Primitives.HorizontalAlignment horizontalAlignment)
		{
			return (HorizontalAlignment)horizontalAlignment; //same string representation
		}

		public static Model.Views.Primitives.HorizontalAlignment ToModel(this HorizontalAlignment horizontalAlignment)
		{
			return (Model.Views.Primitives.HorizontalAlignment)horizontalAlignment; //same string representation
		}

		public static TextAlignment ToNative(this Model.Views.Primitives.TextAlignment textAlignment)
		{
			return (TextAlignment)textAlignment; //same string representation
		}

		public static Model.Views.Primitives.TextAlignment ToModel(this TextAlignment textAlignment)
		{
			return (Model.Views.Primitives.TextAlignment)textAlignment; //same string representation
		}

		public static Orientation ToNative(this Model.Views.Primitives.Orientation orientation)
		{
			return (Orientation)orientation; //same string representation
		}

		public static Model.Views.Primitives.Orientation ToModel(this Orientation orientation)
		{
			return (Model.Views.Primitives.Orientation)orientation; //same string representation
		}

		public static Key ToNative(this Model.Views.Primitives.Key key)
		{
			return (Key)key; //same string representation
		}

		public static Model.Views.Primitives.Key ToModel(this Key key)
		{
			return (Model.Views.Primitives.Key)key; //same string representation
		}

		public static ModifierKeys ToNative(this Model.Views.Primitives.ModifierKeys modifierKeys)
		{
			return (ModifierKeys)modifierKeys; //same string representation
		}

		public static Model.Views.Primitives.ModifierKeys ToModel(this ModifierKeys modifierKeys)
		{
			return (Model.Views.Primitives.ModifierKeys)modifierKeys; //same string representation
		}
        /// <summary>
        /// Negative dimensions become Size.Empty, because the Silverlight Size constructor throws
        /// on a negative width or height. For example, Dimensions(-1, 20) yields Size.Empty instead
        /// of an exception.
        /// </summary>
        public static Size ToNative(this Model.Primitives.Dimensions dimensions)
        {
            if (dimensions.Width < 0 || dimensions.Height < 0)
            {
                return Size.Empty;
            }

            return new Size(dimensions.Width, dimensions.Height);
        }

        public static Size ToNative(this Model.Views.Primitives.Size size)
		{
			// The empty sentinel is mapped explicitly. Its negative sizes cannot be passed through
			// the Size constructor.
			if (size.IsEmpty)
			{
				return Size.Empty;
			}

			return new Size(size.Width, size.Height);
		}

		public static Model.Views.Primitives.Size ToModel(this Size size)
		{
			if (size.IsEmpty)
			{
				return Model.Views.Primitives.Size.Empty;
			}

			return new Model.Views.Primitives.Size(size.Width, size.Height);
		}

		public static Rect ToNative(this Model.Primitives.Rect rect)
		{
			// Rect.Empty carries negative sizes that the Rect constructor rejects, so the empty
			// case is mapped as a sentinel in both directions.
			if (rect.IsEmpty)
			{
				return Rect.Empty;
			}

			return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static Model.Primitives.Rect ToModel(this Rect rect)
		{
			if (rect.IsEmpty)
			{
				return Model.Primitives.Rect.Empty;
			}
			
			return new Model.Primitives.Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Position and Point from the primitives model both map onto the same native Point.
		/// </summary>
		public static Point ToNative(this Model.Primitives.Position position)
		{
			return new Point(position.X, position.Y);
		}

		public static Point ToNative(this Model.Primitives.Point point)
		{
			return new Point(point.X, point.Y);
		}

		/// <summary>
		/// This is not named ToModel, because ToModel(Point) already returns the shapes Point. Two
		/// extensions on the same parameter type cannot differ only by return type.
		/// </summary>
		public static Model.Primitives.Point ToPrimitive(this Point point)
		{
			return new Model.Primitives.Point(point.X, point.Y);
		}

		public static Point ToNative(this Model.Views.Controls.Shapes.Point point)
		{
			return new Point(point.X, point.Y);
		}

		public static Model.Views.Controls.Shapes.Point ToModel(this Point point)
		{
			return new Model.Views.Controls.Shapes.Point(point.X, point.Y);
		}

	}
}
