/*
 * Main tool whose constructor adds just two tasks, keyboard panning and zooming, on top of what
 * MainTool sets up.
 */
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Tools
{
    
    public class ReadOnlyTool : MainTool
    {
        
        public ReadOnlyTool()
            : base()
        {
            this.AddTask(typeof(KeyPanningTask));
            this.AddTask(typeof(ZoomTask));
        }
    }
}
