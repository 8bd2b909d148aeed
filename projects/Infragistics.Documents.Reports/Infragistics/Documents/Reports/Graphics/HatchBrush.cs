/*
 * Keeps a hatch fill as a style plus a foreground and a background color, and turns it into either
 * a System.Drawing hatch brush or an eight-byte pattern table. One constructor copies a
 * System.Drawing hatch brush by mapping its style case by case to the same-named local style and
 * wrapping both native colors. ToNative maps the other way and caches the result in a weak
 * reference. Each setter clears that cache, so the next ToNative call builds a new native brush
 * from the current values. GetStylePattern picks a pattern array from HatchStylePattern by the
 * same style names, with Cross as the fallback in both directions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Holds one eight-byte array per hatch style, read by HatchBrush.GetStylePattern. The arrays
    /// are handed out as they are, with no copy, so any change to an element is seen by every later
    /// caller for every brush with that style.
    /// </summary>
    internal static class HatchStylePattern
	{
		/// <summary>
		/// The static constructor runs once, before any field of the class is first read, so
		/// GetStylePattern never sees these fields unassigned.
		/// </summary>
		static HatchStylePattern()
		{
			BackwardDiagonal = new byte[]
			{
				0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80
			};
			Cross = new byte[]
			{
				0xFF, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80
			};
			DiagonalBrick = new byte[]
			{
				0x01, 0x02, 0x04, 0x08, 0x18, 0x24, 0x42, 0x81
			};
			DiagonalCross = new byte[]
			{
				0x82, 0x44, 0x28, 0x10, 0x28, 0x44, 0x82, 0x01
			};
			Divot = new byte[]
			{
				0x05, 0x00, 0x00, 0x50, 0x20, 0x00, 0x00, 0x02
			};
			ForwardDiagonal = new byte[]
			{
				0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01
			};
			Horizontal = new byte[]
			{
				0xFF, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
			};
			HorizontalBrick = new byte[]
			{
				0xFF, 0x88, 0x88, 0x88, 0xFF, 0x22, 0x22, 0x22
			};
			OutlinedDiamond = new byte[]
			{
				0x82, 0x44, 0x28, 0x10, 0x28, 0x44, 0x82, 0x01
			};
			Percent05 = new byte[]
			{
				0x80, 0x00, 0x00, 0x00, 0x08, 0x00, 0x00, 0x00
			};
			Percent10 = new byte[]
			{
				0x80, 0x00, 0x08, 0x00, 0x80, 0x00, 0x08, 0x00
			};
			Percent20 = new byte[]
			{
				0x88, 0x00, 0x22, 0x00, 0x88, 0x00, 0x22, 0x00
			};
			Percent25 = new byte[]
			{
				0x88, 0x22, 0x88, 0x22, 0x88, 0x22, 0x88, 0x22
			};
			Percent30 = new byte[]
			{
				0xAA, 0x44, 0xAA, 0x11, 0xAA, 0x44, 0xAA, 0x11
			};
			Percent40 = new byte[]
			{
				0xAA, 0x55, 0xAA, 0x51, 0xAA, 0x55, 0xAA, 0x15
			};
			Percent50 = new byte[]
			{
				0xAA, 0x55, 0xAA, 0x55, 0xAA, 0x55, 0xAA, 0x55
			};
			Percent60 = new byte[]
			{
				0xEE, 0x55, 0xBB, 0x55, 0xEE, 0x55, 0xBB, 0x55
			};
			Percent70 = new byte[]
			{
				0x77, 0xDD, 0x77, 0xDD, 0x77, 0xDD, 0x77, 0xDD
			};
			Percent75 = new byte[]
			{
				0x77, 0xFF, 0xDD, 0xFF, 0x77, 0xFF, 0xDD, 0xFF
			};
			Percent80 = new byte[]
			{
				0xEF, 0xFF, 0xFE, 0xFF, 0xEF, 0xFF, 0xFE, 0xFF
			};
			Percent90 = new byte[]
			{
				0xFF, 0xFF, 0xFF, 0xF7, 0xFF, 0xFF, 0xFF, 0x7F
			};
			Shingle = new byte[]
			{
				0x03, 0x84, 0x48, 0x30, 0x0C, 0x02, 0x01, 0x01
			};
			SolidDiamond = new byte[]
			{
				0x10, 0x38, 0x7C, 0xFE, 0x7C, 0x38, 0x10, 0x00
			};
			Sphere = new byte[]
			{
				0x77, 0x89, 0x8F, 0x8F, 0x77, 0x98, 0xF8, 0xF8
			};
			Trellis = new byte[]
			{
				0xFF, 0x66, 0xFF, 0x99, 0xFF, 0x66, 0xFF, 0x99
			};
			Vertical = new byte[]
			{
				0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80, 0x80
			};
			Wave = new byte[]
			{
				0x00, 0x18, 0x25, 0xC0, 0x00, 0x18, 0x25, 0xC0
			};
			Weave = new byte[]
			{
				0x88, 0x54, 0x22, 0x45, 0x88, 0x14, 0x22, 0x51
			};
			ZigZag = new byte[]
			{
				0x81, 0x42, 0x24, 0x18, 0x81, 0x42, 0x24, 0x18
			};
		}

		/// <summary>
		/// These fields are assigned only in the static constructor above.
		/// </summary>
		public static byte[] BackwardDiagonal;
		public static byte[] Cross;
		public static byte[] DiagonalBrick;
		public static byte[] DiagonalCross;
		public static byte[] Divot;
		public static byte[] ForwardDiagonal;
		public static byte[] Horizontal;
		public static byte[] HorizontalBrick;
		public static byte[] OutlinedDiamond;
		public static byte[] Percent05;
		public static byte[] Percent10;
		public static byte[] Percent20;
		public static byte[] Percent25;
		public static byte[] Percent30;
		public static byte[] Percent40;
		public static byte[] Percent50;
		public static byte[] Percent60;
		public static byte[] Percent70;
		public static byte[] Percent75;
		public static byte[] Percent80;
		public static byte[] Percent90;
		public static byte[] Shingle;
		public static byte[] SolidDiamond;
		public static byte[] Sphere;
		public static byte[] Trellis;
		public static byte[] Vertical;
		public static byte[] Wave;
		public static byte[] Weave;
		public static byte[] ZigZag;
	}

	/// <summary>
	/// Defines a <see cref="DirectBrush"/> that fills an area using a hatch pattern that repeats.
	/// </summary>
	public class HatchBrush : DirectBrush
	{
		/// <summary>
		/// The style, and whichever of the three ToNative and GetStylePattern read, is set by both
		/// constructors and by the Style setter.
		/// </summary>
		private HatchStyle _style;
		private Color _foreColor;
		private Color _backColor;
		/// <summary>
		/// Cache for the native brush built by ToNative. It is null until the first ToNative call
		/// and again after any setter runs.
		/// </summary>
		private WeakReference _nativeBrush;
        
		/// <summary>
		/// Initializes a new instance of the <see cref="HatchBrush"/> class.
		/// </summary>
		/// <param name="style">The <see cref="HatchStyle"/> property specifies the HatchBrush pattern of the brush.</param>
		/// <param name="foreColor">Forecolor</param>
		/// <param name="backColor">Backcolor</param>
		public HatchBrush(HatchStyle style, Color foreColor, Color backColor)
		{
			// Both colors are required, because ToNative calls ToNative on each of them when it
			// builds the native brush.
			if (foreColor == null)
				throw new ArgumentNullException("foreColor");
			if (backColor == null)
				throw new ArgumentNullException("backColor");

			_style = style;
			_foreColor = foreColor;
			_backColor = backColor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HatchBrush"/> class.
		/// </summary>
		/// <param name="brush">A native hatch brush to copy.</param>
		public HatchBrush(System.Drawing.Drawing2D.HatchBrush brush)
		{
			// The brush is dereferenced right below for its style and colors, so it is checked
			// first.
			if (brush == null)
				throw new ArgumentNullException("brush");

			// Maps each listed System.Drawing style to the local style of the same name.
			// System.Drawing defines more hatch styles than the ones listed here. Any other style
			// matches no case and leaves _style at its default value, which the switches in
			// ToNative and GetStylePattern then treat like any other value.
			switch (brush.HatchStyle)
			{
				case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal:
					_style = HatchStyle.BackwardDiagonal;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Cross:
					_style = HatchStyle.Cross;
					break;
				case System.Drawing.Drawing2D.HatchStyle.DiagonalBrick:
					_style = HatchStyle.DiagonalBrick;
					break;
				case System.Drawing.Drawing2D.HatchStyle.DiagonalCross:
					_style = HatchStyle.DiagonalCross;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Divot:
					_style = HatchStyle.Divot;
					break;
				case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal:
					_style = HatchStyle.ForwardDiagonal;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Horizontal:
					_style = HatchStyle.Horizontal;
					break;
				case System.Drawing.Drawing2D.HatchStyle.HorizontalBrick:
					_style = HatchStyle.HorizontalBrick;
					break;
				case System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond:
					_style = HatchStyle.OutlinedDiamond;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent05:
					_style = HatchStyle.Percent05;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent10:
					_style = HatchStyle.Percent10;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent20:
					_style = HatchStyle.Percent20;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent25:
					_style = HatchStyle.Percent25;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent30:
					_style = HatchStyle.Percent30;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent40:
					_style = HatchStyle.Percent40;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent50:
					_style = HatchStyle.Percent50;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent60:
					_style = HatchStyle.Percent60;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent70:
					_style = HatchStyle.Percent70;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent75:
					_style = HatchStyle.Percent75;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent80:
					_style = HatchStyle.Percent80;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Percent90:
					_style = HatchStyle.Percent90;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Shingle:
					_style = HatchStyle.Shingle;
					break;
				case System.Drawing.Drawing2D.HatchStyle.SolidDiamond:
					_style = HatchStyle.SolidDiamond;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Sphere:
					_style = HatchStyle.Sphere;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Trellis:
					_style = HatchStyle.Trellis;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Vertical:
					_style = HatchStyle.Vertical;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Wave:
					_style = HatchStyle.Wave;
					break;
				case System.Drawing.Drawing2D.HatchStyle.Weave:
					_style = HatchStyle.Weave;
					break;
				case System.Drawing.Drawing2D.HatchStyle.ZigZag:
					_style = HatchStyle.ZigZag;
					break;
			}

			// The native foreground and background colors are wrapped in local Color objects, so
			// this brush does not refer to the native brush after construction.
			_foreColor = new Color(brush.ForegroundColor);
			_backColor = new Color(brush.BackgroundColor);
		}

		/// <summary>
		/// Gets or sets the background color of the cells in the brush.
		/// </summary>
		/// <seealso cref="ForeColor"/>
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				// The seal check runs before the null check and before any field changes, so a
				// rejected call leaves the brush as it was.
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_backColor = value;

				// Dropping the cache makes the next ToNative call build a brush with the new
				// background. Without this, a live cached brush with the old color would still be
				// returned.
				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of this brush.
		/// </summary>
		/// <seealso cref="BackColor"/>
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				// Same order as in BackColor: the seal check first, then the null check, then the
				// update.
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_foreColor = value;

				// Clearing the cache here keeps ToNative from returning a native brush that still
				// carries the previous foreground color.
				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets the brush pattern.
		/// </summary>
		/// <seealso cref="ForeColor"/>
		/// <seealso cref="BackColor"/>
		public HatchStyle Style
		{
			get { return _style; }
			set
			{
				// No null check is needed, since HatchStyle is an enum value. An unlisted value
				// still works, because it falls to the default in ToNative and GetStylePattern.
				SealableBase.VerifyNotSealed(this);

				_style = value;

				// The cached native brush was built with the old style, so it is dropped.
				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Returns a copy of this Brush.
		/// </summary>
		/// <returns>A copy of this Brush.</returns>
		public override Brush Clone()
		{
			// The copy is built from the current style and colors through the public constructor,
			// so it also passes the null checks. No Clone call is made on the two colors.
			return new HatchBrush(Style, ForeColor, BackColor);
		}

		/// <summary>
		/// Returns the cached native brush while it is still alive. Otherwise it builds and caches
		/// a new one from the current style and colors.
		/// </summary>
		internal override System.Drawing.Brush ToNative()
		{
			// A cleared cache (null) and a target that has already been collected both go through
			// this helper. A null result leads to a rebuild below.
			object target = Utilities.GetWeakReferenceTarget(_nativeBrush);

			// While any caller still holds the last native brush, the same instance is returned,
			// so repeated calls between setter changes do not create new GDI+ objects.
			if (target != null)
				return (System.Drawing.Brush)target;

			// Cross is the fallback. A _style value that matches none of the cases below, such as
			// the default left by the copy constructor for an unmapped style, is drawn as a cross
			// hatch.
			System.Drawing.Drawing2D.HatchStyle style = System.Drawing.Drawing2D.HatchStyle.Cross;

			// The reverse of the mapping in the copy constructor: each local style goes to the
			// System.Drawing style of the same name.
			switch(_style)
			{
				case HatchStyle.BackwardDiagonal:
					style = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
					break;
				case HatchStyle.Cross:
					style = System.Drawing.Drawing2D.HatchStyle.Cross;
					break;
				case HatchStyle.DiagonalBrick:
					style = System.Drawing.Drawing2D.HatchStyle.DiagonalBrick;
					break;
				case HatchStyle.DiagonalCross:
					style = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
					break;
				case HatchStyle.Divot:
					style = System.Drawing.Drawing2D.HatchStyle.Divot;
					break;
				case HatchStyle.ForwardDiagonal:
					style = System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal;
					break;
				case HatchStyle.Horizontal:
					style = System.Drawing.Drawing2D.HatchStyle.Horizontal;
					break;
				case HatchStyle.HorizontalBrick:
					style = System.Drawing.Drawing2D.HatchStyle.HorizontalBrick;
					break;
				case HatchStyle.OutlinedDiamond:
					style = System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
					break;
				case HatchStyle.Percent05:
					style = System.Drawing.Drawing2D.HatchStyle.Percent05;
					break;
				case HatchStyle.Percent10:
					style = System.Drawing.Drawing2D.HatchStyle.Percent10;
					break;
				case HatchStyle.Percent20:
					style = System.Drawing.Drawing2D.HatchStyle.Percent20;
					break;
				case HatchStyle.Percent25:
					style = System.Drawing.Drawing2D.HatchStyle.Percent25;
					break;
				case HatchStyle.Percent30:
					style = System.Drawing.Drawing2D.HatchStyle.Percent30;
					break;
				case HatchStyle.Percent40:
					style = System.Drawing.Drawing2D.HatchStyle.Percent40;
					break;
				case HatchStyle.Percent50:
					style = System.Drawing.Drawing2D.HatchStyle.Percent50;
					break;
				case HatchStyle.Percent60:
					style = System.Drawing.Drawing2D.HatchStyle.Percent60;
					break;
				case HatchStyle.Percent70:
					style = System.Drawing.Drawing2D.HatchStyle.Percent70;
					break;
				case HatchStyle.Percent75:
					style = System.Drawing.Drawing2D.HatchStyle.Percent75;
					break;
				case HatchStyle.Percent80:
					style = System.Drawing.Drawing2D.HatchStyle.Percent80;
					break;
				case HatchStyle.Percent90:
					style = System.Drawing.Drawing2D.HatchStyle.Percent90;
					break;
				case HatchStyle.Shingle:
					style = System.Drawing.Drawing2D.HatchStyle.Shingle;
					break;
				case HatchStyle.SolidDiamond:
					style = System.Drawing.Drawing2D.HatchStyle.SolidDiamond;
					break;
				case HatchStyle.Sphere:
					style = System.Drawing.Drawing2D.HatchStyle.Sphere;
					break;
				case HatchStyle.Trellis:
					style = System.Drawing.Drawing2D.HatchStyle.Trellis;
					break;
				case HatchStyle.Vertical:
					style = System.Drawing.Drawing2D.HatchStyle.Vertical;
					break;
				case HatchStyle.Wave:
					style = System.Drawing.Drawing2D.HatchStyle.Wave;
					break;
				case HatchStyle.Weave:
					style = System.Drawing.Drawing2D.HatchStyle.Weave;
					break;
				case HatchStyle.ZigZag:
					style = System.Drawing.Drawing2D.HatchStyle.ZigZag;
					break;
			}

			// Both colors are converted at this point, so a color changed through a setter takes
			// effect only in brushes built after that change.
			System.Drawing.Brush nativeBrush = new System.Drawing.Drawing2D.HatchBrush(style,
				_foreColor.ToNative(), _backColor.ToNative());

			// A weak reference lets the garbage collector reclaim the native brush once no caller
			// holds it. The next ToNative call then builds a fresh one instead of keeping it alive
			// for the life of this object.
			_nativeBrush = new WeakReference(nativeBrush);

			return nativeBrush;
		}

		/// <summary>
		/// Returns the <see cref="BrushType"/> of this Brush.
		/// </summary>
		public override BrushType Type
		{
			// The value is fixed, so code that switches on Type can treat any HatchBrush as a
			// hatch fill without a type test.
			get { return BrushType.Hatch; }
		}

		/// <summary>
		/// Instance shortcut for the static overload, passing this brush.
		/// </summary>
		internal byte[] GetStylePattern()
		{
			return GetStylePattern(this);
		}

		/// <summary>
		/// Returns the shared pattern array for the brush's style. For example, a brush with Style
		/// Percent50 gets the HatchStylePattern.Percent50 array itself, not a copy. The brush must
		/// not be null, since its Style is read without a check.
		/// </summary>
		internal static byte[] GetStylePattern(HatchBrush brush)
		{
			// Cross is the fallback here too, matching ToNative, so an unmatched style gets the
			// same pattern in both outputs.
			byte[] pattern = HatchStylePattern.Cross;

			switch (brush.Style)
			{
				case HatchStyle.BackwardDiagonal:
					pattern = HatchStylePattern.BackwardDiagonal;
					break;
				case HatchStyle.Cross:
					pattern = HatchStylePattern.Cross;
					break;
				case HatchStyle.DiagonalBrick:
					pattern = HatchStylePattern.DiagonalBrick;
					break;
				case HatchStyle.DiagonalCross:
					pattern = HatchStylePattern.DiagonalCross;
					break;
				case HatchStyle.Divot:
					pattern = HatchStylePattern.Divot;
					break;
				case HatchStyle.ForwardDiagonal:
					pattern = HatchStylePattern.ForwardDiagonal;
					break;
				case HatchStyle.Horizontal:
					pattern = HatchStylePattern.Horizontal;
					break;
				case HatchStyle.HorizontalBrick:
					pattern = HatchStylePattern.HorizontalBrick;
					break;
				case HatchStyle.OutlinedDiamond:
					pattern = HatchStylePattern.OutlinedDiamond;
					break;
				case HatchStyle.Percent05:
					pattern = HatchStylePattern.Percent05;
					break;
				case HatchStyle.Percent10:
					pattern = HatchStylePattern.Percent10;
					break;
				case HatchStyle.Percent20:
					pattern = HatchStylePattern.Percent20;
					break;
				case HatchStyle.Percent25:
					pattern = HatchStylePattern.Percent25;
					break;
				case HatchStyle.Percent30:
					pattern = HatchStylePattern.Percent30;
					break;
				case HatchStyle.Percent40:
					pattern = HatchStylePattern.Percent40;
					break;
				case HatchStyle.Percent50:
					pattern = HatchStylePattern.Percent50;
					break;
				case HatchStyle.Percent60:
					pattern = HatchStylePattern.Percent60;
					break;
				case HatchStyle.Percent70:
					pattern = HatchStylePattern.Percent70;
					break;
				case HatchStyle.Percent75:
					pattern = HatchStylePattern.Percent75;
					break;
				case HatchStyle.Percent80:
					pattern = HatchStylePattern.Percent80;
					break;
				case HatchStyle.Percent90:
					pattern = HatchStylePattern.Percent90;
					break;
				case HatchStyle.Shingle:
					pattern = HatchStylePattern.Shingle;
					break;
				case HatchStyle.SolidDiamond:
					pattern = HatchStylePattern.SolidDiamond;
					break;
				case HatchStyle.Sphere:
					pattern = HatchStylePattern.Sphere;
					break;
				case HatchStyle.Trellis:
					pattern = HatchStylePattern.Trellis;
					break;
				case HatchStyle.Vertical:
					pattern = HatchStylePattern.Vertical;
					break;
				case HatchStyle.Wave:
					pattern = HatchStylePattern.Wave;
					break;
				case HatchStyle.Weave:
					pattern = HatchStylePattern.Weave;
					break;
				case HatchStyle.ZigZag:
					pattern = HatchStylePattern.ZigZag;
					break;
			}

			// The array returned is the static field itself, so callers share it with every other
			// brush of the same style.
			return pattern;
		}
	}
}
