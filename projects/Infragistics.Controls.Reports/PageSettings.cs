/*
 * Page settings that the viewer and the client exporter turn into the engine's twip-based
 * PageSettingsData. When PaperSize or MarginSettings is unset, ToPageSettingsData falls back to
 * defaults. Round is the helper MarginSettings uses to round a measure.
 */
namespace Infragistics.Controls.Reports
{
    using Infragistics.Reports;
    using Infragistics.Reports.Client;

    /// <summary>
    /// The paper, orientation and margins that the viewer paginates its report for.
    /// </summary>
    public class PageSettings
    {
        public PageOrientation PageOrientation { get; set; }

        public MarginSettings MarginSettings { get; set; }

        public PaperSize PaperSize { get; set; }

        /// <summary>
        /// The settings as the engine takes them: sizes in twips.
        /// </summary>
        internal PageSettingsData ToPageSettingsData()
        {
            // The default paper is 12240 by 15840 twips, which at 1440 twips per inch is 8.5 by 11
            // inches; the default margins are one inch each.
            var paper = this.PaperSize ?? PaperSize.GetPaperSizeByDimensions(12240, 15840);
            var margins = this.MarginSettings ?? new MarginSettings();
            return new PageSettingsData
            {
                Width = paper.Width.InTwips,
                Height = paper.Height.InTwips,
                LeftMargin = margins.LeftMargin.InTwips,
                TopMargin = margins.TopMargin.InTwips,
                RightMargin = margins.RightMargin.InTwips,
                BottomMargin = margins.BottomMargin.InTwips,
                IsLandscape = this.PageOrientation == PageOrientation.Landscape,
                IsMirrored = margins.Mirrored,
            };
        }

        internal static Measure Round(Measure measure, int digits)
        {
            // Math.Round rounds midpoints to even by default: 2.125 at 2 digits gives 2.12.
            return new Measure(System.Math.Round(measure.Value, digits), measure.Unit);
        }
    }
}
