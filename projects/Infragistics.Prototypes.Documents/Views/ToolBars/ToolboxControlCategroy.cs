/*
 * Groups toolbox item view models under a display name and a ControlCategory key. Controls starts
 * as an empty list, so items can be added right away.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ToolboxControlCategroy
    {
        public ToolboxControlCategroy()
        {
            this.Controls = new List<ToolboxItemViewModel>();
        }
        public string Name { get; set; }
        public Model.Views.Design.ControlCategory Key { get; set; }
        public List<ToolboxItemViewModel> Controls { get; set; }
    }
}
