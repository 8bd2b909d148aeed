using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Design.Controls
{
    /// <summary>
    /// Visual indicator that shows the container in which a new control will be added,
    /// and the rectangle where the new element will be added.
    /// </summary>
    public class ContainerInsertPreview : Control
    {
        /// <summary>
        /// Without a default style key the control finds no template in the theme resources and
        /// renders nothing.
        /// </summary>
        public ContainerInsertPreview()
        {
            this.DefaultStyleKey = typeof(ContainerInsertPreview);
        }
    }
}
