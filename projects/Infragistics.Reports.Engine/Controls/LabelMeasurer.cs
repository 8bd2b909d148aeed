/*
 * Grows a label instance vertically so its wrapped text fits. MeasureAndRelayout measures the text
 * with the control model's text measurer, at the width left after horizontal padding and borders.
 * It then adds vertical padding and borders and raises HeightInPx when the total is taller; it
 * never shrinks the label. The return value tells the calling measurer whether the height changed,
 * so it can shift or resize what depends on the label.
 */
using System;
using System.Linq;

namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents a measurer for <see cref="Instance.Label"/> report items.
    /// </summary>
    internal class LabelMeasurer : IReportItemMeasurer
    {
        private readonly Infragistics.Reports.Instance.Label _label;
        private readonly IControlModelManager _controlModel;

        public LabelMeasurer(Instance.Label label, IControlModelManager controlModel)
        {
            _label = label;
            _controlModel = controlModel;
        }

        public bool MeasureAndRelayout()
        {
            var hasChanged = false;
            var relatedLabel = _label.RelatedLabel;

            // Labels whose related definition does not allow growth keep their processed height
            // and report no change.
            if (relatedLabel.CanGrow)
            {
                var originalWidthInPx = _label.WidthInPx;
                var pxLeftPaddingThickness = _label.Padding.Left.InPixels;
                var pxRightPaddingThickness = _label.Padding.Right.InPixels;
                var pxTopPaddingThickness = _label.Padding.Top.InPixels;
                var pxBottomPaddingThickness = _label.Padding.Bottom.InPixels;
                var pxLeftBorderThickness = _label.BorderThickness.Left.InPixels;
                var pxRightBorderThickness = _label.BorderThickness.Right.InPixels;
                var pxTopBorderThickness = _label.BorderThickness.Top.InPixels;
                var pxBottomBorderThickness = _label.BorderThickness.Bottom.InPixels;
                // Example: a 100 px wide label with 5 px left and right padding and 1 px left and
                // right borders leaves 88 px for the text to wrap in.
                var pxAvailableWidth = originalWidthInPx - pxLeftPaddingThickness - pxRightPaddingThickness - pxLeftBorderThickness - pxRightBorderThickness;
                var fontFamily = _label.FontFamily;
                var fontSizeInPoints = _label.FontSize.InPoints;
                var bold = _label.FontWeight == Instance.Property.FontWeight.Bold;
                var italic = _label.FontStyle == Instance.Property.FontStyle.Italic;

                // At 1 px or less of available width, measuring is skipped and the height stays as
                // it is.
                if (pxAvailableWidth > 1)
                {
                    var text = _label.Text;
                    var last = text.LastOrDefault();

                    // When the text ends in a newline, a '.' is appended to the local copy before
                    // measuring, so the line after the newline has content. The label's Text
                    // itself is not changed.
                    if (last == '\n')
                        text = text + '.';

                    var pxTextHeight = _controlModel.TextMeasurer.GetHeight(text, fontFamily, fontSizeInPoints, bold, italic, pxAvailableWidth, true);
                    pxTextHeight += pxTopPaddingThickness;
                    pxTextHeight += pxBottomPaddingThickness;
                    pxTextHeight += pxTopBorderThickness;
                    pxTextHeight += pxBottomBorderThickness;

                    // Continuing the example: a 30 px text height plus 5 px top and bottom padding
                    // and 1 px top and bottom borders gives 42. That exceeds a 30 px label, so its
                    // height becomes 42. Fractional totals are rounded to whole pixels.
                    if (pxTextHeight > _label.HeightInPx)
                    {
                        _label.HeightInPx = Math.Round(pxTextHeight);
                        hasChanged = true;
                    }
                }
            }

            return hasChanged;
        }

        [ControlMeasurerFactory(typeof(Instance.Label))]
        internal static IReportItemMeasurer LabelMeasurerFactory(Instance.ReportItem item, IControlModelManager controlModel)
        {
            return new LabelMeasurer((Instance.Label)item, controlModel);
        }
    }
}
