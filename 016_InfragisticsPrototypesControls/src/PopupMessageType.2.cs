namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Defines the types of messages that could be shown by the PopupMessage.
	/// </summary>
    public enum PopupMessageType
    {
        /// <summary>
        /// The message dialog box will contain only Ok button for displaying the default message box.
        /// </summary> 
        Ok, 
        /// <summary>
        /// The message dialog box will contain Yes,No buttons.
        /// </summary>
        YesNo,
        /// <summary>
        /// The message dialog box will contain Yes,No,Cancel buttons.
        /// </summary>
        YesNoCancel, 
        /// <summary>
        /// The message dialog box will contain Yes,Cancel buttons.
        /// </summary>
        YesCancel 
    }
}
