namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Controls how text in the popup target is selected when the popup opens. Only All also
    /// returns focus to the target on dismissal.
    /// </summary>
    public enum SelectOption
    {
        /// <summary>
        /// Default value will applies selection to all text and place a caret at the end.  If IsFocused on target is false when popup is opened, don't do anything.
        /// </summary>
        Default,
        /// <summary>
        /// Apply a selection to all of the text and place a caret at the end.  When the popup is dismissed return focus to the <see cref="P:Infragistics.Prototypes.Controls.IgPopup.Target"/>. 
        /// </summary>
        All,
        /// <summary>
        /// Place a caret at the end and don't apply selection to all text.  If IsFocused on target is false when popup is opened, don't do anything.
        /// </summary>
        End
    }
}
