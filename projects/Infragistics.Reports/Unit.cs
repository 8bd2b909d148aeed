namespace Infragistics.Reports
{
    /// <summary>
    /// The units a <see cref="Measure"/> is given in.
    /// </summary>
    public enum Unit
    {
        Pixels,
        Points,
        Inch,
        Centimeter,
        Millimeter,
        Twips
    }

    /// <summary>
    /// Conversions between units.
    /// </summary>
    public static class UnitExtensions
    {
        /// <summary>
        /// Returns the suffix that stands for the unit in a measure's text ("px", "pt", "in", "cm", "mm", "tw").
        /// </summary>
        public static string GetStringValue(this Unit unit)
        {
            switch (unit)
            {
                case Unit.Points: return "pt";
                case Unit.Inch: return "in";
                case Unit.Centimeter: return "cm";
                case Unit.Millimeter: return "mm";
                case Unit.Twips: return "tw";
                default: return "px";
            }
        }

        /// <summary>
        /// Returns how many device-independent pixels (1/96 inch) one unit holds.
        /// </summary>
        internal static double PixelsPerUnit(this Unit unit)
        {
            switch (unit)
            {
                case Unit.Points: return 96d / 72;
                case Unit.Inch: return 96d;
                case Unit.Centimeter: return 96d / 2.54;
                case Unit.Millimeter: return 96d / 25.4;
                case Unit.Twips: return 96d / 1440;
                default: return 1d;
            }
        }
    }
}
