/*
 * Holds four page margins, each one inch by default, and a mirrored flag. ConvertMeasuresTo and
 * RoundMeasuresTo replace each of the four margins with a converted or rounded measure and leave
 * Mirrored as it is.
 */
namespace Infragistics.Controls.Reports
{
    using Infragistics.Reports;

    /// <summary>
    /// The page margins of the viewer's page settings.
    /// </summary>
    public class MarginSettings
    {
        public MarginSettings()
        {
            this.LeftMargin = this.TopMargin = this.RightMargin = this.BottomMargin = new Measure(1, Unit.Inch);
        }

        public Measure LeftMargin { get; set; }

        public Measure TopMargin { get; set; }

        public Measure RightMargin { get; set; }

        public Measure BottomMargin { get; set; }

        public bool Mirrored { get; set; }

        public void ConvertMeasuresTo(Unit unit)
        {
            this.LeftMargin = this.LeftMargin.ConvertTo(unit);
            this.TopMargin = this.TopMargin.ConvertTo(unit);
            this.RightMargin = this.RightMargin.ConvertTo(unit);
            this.BottomMargin = this.BottomMargin.ConvertTo(unit);
        }

        /// <summary>
        /// Rounds each margin's Value to the given number of decimals and keeps its unit: 2.54 cm
        /// with digits 1 becomes 2.5 cm. Convert first to round in a chosen unit.
        /// </summary>
        public void RoundMeasuresTo(int digits)
        {
            this.LeftMargin = PageSettings.Round(this.LeftMargin, digits);
            this.TopMargin = PageSettings.Round(this.TopMargin, digits);
            this.RightMargin = PageSettings.Round(this.RightMargin, digits);
            this.BottomMargin = PageSettings.Round(this.BottomMargin, digits);
        }
    }
}
