using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Design.Controls
{
    /// <summary>
    /// Visual indicator that represent that a new control is about to be added. 
    /// The new control will be added into a container, if possible, or into a container obtained from a diferent control.
    /// </summary>
    public class ContainerInsertCursor : Control
    {
        public ContainerInsertCursor()
        {
            // Looks up the default template by this type; without it the cursor has no visuals.
            this.DefaultStyleKey = typeof(ContainerInsertCursor);
        }
    }
}
