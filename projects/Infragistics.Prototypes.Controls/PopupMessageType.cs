namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// An enumeration specifying the type of popup message based on the buttons present.
    /// </summary>
    public enum PopupMessageType
    {
        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> has only the 'Ok' button.
        /// </summary>
        Ok,

        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> has both the 'Yes' and 'No' buttons.
        /// </summary>
        YesNo,

        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> has all the 'Yes' , 'No' and 'Cancel' buttons.
        /// </summary>
        YesNoCancel,

        /// <summary>
        /// Denotes that the <see cref="PopupMessage"/> has both the 'Yes' and 'Cancel' buttons.
        /// </summary>
        YesCancel
    }
}
