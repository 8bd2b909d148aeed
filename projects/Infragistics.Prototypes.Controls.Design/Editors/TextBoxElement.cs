/*
 * Adapts a TextBox, optionally hosted in a wrapper element, to the ITextElement contract by
 * forwarding text, font, alignment, wrapping, line metrics and size to the box. Canvas position
 * goes to the wrapper when one is present, otherwise to the box. The constructor sets line
 * stacking so the box's actual height fits its text. Padding and actual width are reported with
 * the box's inner inset taken into account. AlignToRight and AlignToCenterOrLeft flip or restore
 * the horizontal scale of the box and the wrapper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class TextBoxElement : ITextElement
	{
		#region fields

		private readonly TextBox _text;
		private readonly UIElement _wrapper;
		#endregion

		#region properties

		/// <summary>
		/// The wrapper may be null; only Left, Top, Wrapper and the scale methods look at it.
		/// </summary>
		public TextBoxElement(TextBox text, UIElement wrapper = null)
		{
			_wrapper = wrapper;
			_text = text;
			//This is inset by 1 top/bottom in the template, the height for a textbox that a properly renders the text is Actual height, else it will be clipped
			_text.LineStackingStrategy = LineStackingStrategy.MaxHeight;
			_text.LineHeight = 0;
		}

		/// <summary>
		/// The hosting element given to the constructor, or null when there is none.
		/// </summary>
		public UIElement Wrapper
		{
			get
			{
				return _wrapper;
			}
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
				// Each side of the box's padding grows by 1, so a stored 2,3,2,3 reads back as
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
				// The getter and the setter both choose the wrapper when it exists, so Left and
				// Top always refer to the same element.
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

		public double ActualWidth
		{
			get
			{
				// Subtracts 4 from the rendered width and clamps at 0: a width of 120 reports 116,
				// and a width of 3 reports 0.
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
		#endregion

		#region methods

		public GeneralTransform TransformToVisual(UIElement ownerControl)
		{
			try
			{
				// Any exception while computing the transform, for instance between unrelated
				// visual trees, yields null instead.
				return _text.TransformToVisual(ownerControl);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void ClearFontFamily()
		{
			_text.ClearValue(TextBox.FontFamilyProperty);
		}

		public void Measure(Size size)
		{
			_text.Measure(size);
		}

		public void AlignToRight()
		{
			// A ScaleX of -1 mirrors the box and the wrapper horizontally; AlignToCenterOrLeft
			// sets 1 to restore the normal orientation.
			SetWrapperAndTextScale(-1);
		}

		public void AlignToCenterOrLeft()
		{
			SetWrapperAndTextScale(1);
		}

		private void SetWrapperAndTextScale(double value)
		{
			//while tring to release the binding that we set on the scale transform to external element when the scale transform belongs to the internal designer control 
			// we get an exception. For the internal designer surface we don't need to do any change of the scale
			if (_text != null && _text.RenderTransform is ScaleTransform)
			{
				((ScaleTransform)_text.RenderTransform).ScaleX = value;
			}
			// Each element is checked on its own: only a RenderTransform that is a ScaleTransform
			// is changed, and any other transform, or none, is left untouched.
			if (_wrapper != null && _wrapper.RenderTransform is ScaleTransform)
			{
				((ScaleTransform)_wrapper.RenderTransform).ScaleX = value;
			}
		}
		#endregion

		public event SizeChangedEventHandler SizeChanged
		{
			// Subscriptions go straight to the box, not to the wrapper.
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
