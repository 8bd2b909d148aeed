/*
 * Adapts a TextBlock to the ITextElement contract by forwarding font, alignment, wrapping, line
 * metrics, size, position and text to the block and to its Canvas attached properties. Unlike the
 * box adapters it has no wrapper, and it reports padding and actual width unchanged. The border
 * and content-alignment members throw NotSupportedException on both get and set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class TextBlockElement : ITextElement
	{
		#region fields
		private readonly TextBlock _text;
		#endregion

		#region constr
		public TextBlockElement(TextBlock text)
		{
			_text = text;
		}
		#endregion

		#region properties
		public double FontSize
		{
			get
			{
				return _text.FontSize;
			}
			set
			{
				_text.FontSize = value;
			}
		}

		public FontWeight FontWeight
		{
			get
			{
				return _text.FontWeight;
			}
			set
			{
				_text.FontWeight = value;
			}
		}

		public FontStyle FontStyle
		{
			get
			{
				return _text.FontStyle;
			}
			set
			{
				_text.FontStyle = value;
			}
		}

		public Thickness Padding
		{
			get
			{
				// Returned as stored, without the 1-unit inset the box adapters add.
				return _text.Padding;
			}
			set
			{
				_text.Padding = value;
			}
		}
		public Thickness BorderThickness
		{
			get
			{
				// Both reading and writing throw NotSupportedException, so this member cannot be
				// used on a text block element.
				throw new NotSupportedException("Textblocks don't have border.");
			}
			set
			{
				throw new NotSupportedException("Textblocks don't have border.");
			}
		}

		public TextAlignment TextAlignment
		{
			get
			{
				return _text.TextAlignment;
			}
			set
			{
				_text.TextAlignment = value;
			}
		}

		public FontFamily FontFamily
		{
			get
			{
				return _text.FontFamily;
			}
			set
			{
				_text.FontFamily = value;
			}
		}

		public TextWrapping TextWrapping
		{
			get
			{
				return _text.TextWrapping;
			}
			set
			{
				_text.TextWrapping = value;
			}
		}


		public double ActualWidth
		{
			get
			{
				// The block's rendered width as-is; the box adapters subtract 4 here.
				return _text.ActualWidth;
			}
		}

		public string Text
		{
			get
			{
				return _text.Text;
			}

			set
			{
				_text.Text = value;
			}
		}

		public bool HasElement
		{
			get
			{
				return _text != null;
			}
		}

		public double ActualHeight
		{
			get
			{
				return _text.ActualHeight;
			}
		}

		public double Width
		{
			get
			{
				return _text.Width;
			}

			set
			{
				_text.Width = value;
			}
		}

		public double Left
		{
			get
			{
				// Position always comes from the block's own Canvas.Left and Canvas.Top, because
				// there is no wrapper to move.
				return Canvas.GetLeft(_text);
			}
			set
			{
				Canvas.SetLeft(_text, value);
			}
		}

		public double Top
		{
			get
			{
				return Canvas.GetTop(_text);
			}
			set
			{
				Canvas.SetTop(_text, value);
			}
		}

		public VerticalAlignment VerticalContentAlignment
		{
			get
			{
				// Both content alignment members throw on read and write; TextAlignment is the
				// alignment member a block supports.
				throw new NotSupportedException("Textblock don't content.");
			}
			set
			{
				throw new NotSupportedException("Textblock don't content.");
			}
		}

		public HorizontalAlignment HorizontalContentAlignment
		{
			get
			{
				throw new NotSupportedException("Textblock don't content.");
			}
			set
			{
				throw new NotSupportedException("Textblock don't content.");
			}
		}

		public double Height
		{
			get
			{
				return _text.Height;
			}

			set
			{
				_text.Height = value;
			}
		}

		public LineStackingStrategy LineStackingStrategy
		{
			get
			{
				return _text.LineStackingStrategy;
			}
			set
			{
				_text.LineStackingStrategy = value;
			}
		}

		public double LineHeight
		{
			get
			{
				return _text.LineHeight;
			}
			set
			{
				_text.LineHeight = value;
			}
		}
		#endregion

		#region methods
		public void Measure(Size size)
		{
			_text.Measure(size);
		}

		public GeneralTransform TransformToVisual(UIElement ownerControl)
		{
			try
			{
				// Exceptions from the transform lookup, such as when the elements have no common
				// visual ancestor, become a null result.
				return _text.TransformToVisual(ownerControl);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void ClearFontFamily()
		{
			// Calls ClearValue on the block with Control.FontFamilyProperty to remove its local
			// font family.
			_text.ClearValue(Control.FontFamilyProperty);
		}
		#endregion

		public event SizeChangedEventHandler SizeChanged
		{
			// Subscriptions are forwarded to the block itself; no handler list is kept here.
			add { _text.SizeChanged += value; }
			remove { _text.SizeChanged -= value; }
		}

		public event EventHandler LayoutUpdated
		{
			add { _text.LayoutUpdated += value; }
			remove { _text.LayoutUpdated -= value; }
		}
	}
}
