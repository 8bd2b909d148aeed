namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Specifies what elements are handled by the toolbox.
    /// </summary>
    public enum ToolboxElementKind
    {
        /// <summary>
        /// Controls.
        /// </summary>
        Controls,

        /// <summary>
        /// Effects.
        /// </summary>
        Effects,
    }
}
