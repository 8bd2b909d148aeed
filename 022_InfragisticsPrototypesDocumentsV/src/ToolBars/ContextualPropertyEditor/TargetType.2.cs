namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Specifies the type of destination for a navigation element.
    /// </summary>
    public enum TargetType
    {
        /// <summary>
        /// The destination is URL target.
        /// </summary>
        Url,
        
        /// <summary>
        /// The destination is Screen target.
        /// </summary>
        Screen,
        
        /// <summary>
        /// The destination is State target.
        /// </summary>
        State,
        
        /// <summary>
        /// Go back option.
        /// </summary>
        Back,
        
        /// <summary>
        /// Close the navigation.
        /// </summary>
        Close
    }
}
