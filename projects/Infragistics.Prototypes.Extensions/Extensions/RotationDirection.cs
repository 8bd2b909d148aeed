namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// The way FlipAction turns the front face away.
    /// </summary>
    public enum RotationDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }
}
