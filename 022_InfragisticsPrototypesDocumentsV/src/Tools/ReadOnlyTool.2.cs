namespace Infragistics.Prototypes.Documents.Views.Tools
{
    using Infragistics.Prototypes.Documents.Tasks;
    using Infragistics.Prototypes.Documents.Views.Tasks;

    /// <summary>
    /// Tool providing read-only tasks.
    /// </summary>
    /// <remarks>
    /// 	<para>Creation Date: 8/11/2011</para>
    /// </remarks>
    public class ReadOnlyTool : MainTool
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyTool"/> class.
        /// </summary>
        /// <remarks>
        /// 	<para>Creation Date: 8/11/2011</para>
        /// </remarks>
        public ReadOnlyTool()
        {
            // The read-only tool allows only keyboard panning and zooming, with no editing tasks.
            AddTask(typeof(KeyPanningTask));
            AddTask(typeof(ZoomTask));
        }
        #endregion
    }
}
