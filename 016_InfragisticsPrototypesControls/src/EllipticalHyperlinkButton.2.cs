/*
 * A HyperlinkButton that differs only in pointing DefaultStyleKey at its own type, so it takes its
 * own default style.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.Controls
{
    using System.Windows.Controls;
    using System.Windows;

    public class EllipticalHyperlinkButton : HyperlinkButton
    {
        public EllipticalHyperlinkButton()
            : base()
        {
            this.DefaultStyleKey = typeof(EllipticalHyperlinkButton);
        }
    }
}

#pragma warning restore 1591
