using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// A text block whose template shows Text; editors bind to its Text and read that binding back.
    /// </summary>
    public class HighlightedTextBlock : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HighlightedTextBlock), new PropertyMetadata((string)null));

        public HighlightedTextBlock()
        {
            this.DefaultStyleKey = typeof(HighlightedTextBlock);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
