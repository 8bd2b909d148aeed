namespace Infragistics.Reports.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The page size, margins (in twips) and orientation that the viewer asks the engine to paginate with.
    /// </summary>
    [DataContract]
    public class PageSettingsData
    {
        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public double LeftMargin { get; set; }

        [DataMember]
        public double TopMargin { get; set; }

        [DataMember]
        public double RightMargin { get; set; }

        [DataMember]
        public double BottomMargin { get; set; }

        [DataMember]
        public bool IsLandscape { get; set; }

        [DataMember]
        public bool IsMirrored { get; set; }

        /// <summary>
        /// Gets the page settings the data describe; the width and height are those of the paper, in portrait.
        /// </summary>
        public PageSettings ToPageSettings()
        {
            return new PageSettings
            {
                PaperSize = new PaperSize(new Measure(this.Width, Unit.Twips), new Measure(this.Height, Unit.Twips)),
                Landscape = this.IsLandscape,
                Margin = new Margin
                {
                    Left = new Measure(this.LeftMargin, Unit.Twips),
                    Top = new Measure(this.TopMargin, Unit.Twips),
                    Right = new Measure(this.RightMargin, Unit.Twips),
                    Bottom = new Measure(this.BottomMargin, Unit.Twips),
                    Mirrored = this.IsMirrored
                }
            };
        }
    }
}
