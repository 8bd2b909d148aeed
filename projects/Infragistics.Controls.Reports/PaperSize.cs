namespace Infragistics.Controls.Reports
{
    using Infragistics.Reports;

    /// <summary>
    /// The paper size of the viewer's page settings.
    /// </summary>
    public class PaperSize
    {
        public PaperSize(Measure width, Measure height)
        {
            this.Width = width;
            this.Height = height;
        }

        public Measure Width { get; set; }

        public Measure Height { get; set; }

        /// <summary>
        /// The paper of the given width and height in twips.
        /// </summary>
        public static PaperSize GetPaperSizeByDimensions(double width, double height)
        {
            return new PaperSize(new Measure(width, Unit.Twips), new Measure(height, Unit.Twips));
        }

        public void ConvertMeasuresTo(Unit unit)
        {
            this.Width = this.Width.ConvertTo(unit);
            this.Height = this.Height.ConvertTo(unit);
        }

        public void RoundMeasuresTo(int digits)
        {
            this.Width = PageSettings.Round(this.Width, digits);
            this.Height = PageSettings.Round(this.Height, digits);
        }
    }
}
