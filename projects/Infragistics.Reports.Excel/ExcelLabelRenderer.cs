/*
 * Writes a report label into an Excel worksheet, either as a cell value or as a floating rectangle
 * shape with text. BeginRender positions the layout manager's current cell and truncates the text.
 * It prefers the label's "Text" binding value, converted to its bound type, so numbers reach Excel
 * as numbers. ConvertToShape decides the path. Shapes are sized to the current cell or merged
 * region and queued with a deferred font step. Cells get the value plus font, fill, border and
 * alignment formatting on the cell or merged region format.
 */
namespace Infragistics.Reports.Excel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Infragistics.Documents.Excel;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Expressions;
    using Infragistics.Reports.Instance;
    using Infragistics.Reports.Instance.Property;
    using BindingValue = Infragistics.Reports.Instance.BindingValue;
    using HorizontalTextAlignment = Infragistics.Documents.Excel.HorizontalTextAlignment;
    using Label = Infragistics.Reports.Instance.Label;
    using RectangleShape = Infragistics.Documents.Excel.PredefinedShapes.RectangleShape;

    [ItemRenderer(Platform = new[] {"XLS", "XLSX"}, ReportItemType = typeof(Label))]
    internal class ExcelLabelRenderer : IReportItemRenderer
    {
        /// <summary>
        /// Max label text length
        /// </summary>
        private const int MaxTextLength = short.MaxValue;

        #region IReportItemRenderer implemented members

        /// <summary>
        /// Begin rendering a label to Microsoft Excel
        /// </summary>
        /// <param name="document">The document to render the label to</param>
        /// <param name="element">The label to render</param>
        /// <returns>The render result</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions in this situation")]
        public RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            var excelDocument = document as ExcelDocument;
            var label = element as Label;
            if (excelDocument == null || label == null)
            {
                return RenderResult.RenderFailed;
            }

            if (!excelDocument.InTable)
            {
                excelDocument.LayoutManager.AdjustCellPosition(label);
            }

            // Longer text is cut to its first 32767 characters; for example, 40000 characters
            // become 32767.
            string labelText = label.Text.Length <= MaxTextLength ? label.Text : label.Text.Substring(0, MaxTextLength);
            var cell = excelDocument.LayoutManager.CurrentCell;
            var cellFormat = cell.CellFormat;
            var values = ReportItemProperties.GetBindingValues(label);
            object textValue = labelText;
            // Only a binding named exactly "Text" is used; when the label has no binding values,
            // the plain text is written.
            var textBindingValue = values == null ? null : values.FirstOrDefault(bv => bv.Name.Equals("Text"));
            if (textBindingValue != null)
            {
                // An empty binding is seeded with the label text, which changes the binding object
                // itself, before conversion is attempted.
                if (textBindingValue.Value == null)
                {
                    textBindingValue.Value = textValue;
                }

                // Any conversion error falls back to the truncated text, so a bad type name or
                // unparsable value never stops the export.
                try
                {
                    if (textBindingValue.Value != null)
                    {
                        textValue = GetDeserializedValue(textBindingValue);
                    }
                }
                catch (Exception)
                {
                    textValue = labelText;
                }
            }

            if (ConvertToShape.GetConvert(label))
            {
                RectangleShape shape = new RectangleShape();
                // A null value becomes an empty string, because FormattedText needs a string.
                shape.Text = new FormattedText(textValue != null ? textValue.ToString() : string.Empty);
                var newShape = shape;
                // The shape path maps alignment with defaults of Top and Left, unlike the cell
                // path, which leaves unknown values unchanged.
                SetTextAlignment(label, newShape.Text);

                if (excelDocument.LayoutManager.CurrentCell.AssociatedMergedCellsRegion != null)
                {
                    newShape.SetBoundsInTwips(excelDocument.ActiveWorksheet, excelDocument.LayoutManager.CurrentCell.AssociatedMergedCellsRegion.GetBoundsInTwips());
                    excelDocument.LayoutManager.UnmergeRegion();
                }
                else
                {
                    newShape.SetBoundsInTwips(excelDocument.ActiveWorksheet, excelDocument.LayoutManager.CurrentCell.GetBoundsInTwips());
                }

                newShape.Fill = ExcelDocument.GetShapeFill(label.Background);
                newShape.Outline = ExcelDocument.GetShapeOutline(label.BorderThickness, label.BorderColor);

                // The font is set later through the queued action, reading the first run's font
                // with GetFont(0). White is the backdrop for blending the text colour, since a
                // shape has no cell background to blend against.
                excelDocument.ShapesToAdd.Add(newShape, new Tuple<int, Action>(label.ZIndex, () => SetFont(label, newShape.Text.GetFont(0), ExcelDocument.WhiteColor)));
            }
            else
            {
                // For a merged region the value and the whole styling go to the region's format,
                // not to the single top-left cell.
                if (cell.AssociatedMergedCellsRegion != null)
                {
                    cellFormat = cell.AssociatedMergedCellsRegion.CellFormat;
                    cell.AssociatedMergedCellsRegion.Value = textValue;
                }
                else
                {
                    cell.Value = textValue;
                }

                ApplyStyle(excelDocument, label, cellFormat);

                // Text wrapping is set after styling, so every cell label wraps regardless of
                // ApplyStyle.
                cellFormat.WrapText = ExcelDefaultableBoolean.True;
            }
            
            return RenderResult.DoNotRender;
        }

        /// <summary>
        /// End rendering label to Microsoft Excel
        /// </summary>
        /// <param name="document">The document to render the label to</param>
        /// <param name="element">The label to render</param>
        /// <returns>The render result</returns>
        public RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element)
        {
            // Nothing to do here
            return RenderResult.DoNotRender;
        }
        #endregion

        #region Private Methods

        private static void SetTextAlignment(Label label, FormattedText text)
        {
            VerticalTextAlignment verticalTextAlignment;
            switch (label.VerticalTextAlignment)
            {
                case VerticalAlign.Bottom:
                    verticalTextAlignment = VerticalTextAlignment.Bottom;
                    break;
                case VerticalAlign.Middle:
                    verticalTextAlignment = VerticalTextAlignment.Center;
                    break;
                case VerticalAlign.Top:
                    verticalTextAlignment = VerticalTextAlignment.Top;
                    break;
                default:
                    verticalTextAlignment = VerticalTextAlignment.Top;
                    break;
            }

            text.VerticalAlignment = verticalTextAlignment;

            HorizontalTextAlignment horizontalTextAlignment;
            switch (label.HorizontalTextAlignment)
            {
                case Instance.Property.TextAlign.Left:
                    horizontalTextAlignment = HorizontalTextAlignment.Left;
                    break;
                case Instance.Property.TextAlign.Right:
                    horizontalTextAlignment = HorizontalTextAlignment.Right;
                    break;
                case Instance.Property.TextAlign.Center:
                    horizontalTextAlignment = HorizontalTextAlignment.Center;
                    break;
                default:
                    horizontalTextAlignment = HorizontalTextAlignment.Left;
                    break;
            }

            foreach (var paragraph in text.Paragraphs)
            {
                paragraph.Alignment = horizontalTextAlignment;
            }
        }

        // Single and Decimal bindings are turned into double with the invariant culture, so "1.5"
        // gives 1.5 on any machine locale. Every other type is resolved with Type.GetType from the
        // stored type name and converted to that type. A name that does not resolve makes the
        // conversion throw, and the caller then falls back to text.
        private static object GetDeserializedValue(BindingValue textBindingValue)
        {
            bool changeValueType = false;

            if ((BasicTypes.Instance.SingleTypeName.Equals(textBindingValue.Type) ||
                BasicTypes.Instance.DecimalTypeName.Equals(textBindingValue.Type)))
            {
                changeValueType = true;
            }

            return changeValueType ? Convert.ToDouble(textBindingValue.Value, System.Globalization.CultureInfo.InvariantCulture) :
                                    Convert.ChangeType(textBindingValue.Value, Type.GetType(textBindingValue.Type), System.Globalization.CultureInfo.InvariantCulture);
        }

        private static void ApplyStyle(ExcelDocument excelDocument, Label label, IWorksheetCellFormat cellFormat)
        {
            // The font colour is blended against the cell's current background before any new fill
            // is set.
            SetFont(label, cellFormat.Font, ExcelDocument.GetCurrentCellBackground(cellFormat));

            // A fully transparent background leaves the existing fill untouched. Otherwise the
            // colour is blended with the format's current fill.
            if (ExcelDocument.GetWinColor(label.Background).A > 0)
            {
                cellFormat.Fill = CellFill.CreateSolidFill(ExcelDocument.GetAlphaBlendedColor(label.Background, cellFormat));
            }

            SetBorders(excelDocument, label, cellFormat);
            SetHorizontalAlignment(label, cellFormat);
            SetVerticalAlignment(label, cellFormat);
        }

        private static void SetFont(Label label, IWorkbookFont font, System.Drawing.Color background)
        {
            font.Name = label.FontFamily;
            // Font height is set in twips, cut to an integer.
            font.Height = (int)label.FontSize.InTwips;
            // Only exactly Bold, Italic and Underline switch those features on; every other value
            // turns them off.
            font.Bold = label.FontWeight == Instance.Property.FontWeight.Bold ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
            font.Italic = label.FontStyle == Instance.Property.FontStyle.Italic ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
            font.ColorInfo = ExcelDocument.GetAlphaBlendedColor(ExcelDocument.GetWinColor(label.Foreground), background);
            font.UnderlineStyle = label.TextDecoration == Instance.Property.TextDecoration.Underline ? FontUnderlineStyle.Single : FontUnderlineStyle.None;
        }

        private static void SetBorders(ExcelDocument excelDocument, Label label, IWorksheetCellFormat cellFormat)
        {
            // Inside a table whose grid lines or border colour are visible, the label's own
            // borders are skipped so the table's lines stay.
            if (excelDocument.InTable && (!excelDocument.IsGridLinesTransparent || !excelDocument.IsTableBorderColorTransparent))
            {
                return;
            }

            // Border styles come from each side's thickness first; colours are applied afterwards
            // only to sides that ended up with a style.
            cellFormat.TopBorderStyle = ExcelDocument.GetBorderStyle(label.BorderThickness.Top);
            cellFormat.LeftBorderStyle = ExcelDocument.GetBorderStyle(label.BorderThickness.Left);
            cellFormat.BottomBorderStyle = ExcelDocument.GetBorderStyle(label.BorderThickness.Bottom);
            cellFormat.RightBorderStyle = ExcelDocument.GetBorderStyle(label.BorderThickness.Right);

            var modelBorderColor = ExcelDocument.GetWinColor(label.BorderColor);
            var isBorderTransparent = modelBorderColor.A == 0;

            if (excelDocument.InTable)
            {
                SetTableCellBorders(cellFormat, modelBorderColor, isBorderTransparent);
            }
            else
            {
                SetStandaloneLabelBorders(cellFormat, modelBorderColor, isBorderTransparent);
            }
        }

        // In a table a transparent border colour keeps the style with its existing colour. Visible
        // sides get the colour blended against the cell background.
        private static void SetTableCellBorders(IWorksheetCellFormat cellFormat, System.Drawing.Color borderColor, bool isBorderTransparent)
        {
            var rblend = ExcelDocument.GetAlphaBlendedColor(borderColor, ExcelDocument.GetCurrentCellBackground(cellFormat));

            if (cellFormat.TopBorderStyle != CellBorderLineStyle.None && !isBorderTransparent)
            {
                cellFormat.TopBorderColorInfo = rblend;
            }

            if (cellFormat.LeftBorderStyle != CellBorderLineStyle.None && !isBorderTransparent)
            {
                cellFormat.LeftBorderColorInfo = rblend;
            }

            if (cellFormat.BottomBorderStyle != CellBorderLineStyle.None && !isBorderTransparent)
            {
                cellFormat.BottomBorderColorInfo = rblend;
            }

            if (cellFormat.RightBorderStyle != CellBorderLineStyle.None && !isBorderTransparent)
            {
                cellFormat.RightBorderColorInfo = rblend;
            }
        }

        // Outside a table, a transparent border colour removes every styled side. Otherwise each
        // styled side gets the blended colour.
        private static void SetStandaloneLabelBorders(IWorksheetCellFormat cellFormat, System.Drawing.Color borderColor, bool isBorderTransparent)
        {
            var rblend = ExcelDocument.GetAlphaBlendedColor(borderColor, ExcelDocument.GetCurrentCellBackground(cellFormat));

            if (cellFormat.TopBorderStyle != CellBorderLineStyle.None)
            {
                if (isBorderTransparent)
                {
                    cellFormat.TopBorderStyle = CellBorderLineStyle.None;
                }
                else
                {
                    cellFormat.TopBorderColorInfo = rblend;
                }
            }

            if (cellFormat.LeftBorderStyle != CellBorderLineStyle.None)
            {
                if (isBorderTransparent)
                {
                    cellFormat.LeftBorderStyle = CellBorderLineStyle.None;
                }
                else
                {
                    cellFormat.LeftBorderColorInfo = rblend;
                }
            }

            if (cellFormat.BottomBorderStyle != CellBorderLineStyle.None)
            {
                if (isBorderTransparent)
                {
                    cellFormat.BottomBorderStyle = CellBorderLineStyle.None;
                }
                else
                {
                    cellFormat.BottomBorderColorInfo = rblend;
                }
            }

            if (cellFormat.RightBorderStyle != CellBorderLineStyle.None)
            {
                if (isBorderTransparent)
                {
                    cellFormat.RightBorderStyle = CellBorderLineStyle.None;
                }
                else
                {
                    cellFormat.RightBorderColorInfo = rblend;
                }
            }
        }

        // Alignment values other than Center, Left and Right leave the format's current alignment
        // as it is.
        private static void SetHorizontalAlignment(Label label, IWorksheetCellFormat cellFormat)
        {
            switch (label.HorizontalTextAlignment)
            {
                case Instance.Property.TextAlign.Center:
                    cellFormat.Alignment = HorizontalCellAlignment.Center;
                    break;
                case Instance.Property.TextAlign.Left:
                    cellFormat.Alignment = HorizontalCellAlignment.Left;
                    break;
                case Instance.Property.TextAlign.Right:
                    cellFormat.Alignment = HorizontalCellAlignment.Right;
                    break;
            }
        }

        // As with horizontal alignment, values other than Bottom, Middle and Top leave the
        // vertical alignment unchanged.
        private static void SetVerticalAlignment(Label label, IWorksheetCellFormat cellFormat)
        {
            switch (label.VerticalTextAlignment)
            {
                case VerticalAlign.Bottom:
                    cellFormat.VerticalAlignment = VerticalCellAlignment.Bottom;
                    break;
                case VerticalAlign.Middle:
                    cellFormat.VerticalAlignment = VerticalCellAlignment.Center;
                    break;
                case VerticalAlign.Top:
                    cellFormat.VerticalAlignment = VerticalCellAlignment.Top;
                    break;
            }
        }
        #endregion
    }
}
