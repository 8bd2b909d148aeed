/*
 * Turns twip-based page settings into editable numbers and back. The constructor picks the unit
 * from the region: centimetres when metric, inches otherwise. With no data it falls back to 8.5 by
 * 11 inch paper with one-inch margins, and each size is rounded to two decimals. Apply converts
 * the edited values back to twips, passes them to the repaginate callback and then calls close.
 * Cancel only calls close.
 */
namespace Infragistics.Controls.Reports.Primitives
{
    using System;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// The view model of the page settings dialog: the paper size, orientation and margins of the current pagination, in
    /// centimetres or inches as the region measures; Apply repaginates the report with them and closes the dialog.
    /// </summary>
    public class PageSettingsViewModel
    {
        private readonly Action<PageSettingsData> _repaginate;
        private readonly Action _close;

        public PageSettingsViewModel(PageSettingsData pageSettingsData, Action<PageSettingsData> repaginate, Action close, IRegionInfo regionInfo)
        {
            this._repaginate = repaginate;
            this._close = close;
            // A null regionInfo counts as non-metric, so the sizes are in inches.
            this.Unit = regionInfo != null && regionInfo.IsMetric ? Unit.Centimeter : Unit.Inch;
            var data = pageSettingsData ?? new PageSettingsData { Width = 12240, Height = 15840, LeftMargin = 1440, TopMargin = 1440, RightMargin = 1440, BottomMargin = 1440 };
            this.PaperWidth = this.FromTwips(data.Width);
            this.PaperHeight = this.FromTwips(data.Height);
            this.LeftMargin = this.FromTwips(data.LeftMargin);
            this.TopMargin = this.FromTwips(data.TopMargin);
            this.RightMargin = this.FromTwips(data.RightMargin);
            this.BottomMargin = this.FromTwips(data.BottomMargin);
            this.IsLandscape = data.IsLandscape;
            this.IsMirrored = data.IsMirrored;
        }

        /// <summary>
        /// The unit of the sizes below.
        /// </summary>
        public Unit Unit { get; private set; }

        public double PaperWidth { get; set; }

        public double PaperHeight { get; set; }

        public double LeftMargin { get; set; }

        public double TopMargin { get; set; }

        public double RightMargin { get; set; }

        public double BottomMargin { get; set; }

        public bool IsLandscape { get; set; }

        public bool IsMirrored { get; set; }

        public void Apply()
        {
            // Repaginates before closing, so the callback runs while the dialog is still open.
            this._repaginate(new PageSettingsData
            {
                Width = this.ToTwips(this.PaperWidth),
                Height = this.ToTwips(this.PaperHeight),
                LeftMargin = this.ToTwips(this.LeftMargin),
                TopMargin = this.ToTwips(this.TopMargin),
                RightMargin = this.ToTwips(this.RightMargin),
                BottomMargin = this.ToTwips(this.BottomMargin),
                IsLandscape = this.IsLandscape,
                IsMirrored = this.IsMirrored,
            });
            this._close();
        }

        public void Cancel()
        {
            this._close();
        }

        private double FromTwips(double twips)
        {
            // 1440 twips shows as 2.54 in centimetres or 1 in inches.
            return Math.Round(new Measure(twips, Unit.Twips).ConvertTo(this.Unit).Value, 2);
        }

        private double ToTwips(double value)
        {
            // No rounding on the way back, so values rounded for display drift: 1441 twips shows
            // as 2.54 cm and comes back as 1440 even if the user changes nothing.
            return new Measure(value, this.Unit).InTwips;
        }
    }
}
