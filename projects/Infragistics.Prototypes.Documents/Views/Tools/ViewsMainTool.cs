using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Views.Controls;
using Task = Infragistics.Designers.Tools.Task;
using Tasks = Infragistics.Prototypes.Documents.Views.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Tools
{

    public class ViewsMainTool : MainTool
    {

        private Tasks.InteractiveCreationTask _inteactiveCreationTask;

        /// <summary>
        /// Registers the editing tasks alongside the same KeyPanningTask the read-only tool uses
        /// and a views-specific zoom task.
        /// </summary>
        public ViewsMainTool()
            : base()
        {
            this.AddTask(typeof(Tasks.MouseInputTask));
            this.AddTask(typeof(Tasks.ContainerEditTask));
            this.AddTask(typeof(ControlDesignTask));
            this.AddTask(typeof(Tasks.KeyboardInputTask));
            this.AddTask(typeof(Tasks.InteractiveCreationTask));
            this.AddTask(typeof(Tasks.ContextMenuTask));
            this.AddTask(typeof(KeyPanningTask));
            this.AddTask(typeof(Tasks.ViewsZoomTask));
            this.AddTask(typeof(Tasks.EndElementsAndLayersDragTask));
            this.AddTask(typeof(Tasks.SelectEditingItemTask<Tabs, TabItem, TabItemEventArgs>));
            this.AddTask(typeof(Tasks.TextFormattingTask));
        }

        /// <summary>
        /// True only while the creation task found in OnInitialize holds focus.
        /// </summary>
        public bool IsFocusedOnInteractiveCreationTask
        {
            get
            {
                return this.FocusedTask == this._inteactiveCreationTask;
            }
        }
        

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The interactive creation task is taken out of the task list and kept in the field,
            // so it runs only when focused through FocusInteractiveCreationTask. The field stays
            // null until this runs.
            this.PopTask(ref this._inteactiveCreationTask);
        }

        /// <summary>
        /// Takes the task of type T out of Tasks into the field. A new Initialize adds the type
        /// back to Tasks, and it is taken out again.
        /// </summary>
        private void PopTask<T>(ref T task) where T : Task
        {
            task = (T)this.FindTask(typeof(T));
            this.RemoveTask(task);
        }

        /// <summary>
        /// Returns false and starts nothing if the task cannot take focus. On success the task
        /// starts at initialPosition.
        /// </summary>
        public bool FocusInteractiveCreationTask(System.Windows.Point initialPosition)
        {
            if (this.SetFocusedTask(this._inteactiveCreationTask))
            {
                this._inteactiveCreationTask.Initialize(initialPosition);
                return true;
            }

            return false;
        }
    }
}
