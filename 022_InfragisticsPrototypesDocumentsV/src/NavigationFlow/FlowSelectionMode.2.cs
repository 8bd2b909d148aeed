namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    /// <summary>
    /// Represents a flow selection modes.
    /// </summary>
    public enum FlowSelectionMode
    {
        /// <summary>
        /// Single selection.
        /// </summary>
        Single,
        /// <summary>
        /// Multiple selection.
        /// </summary>
        Multiple,
        /// <summary>
        /// Multiple selection with children.
        /// </summary>
        MultipleWithChildren,
    }
}
