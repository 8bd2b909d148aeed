namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System;

    /// <summary>
    /// Event args of the event that gets triggered when the property editor is closed.
    /// </summary>
    public class PropertyEditorClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether property editor is minimized.
        /// </summary>
        public bool Minimized { get; set; }
    }
}
