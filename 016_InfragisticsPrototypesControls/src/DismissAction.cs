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
        EscPressed
    }
}
