/*
 * Checks that the top and bottom page margins together fit within the page's vertical extent,
 * judging the margins as they would be after the proposed change. It starts from the report's
 * current margins and swaps in the new value according to the property being set. It then compares
 * pixel totals against whichever paper dimension is vertical for the current orientation.
 */
namespace Infragistics.Reports
{
    internal class MarginHeightValidator : IModelPropertyValidator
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
            var tmpMargin1 = report.PageSettings.Margin.Top;
            var tmpMargin2 = report.PageSettings.Margin.Bottom;
            // "Top" or "Bottom" replaces one side and "Margin" replaces both. Any other name, or a
            // non-Margin value for "Margin", checks the current margins unchanged.
            if (propertyName == "Top")
            {
                tmpMargin1 = (Measure)value;
            }
            else if (propertyName == "Bottom")
            {
                tmpMargin2 = (Measure)value;
            }
            else if (propertyName == "Margin")
            {
                var margin = value as Margin;
                if (margin != null)
                {
                    tmpMargin1 = margin.Top;
                    tmpMargin2 = margin.Bottom;
                }
            }
            Measure tmpHeight;
            // In landscape the paper's width becomes the vertical extent.
            if (report.PageSettings.Landscape)
            {
                tmpHeight = report.PageSettings.PaperSize.Width;
            }
            else
            {
                tmpHeight = report.PageSettings.PaperSize.Height;
            }
            // Equality passes; e.g. margins of 100 and 60 pixels on a 150-pixel height sum to 160
            // and fail.
            if (tmpMargin1.InPixels + tmpMargin2.InPixels > tmpHeight.InPixels)
            {
                errorMessage = SR.MarginIsTooHighErrorMsg;
                return false;
            }
            return true;
        }

        #endregion
    }
}
