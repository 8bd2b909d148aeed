using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// A <see cref="HyperlinkButton"/> that takes its own default style, so dialogs can restyle their link buttons.
    /// </summary>
    public class ExtendedHyperlinkButton : HyperlinkButton
    {
        public ExtendedHyperlinkButton()
        {
            this.DefaultStyleKey = typeof(ExtendedHyperlinkButton);
        }
    }
}
