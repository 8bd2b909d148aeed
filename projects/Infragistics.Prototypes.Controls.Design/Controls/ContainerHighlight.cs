/*
 * Plain control whose appearance comes entirely from the default style keyed to its own type.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Design.Controls {
    public class ContainerHighlight: Control {
        public ContainerHighlight() {
            DefaultStyleKey = typeof(ContainerHighlight);
        }
    }
}
