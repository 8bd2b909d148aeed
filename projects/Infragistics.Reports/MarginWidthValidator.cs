/*
 * Horizontal counterpart of the margin height check. The left and right margins, with the proposed
 * value substituted in, must together be no wider than the page's horizontal extent. A missing
 * report fails with the report-not-found message instead of passing.
 */
namespace Infragistics.Reports
{
    internal class MarginWidthValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members

        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (report == null)
            {
                errorMessage = SR.ReportNotFoundErrorMsg;
                return false;
            }
            var tmpMargin1 = report.PageSettings.Margin.Left;
            var tmpMargin2 = report.PageSettings.Margin.Right;
            // The property name chooses what the proposed value replaces: one side for "Left" or
            // "Right", or both sides for "Margin" when the value really is a Margin.
            if (propertyName == "Left")
            {
                tmpMargin1 = (Measure)value;
            }
            else if (propertyName == "Right")
            {
                tmpMargin2 = (Measure)value;
            }
            else if (propertyName == "Margin")
            {
                var margin = value as Margin;
                if (margin != null)
                {
                    tmpMargin1 = margin.Left;
                    tmpMargin2 = margin.Right;
                }
            }
            Measure tmpWidth;
            // Orientation swaps the paper axes, so landscape measures the width against the
            // paper's height.
            if (report.PageSettings.Landscape)
            {
                tmpWidth = report.PageSettings.PaperSize.Height;
            }
            else
            {
                tmpWidth = report.PageSettings.PaperSize.Width;
            }
            // Sums are compared in pixels so margins in different units can be added; e.g. 40 px +
            // 40 px on an 80-pixel width passes, but 41 px + 40 px does not.
            if (tmpMargin1.InPixels + tmpMargin2.InPixels > tmpWidth.InPixels)
            {
                errorMessage = SR.MarginIsTooWideErrorMsg;
                return false;
            }
            return true;
        }

        #endregion
    }
}
