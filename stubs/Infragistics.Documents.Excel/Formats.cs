// Stands in for Infragistics.Documents.Excel's cell formats, fonts, fills, colours and their enumerations.
using ClosedXML.Excel;
using Color = System.Drawing.Color;

namespace Infragistics.Documents.Excel
{
    public enum ExcelDefaultableBoolean { Default, True, False }
    public enum FontUnderlineStyle { Default, None, Single, Double }
    public enum HorizontalCellAlignment { Default, General, Left, Center, Right, Fill, Justify }
    public enum VerticalCellAlignment { Default, Top, Center, Bottom, Justify }
    public enum CellBorderLineStyle { Default, None, Thin, Medium, Dashed, Dotted, Thick, Double }

    public class WorkbookColorInfo
    {
        // Kept as ARGB, so that a workbook without colours never loads the WPF colour type.
        private readonly byte[] _argb;

        public WorkbookColorInfo(Color color) { this._argb = new[] { color.A, color.R, color.G, color.B }; }

        public WorkbookColorInfo(System.Windows.Media.Color color) { this._argb = new[] { color.A, color.R, color.G, color.B }; }

        public Color? Color { get { return System.Drawing.Color.FromArgb(this._argb[0], this._argb[1], this._argb[2], this._argb[3]); } }

        internal XLColor ToXLColor() { return XLColor.FromArgb(this._argb[0], this._argb[1], this._argb[2], this._argb[3]); }
    }

    public abstract class CellFill
    {
        public static CellFill CreateSolidFill(WorkbookColorInfo color) { return new CellFillPattern(color); }
    }

    public class CellFillPattern : CellFill
    {
        public CellFillPattern(WorkbookColorInfo backgroundColorInfo) { this.BackgroundColorInfo = backgroundColorInfo; }

        public WorkbookColorInfo BackgroundColorInfo { get; private set; }
    }

    public interface IWorkbookFont
    {
        string Name { get; set; }
        // In twips (20 a point); -1 is the default.
        int Height { get; set; }
        ExcelDefaultableBoolean Bold { get; set; }
        ExcelDefaultableBoolean Italic { get; set; }
        WorkbookColorInfo ColorInfo { get; set; }
        FontUnderlineStyle UnderlineStyle { get; set; }
    }

    public interface IWorksheetCellFormat
    {
        CellFill Fill { get; set; }
        IWorkbookFont Font { get; }
        string FormatString { get; set; }
        HorizontalCellAlignment Alignment { get; set; }
        VerticalCellAlignment VerticalAlignment { get; set; }
        ExcelDefaultableBoolean WrapText { get; set; }
        CellBorderLineStyle TopBorderStyle { get; set; }
        CellBorderLineStyle LeftBorderStyle { get; set; }
        CellBorderLineStyle BottomBorderStyle { get; set; }
        CellBorderLineStyle RightBorderStyle { get; set; }
        WorkbookColorInfo TopBorderColorInfo { get; set; }
        WorkbookColorInfo LeftBorderColorInfo { get; set; }
        WorkbookColorInfo BottomBorderColorInfo { get; set; }
        WorkbookColorInfo RightBorderColorInfo { get; set; }
    }

    internal class WorkbookFont : IWorkbookFont
    {
        public WorkbookFont() { this.Height = -1; }

        public string Name { get; set; }
        public int Height { get; set; }
        public ExcelDefaultableBoolean Bold { get; set; }
        public ExcelDefaultableBoolean Italic { get; set; }
        public WorkbookColorInfo ColorInfo { get; set; }
        public FontUnderlineStyle UnderlineStyle { get; set; }

        internal void WriteTo(IXLFont font)
        {
            if (!string.IsNullOrEmpty(this.Name)) font.FontName = this.Name;
            if (this.Height > 0) font.FontSize = this.Height / 20.0;
            if (this.Bold != ExcelDefaultableBoolean.Default) font.Bold = this.Bold == ExcelDefaultableBoolean.True;
            if (this.Italic != ExcelDefaultableBoolean.Default) font.Italic = this.Italic == ExcelDefaultableBoolean.True;
            if (this.ColorInfo != null) font.FontColor = this.ColorInfo.ToXLColor();
            if (this.UnderlineStyle == FontUnderlineStyle.Single) font.Underline = XLFontUnderlineValues.Single;
            if (this.UnderlineStyle == FontUnderlineStyle.Double) font.Underline = XLFontUnderlineValues.Double;
        }
    }

    internal class WorksheetCellFormat : IWorksheetCellFormat
    {
        private readonly WorkbookFont _font = new WorkbookFont();

        public CellFill Fill { get; set; }
        public IWorkbookFont Font { get { return this._font; } }
        public string FormatString { get; set; }
        public HorizontalCellAlignment Alignment { get; set; }
        public VerticalCellAlignment VerticalAlignment { get; set; }
        public ExcelDefaultableBoolean WrapText { get; set; }
        public CellBorderLineStyle TopBorderStyle { get; set; }
        public CellBorderLineStyle LeftBorderStyle { get; set; }
        public CellBorderLineStyle BottomBorderStyle { get; set; }
        public CellBorderLineStyle RightBorderStyle { get; set; }
        public WorkbookColorInfo TopBorderColorInfo { get; set; }
        public WorkbookColorInfo LeftBorderColorInfo { get; set; }
        public WorkbookColorInfo BottomBorderColorInfo { get; set; }
        public WorkbookColorInfo RightBorderColorInfo { get; set; }

        internal void WriteTo(IXLStyle style)
        {
            this._font.WriteTo(style.Font);
            var pattern = this.Fill as CellFillPattern;
            if (pattern != null && pattern.BackgroundColorInfo != null)
                style.Fill.BackgroundColor = pattern.BackgroundColorInfo.ToXLColor();
            if (!string.IsNullOrEmpty(this.FormatString) && this.FormatString != "General")
                style.NumberFormat.Format = this.FormatString;
            switch (this.Alignment)
            {
                case HorizontalCellAlignment.Left: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left; break;
                case HorizontalCellAlignment.Center: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center; break;
                case HorizontalCellAlignment.Right: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right; break;
                case HorizontalCellAlignment.Fill: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Fill; break;
                case HorizontalCellAlignment.Justify: style.Alignment.Horizontal = XLAlignmentHorizontalValues.Justify; break;
            }
            switch (this.VerticalAlignment)
            {
                case VerticalCellAlignment.Top: style.Alignment.Vertical = XLAlignmentVerticalValues.Top; break;
                case VerticalCellAlignment.Center: style.Alignment.Vertical = XLAlignmentVerticalValues.Center; break;
                case VerticalCellAlignment.Bottom: style.Alignment.Vertical = XLAlignmentVerticalValues.Bottom; break;
                case VerticalCellAlignment.Justify: style.Alignment.Vertical = XLAlignmentVerticalValues.Justify; break;
            }
            if (this.WrapText != ExcelDefaultableBoolean.Default) style.Alignment.WrapText = this.WrapText == ExcelDefaultableBoolean.True;
            var border = style.Border;
            border.TopBorder = Line(this.TopBorderStyle, border.TopBorder);
            border.LeftBorder = Line(this.LeftBorderStyle, border.LeftBorder);
            border.BottomBorder = Line(this.BottomBorderStyle, border.BottomBorder);
            border.RightBorder = Line(this.RightBorderStyle, border.RightBorder);
            if (this.TopBorderColorInfo != null) border.TopBorderColor = this.TopBorderColorInfo.ToXLColor();
            if (this.LeftBorderColorInfo != null) border.LeftBorderColor = this.LeftBorderColorInfo.ToXLColor();
            if (this.BottomBorderColorInfo != null) border.BottomBorderColor = this.BottomBorderColorInfo.ToXLColor();
            if (this.RightBorderColorInfo != null) border.RightBorderColor = this.RightBorderColorInfo.ToXLColor();
        }

        private static XLBorderStyleValues Line(CellBorderLineStyle style, XLBorderStyleValues current)
        {
            switch (style)
            {
                case CellBorderLineStyle.None: return XLBorderStyleValues.None;
                case CellBorderLineStyle.Thin: return XLBorderStyleValues.Thin;
                case CellBorderLineStyle.Medium: return XLBorderStyleValues.Medium;
                case CellBorderLineStyle.Dashed: return XLBorderStyleValues.Dashed;
                case CellBorderLineStyle.Dotted: return XLBorderStyleValues.Dotted;
                case CellBorderLineStyle.Thick: return XLBorderStyleValues.Thick;
                case CellBorderLineStyle.Double: return XLBorderStyleValues.Double;
                default: return current;
            }
        }
    }
}
