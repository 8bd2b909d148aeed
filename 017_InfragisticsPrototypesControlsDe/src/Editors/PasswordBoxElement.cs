/*
 * Adapts a PasswordBox to ITextElement so editing code can size, style and place it like any other
 * text element. Most members pass straight through to the PasswordBox, while canvas position goes
 * to the optional wrapper instead when one is given, and the two events attach handlers directly
 * on the PasswordBox. The line-related members throw NotSupportedException, and alignment and
 * wrapping report fixed values and ignore writes, since the control holds a single line. Text
 * reads and writes the Password property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    /// <summary>
    /// Wraps the actual edit PasswordBox and provides an adapter to the ITextElement interface.
    /// </summary>
    public class PasswordBoxElement : ITextElement
    {
        private readonly PasswordBox _text;
        /// <summary>
        /// When not null, this element rather than the PasswordBox is the one that Left and Top
        /// read and move on the Canvas.
        /// </summary>
        private readonly UIElement _wrapper;

        public PasswordBoxElement(PasswordBox text, UIElement wrapper = null)
        {
            _text = text;
            _wrapper = wrapper;
        }

        public double FontSize
        {
            get { return _text.FontSize; }
            set
            {
                _text.FontSize = value;
            }
        }
        
        public VerticalAlignment VerticalContentAlignment
        {
            get { return _text.VerticalContentAlignment; }
            set { _text.VerticalContentAlignment = value; }
        }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return _text.HorizontalContentAlignment; }
            set { _text.HorizontalContentAlignment = value; }
        }

        public double Height
        {
            get { return _text.Height; }
            set { _text.Height = value; }
        }
        
        public LineStackingStrategy LineStackingStrategy
        {
            // Both the getter and the setter throw, so code copying line settings across
            // ITextElement implementations must skip these two members for this adapter.
            get { throw new NotSupportedException("PasswordBoxes don't support multiple lines."); }
            set { throw new NotSupportedException("PasswordBoxes don't support multiple lines."); }
        }

        public double LineHeight
        {
            get { throw new NotSupportedException("PasswordBoxes don't support multiple lines."); }
            set { throw new NotSupportedException("PasswordBoxes don't support multiple lines."); }
        }

        public FontWeight FontWeight
        {
            get { return _text.FontWeight; }
            set
            {
                _text.FontWeight = value;
            }
        }

        public FontStyle FontStyle
        {
            get { return _text.FontStyle; }
            set
            {
                _text.FontStyle = value;
            }
        }

        public Thickness Padding
        {
            get
            {
                // Example: a stored padding of 2,3,2,3 is reported as 3,4,3,4. The setter stores
                // its value unchanged, so reading back after a write gives one more on every side.
                var value = _text.Padding;
                //// we add little extra padding as the Edittextbox has +1-2px more width than the origin
                //// so we need to adjust it
                return new Thickness(value.Left + 1, _text.Padding.Top + 1, _text.Padding.Right + 1, _text.Padding.Bottom + 1);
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
            // Always reports Left whatever was written; the setter discards the value.
            get { return TextAlignment.Left; }
            set { }
        }


        public FontFamily FontFamily
        {
            get { return _text.FontFamily; }
            set
            {
                _text.FontFamily = value;
            }
        }

        public TextWrapping TextWrapping
        {
            // Always reports NoWrap; writes are discarded.
            get { return TextWrapping.NoWrap; }
            set { }
        }

        public double ActualWidth
        {
            // Reports 4 less than the rendered width and never a negative value: 120 gives 116,
            // while 3 gives 0 rather than -1.
            get { return _text.ActualWidth > 4 ? _text.ActualWidth - 4 : 0; }
        }

        public double ActualHeight
        {
            get { return _text.ActualHeight; }
        }

        public string Text
        {
            // Maps to Password, so readers of Text get the entered characters as a plain string.
            get { return _text.Password; }
            set { _text.Password = value; }
        }

        public bool HasElement
        {
            // Only tests the wrapped field; every other member reads _text directly.
            get { return _text != null; }
        }

        public double Width
        {
            get { return _text.Width; }
            set { _text.Width = value; }
        }

        public double Left
        {
            get
            {
                // With a wrapper present, the PasswordBox's own Canvas.Left is neither read nor
                // changed.
                if (_wrapper == null)
                {
                    return Canvas.GetLeft(_text);
                }
                return Canvas.GetLeft(_wrapper);
            }
            set
            {
                if (_wrapper != null)
                {
                    Canvas.SetLeft(_wrapper, value);
                    return;
                }
                Canvas.SetLeft(_text, value);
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
                return Canvas.GetTop(_wrapper);
            }
            set
            {
                if (_wrapper != null)
                {
                    Canvas.SetTop(_wrapper, value);
                    return;
                }
                Canvas.SetTop(_text, value);
            }
        }

        public GeneralTransform TransformToVisual(UIElement ownerControl)
        {
            try
            {
                // Any exception from the transform is turned into a null result, so callers must
                // check for null.
                return _text.TransformToVisual(ownerControl);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Measure(Size size)
        {
            _text.Measure(size);
        }

        public void ClearFontFamily()
        {
            // Removing the local value lets the font family fall back to inherited or styled
            // values instead of the last one assigned.
            _text.ClearValue(PasswordBox.FontFamilyProperty);
        }

        public event SizeChangedEventHandler SizeChanged
        {
            // Handlers are attached to the PasswordBox itself, so the sender they receive is that
            // control, not this adapter.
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
