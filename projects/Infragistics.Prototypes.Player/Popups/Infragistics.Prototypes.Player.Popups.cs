namespace Infragistics.Prototypes.Player.Popups {
    /// <summary>
    /// The buttons shown in a popup message.
    /// </summary>
    public enum PopupMessageType {
        
        /// <summary>
        /// An OK button only.
        /// </summary>
        Ok = 0,
        
        /// <summary>
        /// Yes/No buttons only.
        /// </summary>
        YesNo = 1,
        
        /// <summary>
        /// Yes, No, and Cancel buttons.
        /// </summary>
        YesNoCancel = 2,
    }
}
