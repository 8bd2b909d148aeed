/*
 * Adapts a TextBox to ITextElement so editing code can size, style and position it through the
 * interface it shares with other text controls. Nearly every property reads and writes the
 * matching TextBox property; Left and Top target the optional wrapper when one exists, and the two
 * events attach handlers on the TextBox itself. Unlike the password adapter, line stacking, line
 * height, alignment and wrapping all pass through. ActualWidth and Padding adjust what they report
 * rather than returning the raw values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    /// <summary>
    /// Wraps the actual edit TextBox and provides an adapter to the ITextElement interface.
    /// </summary>
    public class TextBoxElement : ITextElement
    {
        private readonly TextBox _text;
        private readonly UIElement _wrapper;

        public TextBoxElement(TextBox text, UIElement wrapper = null)
        {
            _wrapper = wrapper;
            _text = text;

           // Every new adapter starts the TextBox at MaxHeight stacking with LineHeight 0; callers
           // can change both later through LineStackingStrategy and LineHeight.
           _text.LineStackingStrategy = System.Windows.LineStackingStrategy.MaxHeight;
           _text.LineHeight = 0;
        }

        public double FontSize
        {
            get { return _text.FontSize; }
            set
            {
                _text.FontSize = value;
            }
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
              // Example: a stored padding of 0,2,0,2 is reported as 1,3,1,3.
              var value = _text.Padding;
                //// we add little extra padding as the Edittextbox has +1-2px more width than the origin
                //// so we need to adjust it
                return new Thickness(value.Left + 1 , _text.Padding.Top + 1, _text.Padding.Right + 1, _text.Padding.Bottom + 1);
            }
            // Stores the given padding as is, without removing the 1 the getter adds, so a read
            // after a write is larger by one on each side.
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
            get { return _text.TextAlignment; }
            set { _text.TextAlignment = value; }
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
            get { return _text.TextWrapping; }
            set { _text.TextWrapping = value; }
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
                if (_wrapper == null)
                {
                    // Without a wrapper, the TextBox itself carries the Canvas.Left value.
                    return Canvas.GetLeft(_text);
                }
                return Canvas.GetLeft(_wrapper);
            }
            set
            {
                if (_wrapper != null)
                {
                    // Returning here leaves the TextBox's own Canvas.Left untouched, so only the
                    // wrapper moves.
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
                    // Same rule as Left: with a wrapper present, only the wrapper's Canvas.Top
                    // changes.
                    Canvas.SetTop(_wrapper, value);
                    return;
                }
                Canvas.SetTop(_text, value);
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
            get { return _text.LineStackingStrategy; }
            set { _text.LineStackingStrategy = value; }
        }

        public double LineHeight
        {
            get { return _text.LineHeight; }
            set { _text.LineHeight = value; }
        }

        public double ActualWidth
        {
            // Example: a rendered width of 100 gives 96; any width up to 4, including 0 before
            // layout, gives 0.
            get { return _text.ActualWidth > 4 ? _text.ActualWidth - 4 : 0; }
        }

        public double ActualHeight
        {
            get { return _text.ActualHeight; }
        }

        public string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public bool HasElement
        {
            // Only tests the field; the constructor has already used it.
            get { return _text != null; }
        }

        public GeneralTransform TransformToVisual(UIElement ownerControl)
        {
            try
            {
                // Any exception is swallowed and reported as null, so callers must handle a null
                // transform.
                return _text.TransformToVisual(ownerControl);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void ClearFontFamily()
        {
            // Clearing the local value lets the font family come from inheritance or style again.
            _text.ClearValue(TextBox.FontFamilyProperty);
        }

        public void Measure(Size size)
        {
            _text.Measure(size);
        }

        public event SizeChangedEventHandler SizeChanged
        {
            // Handlers receive the TextBox as sender, not this adapter.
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
