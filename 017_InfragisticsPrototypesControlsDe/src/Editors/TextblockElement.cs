/*
 * Adapts a TextBlock to the ITextElement interface, so editing code can read and set font,
 * alignment, wrapping, size and canvas position through one abstraction. Most members forward
 * directly to the wrapped TextBlock. The border and content-alignment members throw
 * NotSupportedException on get and set, because a TextBlock has no such properties. The size and
 * layout events add and remove handlers on the TextBlock itself, so unsubscribing through the
 * wrapper works when the same delegate is passed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class TextBlockElement : ITextElement
    {
        /// <summary>
        /// Every forwarding member reads or writes this block, so it must be non-null for anything
        /// other than HasElement and the throwing members.
        /// </summary>
        private readonly TextBlock _text;

        public TextBlockElement(TextBlock text)
        {
            this._text = text;
        }

        public double FontSize
        {
            get { return _text.FontSize; }
            set { _text.FontSize = value; }
        }

        public FontWeight FontWeight
        {
            get { return _text.FontWeight; }
            set { _text.FontWeight = value; }
        }

        public FontStyle FontStyle
        {
            get { return _text.FontStyle; }
            set { _text.FontStyle = value; }
        }

        public Thickness Padding
        {
            get { return _text.Padding; }
            set { _text.Padding = value; }
        }

        /// <summary>
        /// Both accessors throw. Code that handles ITextElement generically must avoid this member
        /// when the element is backed by a TextBlock.
        /// </summary>
        public Thickness BorderThickness
        {
            get { throw new NotSupportedException("Textblocks don't have border."); }
            set { throw new NotSupportedException("Textblocks don't have border."); }
        }

        public TextAlignment TextAlignment
        {
            get { return _text.TextAlignment; }
            set { _text.TextAlignment = value; }
        }

        public FontFamily FontFamily
        {
            get { return _text.FontFamily; }
            set { _text.FontFamily = value; }
        }

        public TextWrapping TextWrapping
        {
            get { return _text.TextWrapping; }
            set { _text.TextWrapping = value; }
        }

        /// <summary>
        /// Reflects the last layout pass and stays 0 until the block has been measured and
        /// arranged. That is why Measure is exposed alongside it.
        /// </summary>
        public double ActualWidth
        {
            get { return _text.ActualWidth; }
        }

        public string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        /// <summary>
        /// The only member that is usable with a null TextBlock. Callers can check it before
        /// touching the forwarding members.
        /// </summary>
        public bool HasElement
        {
            get { return _text != null; }
        }

        public double ActualHeight
        {
            get { return _text.ActualHeight; }
        }

        public double Width
        {
            get { return _text.Width; }
            set { _text.Width = value; }
        }

        /// <summary>
        /// Reads and writes the Canvas.Left attached property, so it affects placement only when
        /// the block's parent is a Canvas; Top below works the same way.
        /// </summary>
        public double Left
        {
            get { return Canvas.GetLeft(_text); }
            set
            {
                Canvas.SetLeft(_text, value); 
            }
        }

        public double Top
        {
            get { return Canvas.GetTop(_text); }
            set
            {
                Canvas.SetTop(_text, value);
            }
        }

        /// <summary>
        /// Both content-alignment members throw on get and set, the same as BorderThickness.
        /// </summary>
        public VerticalAlignment VerticalContentAlignment
        {
            get { throw new NotSupportedException("Textblock don't content."); }
            set { throw new NotSupportedException("Textblock don't content."); }
        }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get { throw new NotSupportedException("Textblock don't content."); }
            set { throw new NotSupportedException("Textblock don't content."); }
        }

        /// <summary>
        /// Handlers go straight onto the TextBlock, so the sender they receive is the TextBlock,
        /// not this wrapper.
        /// </summary>
        public event SizeChangedEventHandler SizeChanged
        {
            add { _text.SizeChanged += value; }
            remove { _text.SizeChanged -= value; }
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

        /// <summary>
        /// Lets callers force a measure pass with the given available size, which updates the
        /// block's desired size.
        /// </summary>
        public void Measure(Size size)
        {
            _text.Measure(size);
        }

        /// <summary>
        /// Any failure to compute the transform, for example when the two elements are not
        /// connected in a visual tree, yields null instead of an exception. Callers must check for
        /// null.
        /// </summary>
        public GeneralTransform TransformToVisual(UIElement ownerControl)
        {
            try
            {
                return _text.TransformToVisual(ownerControl);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Clears the local value of the given font family property instead of assigning one, so a
        /// styled or inherited value can apply again.
        /// </summary>
        public void ClearFontFamily()
        {
            _text.ClearValue(Control.FontFamilyProperty);
        }

        /// <summary>
        /// As with SizeChanged, the subscription lives on the TextBlock, and removing it needs the
        /// same delegate instance.
        /// </summary>
        public event EventHandler LayoutUpdated
        {
            add { _text.LayoutUpdated += value; }
            remove { _text.LayoutUpdated -= value; }
        }
    }
}
