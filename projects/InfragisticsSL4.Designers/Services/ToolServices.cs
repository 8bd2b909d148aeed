/*
 * Makes the tool manager available through both the IToolServices and IToolManagerServices MEF
 * contracts as one export, with every member passing straight through to the imported ToolManager.
 * The constructor subscribes to the manager's ActiveToolChanged, and OnActiveToolChanged re-raises
 * it with the manager's own sender and arguments.
 */
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Designers.Services
{
    [Export(typeof(IToolServices))]
    [Export(typeof(Tools.IToolManagerServices))]
    [PartMetadata("Accessibility", "PrivateAsPublicPart")]
    internal class ToolServices : Tools.IToolManagerServices, IToolServices
    {
        private readonly Tools.ToolManager _toolManager;

        [ImportingConstructor]
        internal ToolServices(Tools.ToolManager toolManager)
        {
            _toolManager = toolManager;
            _toolManager.ActiveToolChanged += new EventHandler<Tools.ActiveToolChangedEventArgs>(OnActiveToolChanged);
        }

        public event EventHandler<Tools.ActiveToolChangedEventArgs> ActiveToolChanged;

        public Tools.Tool ActiveTool
        {
            get { return _toolManager.ActiveTool; }
        }

        public bool IsToolActive(Tools.Tool tool)
        {
            return _toolManager.IsToolActive(tool);
        }

        public bool ActivateTool(Tools.Tool tool)
        {
            return _toolManager.ActivateTool(tool);
        }

        public bool ActivateTool(Tools.Tool tool, bool forced)
        {
            return _toolManager.ActivateTool(tool, forced);
        }

        public void UpdateToolTasks(Tools.Tool tool)
        {
            _toolManager.UpdateToolTasks(tool);
        }

        private void OnActiveToolChanged(object sender, Tools.ActiveToolChangedEventArgs args)
        {
            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = ActiveToolChanged;
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
