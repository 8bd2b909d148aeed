namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Specifies an area in the designer where a notice will be displayed.
    /// </summary>
    public enum NotificationArea
    {
        /// <summary>
        /// Indicates that a notice should be displayed in the design area presenter.
        /// </summary>
        Surface,

        /// <summary>
        /// Indicates that a notice should be displayed in the actions bar.
        /// </summary>
        ActionsBar,
        
        /// <summary>
        /// Display the notice to positioned automatically, horisontally to the right of the Toolbox, vertically 30px below the toolbox header.
        /// </summary>
        Toolbox,

        /// <summary>
        /// Display the notice to positioned automatically, horisontally to the right of the ScreenParts toolbox, vertically 30px below the toolbox header.
        /// </summary>
        ScreenPartsToolbox
    }
}
