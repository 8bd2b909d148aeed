/*
 * Adapts a PasswordBox, optionally hosted in a wrapper element, to the ITextElement contract by
 * forwarding font, size, alignment, border, padding and password text to the box. Canvas position
 * is read and written on the wrapper when one is given, otherwise on the box. The multi-line
 * members throw NotSupportedException, text alignment and wrapping are fixed, and padding and
 * actual width are adjusted for the box's inner inset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class PasswordBoxElement : ITextElement
	{
		#region fields
		private readonly PasswordBox _text;
		private readonly UIElement _wrapper;
		#endregion

		#region properties
		/// <summary>
		/// Every member except HasElement reads the box; the wrapper only changes which element
		/// Left and Top use.
		/// </summary>
		public PasswordBoxElement(PasswordBox text, UIElement wrapper = null)
		{
			_text = text;
			_wrapper = wrapper;
		}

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

		public VerticalAlignment VerticalContentAlignment
		{
			get
			{
				return _text.VerticalContentAlignment;
			}
			set
			{
				_text.VerticalContentAlignment = value;
			}
		}

		public HorizontalAlignment HorizontalContentAlignment
		{
			get
			{
				return _text.HorizontalContentAlignment;
			}
			set
			{
				_text.HorizontalContentAlignment = value;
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
				// Both accessors throw NotSupportedException, as do those of LineHeight, so line
				// metrics cannot be read or set through a password box element.
				throw new NotSupportedException("PasswordBoxes don't support multiple lines.");
			}
			set
			{
				throw new NotSupportedException("PasswordBoxes don't support multiple lines.");
			}
		}

		public double LineHeight
		{
			get
			{
				throw new NotSupportedException("PasswordBoxes don't support multiple lines.");
			}
			set
			{
				throw new NotSupportedException("PasswordBoxes don't support multiple lines.");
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
				//Inset by 1 on left, right, bottom, top
				Thickness thickness = _text.Padding;
				// Adds 1 to each side of the box's own padding, so a stored 2,3,2,3 reads as
				// 3,4,3,4; the setter stores its value unchanged.
				return new Thickness(thickness.Left + 1, _text.Padding.Top + 1, _text.Padding.Right + 1, _text.Padding.Bottom + 1);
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
				return _text.BorderThickness;
			}
			set
			{
				_text.BorderThickness = value;
			}
		}

		public TextAlignment TextAlignment
		{
			get
			{
				// Always reports left alignment, and the setter discards its value, so the box's
				// alignment never changes through this element.
				return TextAlignment.Left;
			}
			set
			{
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
				// Fixed at NoWrap; assignments are ignored.
				return TextWrapping.NoWrap;
			}
			set
			{
			}
		}


		public double ActualWidth
		{
			get
			{
				// Subtracts 4 from the rendered width and clamps at 0: a width of 50 gives 46,
				// while 3 gives 0 instead of a negative value.
				return (_text.ActualWidth > 4) ? _text.ActualWidth - 4 : 0;
			}
		}

		public double ActualHeight
		{
			get
			{
				return _text.ActualHeight;
			}
		}
		public string Text
		{
			get
			{
				return _text.Password;
			}
			set
			{
				_text.Password = value;
			}
		}

		public bool HasElement
		{
			get
			{
				return _text != null;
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
				// With a wrapper, the wrapper's Canvas.Left is used instead of the box's; the
				// setter and Top follow the same rule, so reads and writes always reach the same
				// element.
				if (_wrapper == null)
				{
					return Canvas.GetLeft(_text);
				}
				else
				{
					return Canvas.GetLeft(_wrapper);
				}
			}
			set
			{
				if (_wrapper != null)
				{
					Canvas.SetLeft(_wrapper, value);
				}
				else
				{
					Canvas.SetLeft(_text, value);
				}
			}
		}

		public double Top
		{
			get
			{
				if (_wrapper == null)
				{
					return Canvas.GetTop(_text);
				}
				else
				{
					return Canvas.GetTop(_wrapper);
				}
			}
			set
			{
				if (_wrapper != null)
				{
					Canvas.SetTop(_wrapper, value);
				}
				else
				{
					Canvas.SetTop(_text, value);
				}
			}
		}

		public GeneralTransform TransformToVisual(UIElement ownerControl)
		{
			try
			{
				// Any exception from the platform, such as when the two elements share no visual
				// ancestor, becomes a null result, so callers need to check for null.
				return _text.TransformToVisual(ownerControl);
			}
			catch (Exception)
			{
				return null;
			}
		}
		#endregion

		#region methods

		public void Measure(Size size)
		{
			_text.Measure(size);
		}

		public void ClearFontFamily()
		{
			// Clears the box's local font family, so a value from a style or from inheritance can
			// apply again.
			_text.ClearValue(PasswordBox.FontFamilyProperty);
		}
		#endregion

		public event SizeChangedEventHandler SizeChanged
		{
			// Handlers are attached directly to the box; no handler list is kept here.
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
