namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Type of editor.
    /// </summary>
    public enum EditorType
    {
        /// <summary>
        /// No editor.
        /// </summary>
        None,

        /// <summary>
        /// A text editor.
        /// </summary>
        Text,

        /// <summary>
        /// A password editor.
        /// </summary>
        Password,
    }
}
