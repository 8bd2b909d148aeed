namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Enum that defines the flowConnector's current selection mode.
    /// </summary>
    public enum FlowSelectionMode
    {
        /// <summary>
        /// There is a single link/node selected.
        /// </summary>
        Single,

        /// <summary>
        /// Multiple links/nodes are selected
        /// </summary>
        Multiple,

        /// <summary>
        /// Multiple links/node and their decendents are selected.
        /// </summary>
        MultipleWithChildren,

        /// <summary>
        /// There are no items selected.
        /// </summary>
        None
    }
}
