namespace Infragistics.Prototypes.Documents.Views.Tools
{
    using System.Windows;

    using Infragistics.Prototypes.Documents.Tasks;
    using Infragistics.Prototypes.Documents.Views.Tasks;

    /// <summary>
    /// Default tool for working with couple of view-specific tasks as well as common-document.
    /// </summary>
    /// <remarks>
    /// 	<para>Creation Date: 8/9/2011</para>
    /// </remarks>
    public class ViewsMainTool : MainTool
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewsMainTool"/> class.
        /// </summary>
        /// <remarks>
        /// 	<para>Creation Date: 8/9/2011</para>
        /// </remarks>
        public ViewsMainTool()
        {
            // The order in which tasks are added may set their precedence in MainTool.
            AddTask(typeof(MouseInputTask));
            AddTask(typeof(GroupEditTask));
            AddTask(typeof(ControlDesignTask));
            AddTask(typeof(KeyboardInputTask));
            AddTask(typeof(InteractiveCreationTask));
            AddTask(typeof(ContextMenuTask));
            AddTask(typeof(KeyPanningTask));
            AddTask(typeof(ViewsZoomTask));
            AddTask(typeof(EndElementsAndLayersDragTask));
        }
        #endregion

        #region Properties
        #region IsFocusedOnInteractiveCreationTask
        /// <summary>
        /// Gets a value indicating whether the InteractiveCreationTask is currently focused
        /// </summary>
        /// <value>true if the InteractiveCreationTask is currently focused, false otherwise</value>
        /// <remarks>
        /// 	<para>Creation Date: 2011.08.18</para>
        /// </remarks>
        public bool IsFocusedOnInteractiveCreationTask
        {
            get { return this.FocusedTask == this._inteactiveCreationTask; }
        }
        #endregion IsFocusedOnInteractiveCreationTask
        #endregion //Properties

        /// <summary>
        /// Called when [initialize].
        /// </summary>
        /// <remarks>
        /// 	<para>Creation Date: 2011.08.15</para>
        /// </remarks>
        public override void OnInitialize()
        {
            base.OnInitialize();

            // The interactive creation task is taken out of the task list and kept in a field, so
            // it runs only when focused on purpose through FocusInteractiveCreationTask.
            this.PopTask(ref this._inteactiveCreationTask);
        }

        #region Methods
        /// <summary>
        /// Focuses the interactive creation task.
        /// </summary>
        /// <param name="initialPosition">The initial position.</param>
        /// <returns></returns>
        /// <remarks>
        /// 	<para>Creation Date: 2011.08.18</para>
        /// </remarks>
        public bool FocusInteractiveCreationTask(Point initialPosition)
        {
            // The position is applied only if focus was granted. A false return means the task was
            // not started.
            if (this.SetFocusedTask(this._inteactiveCreationTask))
            {
                this._inteactiveCreationTask.Initialize(initialPosition);

                return true;
            }

            return false;
        }
        #endregion //Methods
        #region Members
        private InteractiveCreationTask _inteactiveCreationTask;
        #endregion //Members
    }
}
