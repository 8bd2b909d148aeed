/*
 * Turns the policy on while the mouse selection tool is the active tool and off otherwise,
 * listening for tool changes only between activation and deactivation.
 */
using Infragistics.Prototypes.Documents.Tools;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class MouseSelectionToolActivePolicy : ModelRootBasedPolicy
    {
        public MouseSelectionToolActivePolicy(DesignerServices services)
            : base(services)
        {
        }

        protected override void OnActivated()
        {
            Services.ToolServices.ActiveToolChanged += ToolChanged;
        }

        protected override void OnDeactivated()
        {
            Services.ToolServices.ActiveToolChanged -= ToolChanged;
        }

        private void ToolChanged(object sender, Designers.Tools.ActiveToolChangedEventArgs e)
        {
            // The exact type is compared, so a subclass of MouseSelectionTool switches the policy
            // off, and so does a null new tool.
            UpdatePolicyState(e.NewTool != null && e.NewTool.GetType() == typeof(MouseSelectionTool));
        }
    }
}
