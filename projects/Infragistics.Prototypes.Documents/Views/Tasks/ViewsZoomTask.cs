/*
 * Restricts the base zoom: it runs only while Enabled is true (set at construction) and while
 * Control or Windows is held; otherwise the input is ignored.
 */
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Tasks;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.Tasks {
    public class ViewsZoomTask : ZoomTask {
        public ViewsZoomTask(DesignerServices services)
            : base(services) {
                Enabled = true;
        }

        public bool Enabled {
            get;
            set;
        }

        protected override void Zoom(object sender, ExecutedToolEventArgs args) {
            if (!Enabled) {
                return;
            }

            // The modifiers are read from the live keyboard state at the moment of zooming, not
            // from the event arguments.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control &&
                (Keyboard.Modifiers & ModifierKeys.Windows) != ModifierKeys.Windows) {
                return;
            }

            base.Zoom(sender, args);
        }
    }
}
