namespace Infragistics.Prototypes.Formats.Balsamiq
{
  /// <summary>
  /// Class ArrowToLineConverter.
  /// </summary>
  internal class ArrowToLineConverter : ArrowConverter
  {
    /// <summary>
    /// Shoulds the apply converter.
    /// </summary>
    /// <param name="properties">The properties.</param>
    /// <returns><c>true</c> if it is line; <c>false</c> otherwise.</returns>
    public override bool ShouldApplyConverter(BalsamiqControlProperties properties)
    {
      // This is the exact inverse of the base test: it applies when neither "leftArrow" nor
      // "rightArrow" is true.
      return this.IsLine(properties);
    }
  }
}
