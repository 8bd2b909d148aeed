/*
 * Builds the main tool for editing flows by registering eight task types with the MainTool base,
 * from selection through move and resize, in the order the constructor adds them.
 */
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Flows.Tools
{
    public class FlowEditingTool : MainTool
    {
        public FlowEditingTool()
        {
            AddTask(typeof(SelectionTask));
            AddTask(typeof(ControlDesignTask));
            AddTask(typeof(PanningTask));
            AddTask(typeof(KeyPanningTask));
            AddTask(typeof(KeyboardInputTask));
            AddTask(typeof(ZoomTask));
            AddTask(typeof(ContextMenuTask));
            AddTask(typeof(MoveResizeTask));
        }
    }
}
