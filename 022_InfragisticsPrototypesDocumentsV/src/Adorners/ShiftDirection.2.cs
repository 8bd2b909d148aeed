namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Specifies the direction for the available shift options for the screen parts.
    /// </summary>
    public enum ShiftDirection
    {
        /// <summary>
        /// The screen parts will be replaced with available element on the top.
        /// </summary>
        Top,
        /// <summary>
        /// The screen parts will be replaced with available element on the bottom.
        /// </summary>
        Bottom,
        /// <summary>
        /// The screen parts will be replaced with available element on the left.
        /// </summary>
        Left,
        /// <summary>
        /// The screen parts will be replaced with available element on the right.
        /// </summary>
        Right
    }
}
