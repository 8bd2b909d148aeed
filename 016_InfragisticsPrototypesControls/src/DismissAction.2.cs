namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Actions that dismiss the message.
    /// </summary>
    public enum DismissAction
    {
        /// <summary>
        /// The representing the left button click.
        /// </summary>
        LeftButtonClick,
        /// <summary>
        /// The representing the right button click.
        /// </summary>
        RightButtonClick,
        /// <summary>
        /// Representing the escape button click.
        /// </summary>
        EscPressed
    }
}
