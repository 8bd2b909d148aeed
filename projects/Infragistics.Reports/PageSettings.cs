namespace Infragistics.Reports
{
    /// <summary>
    /// The paper, orientation and margins of a report's pages.
    /// </summary>
    public class PageSettings
    {
        public PageSettings()
        {
            this.PaperSize = new PaperSize();
            this.Margin = new Margin();
        }

        public PaperSize PaperSize { get; set; }

        public Margin Margin { get; set; }

        public bool Landscape { get; set; }

        /// <summary>
        /// Gets the page width as the orientation turns it.
        /// </summary>
        public Measure OrientedWidth
        {
            get { return this.Landscape ? this.PaperSize.Height : this.PaperSize.Width; }
        }

        /// <summary>
        /// Gets the page height as the orientation turns it.
        /// </summary>
        public Measure OrientedHeight
        {
            get { return this.Landscape ? this.PaperSize.Width : this.PaperSize.Height; }
        }
    }

    /// <summary>
    /// The width and height of the paper; Letter when not set.
    /// </summary>
    public class PaperSize
    {
        public PaperSize()
            : this(new Measure(8.5, Unit.Inch), new Measure(11, Unit.Inch))
        {
        }

        public PaperSize(Measure width, Measure height)
        {
            this.Width = width;
            this.Height = height;
        }

        public Measure Width { get; set; }

        public Measure Height { get; set; }
    }

    /// <summary>
    /// The four page margins; one inch when not set.
    /// </summary>
    public class Margin
    {
        public Margin()
            : this(new Measure(1, Unit.Inch))
        {
        }

        public Margin(Measure all)
        {
            this.Left = this.Top = this.Right = this.Bottom = all;
        }

        public Measure Left { get; set; }

        public Measure Top { get; set; }

        public Measure Right { get; set; }

        public Measure Bottom { get; set; }

        /// <summary>
        /// Gets or sets whether the left and right margins swap on even pages.
        /// </summary>
        public bool Mirrored { get; set; }
    }
}
