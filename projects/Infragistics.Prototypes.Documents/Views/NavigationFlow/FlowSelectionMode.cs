namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    /// <summary>
    ///  provides list of flow selection modes.
    /// </summary>
    public enum FlowSelectionMode
    {
        /// <summary>
        ///  there is a single link/node selected.
        /// </summary>
        Single,

        /// <summary>
        ///  multiple links/nodes are selelected.
        /// </summary>
        Multiple,

        /// <summary>
        /// multiple links/nodes and their decendent are selected.
        /// </summary>
        MultipleWithChildren,
    }
}
