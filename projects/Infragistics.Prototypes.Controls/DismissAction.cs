namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// An enumeration specifying the action by which a <see cref="PopupMessage"/> was dismissed.
    /// </summary>
    public enum DismissAction
    {
        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> was dismissed by a left button click.
        /// </summary>
        LeftButtonClick,

        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> was dismissed by a right button click.
        /// </summary>
        RightButtonClick,

        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> was dismissed by an ESC key press.
        /// </summary>
        EscPressed,

        /// <summary>
        /// Names used by the dialogs and panels for the same actions: a cancel is the ESC key press,
        /// a mouse button press (outside, or on the document) is the left button click.
        /// </summary>
        Cancel = EscPressed,
        EscapeKeyAction = EscPressed,
        MouseButton = LeftButtonClick,
        MouseButtonPress = LeftButtonClick,
        DocumentMouseLeftDown = LeftButtonClick
    }
}
