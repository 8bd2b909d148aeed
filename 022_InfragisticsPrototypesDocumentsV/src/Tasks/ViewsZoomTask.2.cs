/*
 * Lets the base zoom run only while Control or the Apple (Command) modifier key is held; otherwise
 * the zoom input is ignored.
 */
using System.Windows.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class ViewsZoomTask : ZoomTask
    {
        public ViewsZoomTask(DesignerServices services)
            : base(services)
        {
        }

        protected override void Zoom(object sender, ExecutedToolEventArgs args)
        {
            // Both checks mask Keyboard.Modifiers, so other keys held along with Control or Apple
            // still allow zooming.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control &&
                (Keyboard.Modifiers & ModifierKeys.Apple) != ModifierKeys.Apple)
            {
                return;
            }

            base.Zoom(sender, args);
        }
    }
}
