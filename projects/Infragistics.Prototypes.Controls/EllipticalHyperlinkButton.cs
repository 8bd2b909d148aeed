using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Creates an elliptically shapped button with a <see cref="M:Infragistics.Prototypes.Controls.EllipticalTextBlock" /> element as the content.
    /// </summary>
    public class EllipticalHyperlinkButton : HyperlinkButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Infragistics.Prototypes.Controls.EllipticalHyperlinkButton"/> class.
        /// </summary>
        public EllipticalHyperlinkButton()
        {
            // Pointing DefaultStyleKey at this type makes the framework use this class's default
            // style instead of HyperlinkButton's.
            this.DefaultStyleKey = typeof(EllipticalHyperlinkButton);
        }
    }
}
