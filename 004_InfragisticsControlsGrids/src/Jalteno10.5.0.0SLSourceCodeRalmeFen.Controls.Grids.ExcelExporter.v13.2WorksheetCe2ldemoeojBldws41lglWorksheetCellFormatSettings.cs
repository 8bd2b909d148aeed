/*
 * Holds Excel cell formatting as dependency properties on a DependencyObject and exposes them
 * through the Excel library's IWorksheetCellFormat interface. This lets the values be set in XAML
 * or through bindings, and then be read by Excel export code as an ordinary cell format. Nearly
 * every interface member forwards to a public CLR wrapper, which stores its value with
 * GetValue/SetValue. Colors are kept as System.Windows.Media.Color, where default(Color) means "no
 * color". ToColor and ToColorInfo translate between that form and WorkbookColorInfo, where null
 * means no color. The Fill member builds and splits CellFill objects from the three fill
 * properties, and swaps the two colors for solid fills in both directions so that a round trip
 * keeps each color in its own property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Infragistics.Documents.Excel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The class couples to many Excel library types because it mirrors the whole
    /// IWorksheetCellFormat surface, which is why the coupling warning is suppressed.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class WorksheetCellFormatSettings
        : DependencyObject,
            IWorksheetCellFormat
    {
        /// <summary>
        /// This equals default(Color), the value every Color dependency property here returns until
        /// it is set. ToColorInfo, the Fill getter and the Fill setter all treat this exact value
        /// as "no color".
        /// </summary>
        private static readonly Color EmptyColor = default(Color);

        /// <summary>
        /// Enum-typed properties get explicit metadata whose default is their Default member, so an
        /// unset property leaves the Excel-side value at its default. The Color, string, int and
        /// WorkbookStyle properties pass null metadata, so they fall back to the CLR default of
        /// their type: EmptyColor, null, 0 and null.
        /// </summary>
        public static readonly DependencyProperty
            AlignmentProperty = DependencyProperty.Register("AlignmentProperty",
                                                            typeof(HorizontalCellAlignment),
                                                            typeof(WorksheetCellFormatSettings),
                                                            new PropertyMetadata(
                                                                HorizontalCellAlignment.Default));
        /// <summary>
        /// With null metadata, an unset border color reads back as EmptyColor, and
        /// BottomBorderColorInfo then reports it as a null WorkbookColorInfo.
        /// </summary>
        public static readonly DependencyProperty
            BottomBorderColorProperty = DependencyProperty.Register("BottomBorderColor",
                                                                    typeof(Color),
                                                                    typeof(WorksheetCellFormatSettings),
                                                                    null);
        public static readonly DependencyProperty BottomBorderStyleProperty =
            DependencyProperty.Register("BottomBorderStyle",
                                        typeof(CellBorderLineStyle), 
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(CellBorderLineStyle.Default));
        /// <summary>
        /// Unlike the border styles, this defaults to None rather than Default. The Fill getter
        /// also turns Default into None, so both starting points produce a fill with no pattern.
        /// </summary>
        public static readonly DependencyProperty FillPatternProperty =
            DependencyProperty.Register("FillPattern",
                                        typeof(FillPatternStyle),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(FillPatternStyle.None));
        public static readonly DependencyProperty FillPatternBackgroundColorProperty =
            DependencyProperty.Register("FillPatternBackgroundColor",
                                        typeof(Color),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty FillPatternForegroundColorProperty =
            DependencyProperty.Register("FillPatternForegroundColor",
                                        typeof(Color),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register("FormatString",
                                        typeof(string),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        /// <summary>
        /// Null metadata makes an unset Indent read as 0, and the same holds for Rotation below.
        /// </summary>
        public static readonly DependencyProperty IndentProperty =
            DependencyProperty.Register("Indent",
                                        typeof(int),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty LeftBorderColorProperty =
            DependencyProperty.Register("LeftBorderColor",
                                        typeof(Color),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty LeftBorderStyleProperty =
            DependencyProperty.Register("LeftBorderStyle",
                                        typeof(CellBorderLineStyle),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(CellBorderLineStyle.Default));
        public static readonly DependencyProperty LockedProperty =
            DependencyProperty.Register("Locked",
                                        typeof(ExcelDefaultableBoolean),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(ExcelDefaultableBoolean.Default));
        public static readonly DependencyProperty RightBorderColorProperty =
            DependencyProperty.Register("RightBorderColor",
                                        typeof(Color),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty RightBorderStyleProperty =
            DependencyProperty.Register("RightBorderStyle",
                                        typeof(CellBorderLineStyle),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(CellBorderLineStyle.Default));
        public static readonly DependencyProperty RotationProperty =
            DependencyProperty.Register("Rotation",
                                        typeof(int),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty ShrinkToFitProperty =
            DependencyProperty.Register("ShrinkToFit",
                                        typeof(ExcelDefaultableBoolean),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(ExcelDefaultableBoolean.Default));
        /// <summary>
        /// An unset Style reads as null and is passed through the interface unchanged.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style",
                                        typeof(WorkbookStyle),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty TopBorderColorProperty =
            DependencyProperty.Register("TopBorderColor",
                                        typeof(Color),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        public static readonly DependencyProperty TopBorderStyleProperty =
            DependencyProperty.Register("TopBorderStyle",
                                        typeof(CellBorderLineStyle),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(CellBorderLineStyle.Default));
        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.Register("VerticalAlignment",
                                        typeof(VerticalCellAlignment),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(
                                            VerticalCellAlignment.Default));
        public static readonly DependencyProperty WrapTextProperty =
            DependencyProperty.Register("WrapText",
                                        typeof(ExcelDefaultableBoolean),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(ExcelDefaultableBoolean.Default));
        public static readonly DependencyProperty DiagonalBorderColorProperty =
            DependencyProperty.Register("DiagonalBorderColor",
                                        typeof(Color),
                                        typeof(WorksheetCellFormatSettings),
                                        null);
        /// <summary>
        /// DiagonalBorders defaults to None, so no diagonal line is drawn unless this is set,
        /// whatever the diagonal color and style hold.
        /// </summary>
        public static readonly DependencyProperty DiagonalBordersProperty =
            DependencyProperty.Register("DiagonalBorders",
                                        typeof(DiagonalBorders),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(DiagonalBorders.None));
        public static readonly DependencyProperty DiagonalBorderStyleProperty =
            DependencyProperty.Register("DiagonalBorderStyle",
                                        typeof(CellBorderLineStyle),
                                        typeof(WorksheetCellFormatSettings),
                                        new PropertyMetadata(CellBorderLineStyle.Default));
        /// <summary>
        /// This is a backing field, not a dependency property, so the font takes no part in binding
        /// or property-change notification. The Font getter creates it on first access.
        /// </summary>
        private WorkbookFontSettings _font;

        /// <summary>
        /// The constructor does nothing. Every property starts at its registered metadata default,
        /// and the font is created lazily.
        /// </summary>
        public WorksheetCellFormatSettings()
        {
        }

        /// <summary>
        /// Each CLR wrapper below only casts the stored object back to the registered type. The
        /// getter's cast succeeds because SetValue is reached only through the typed setter or
        /// through a value that matches the registered type.
        /// </summary>
        public HorizontalCellAlignment Alignment
        {
            get { return (HorizontalCellAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        public Color BottomBorderColor
        {
            get { return (Color)GetValue(BottomBorderColorProperty); }
            set { SetValue(BottomBorderColorProperty, value); }
        }

        public CellBorderLineStyle BottomBorderStyle
        {
            get { return (CellBorderLineStyle)GetValue(BottomBorderStyleProperty); }
            set { SetValue(BottomBorderStyleProperty, value); }
        }

        public FillPatternStyle FillPattern
        {
            get { return (FillPatternStyle)GetValue(FillPatternProperty); }
            set { SetValue(FillPatternProperty, value); }
        }

        public Color FillPatternBackgroundColor
        {
            get { return (Color)GetValue(FillPatternBackgroundColorProperty); }
            set { SetValue(FillPatternBackgroundColorProperty, value); }
        }

        public Color FillPatternForegroundColor
        {
            get { return (Color)GetValue(FillPatternForegroundColorProperty); }
            set { SetValue(FillPatternForegroundColorProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// The getter never returns null. If the field was never set, or was set to null, a new
        /// WorkbookFontSettings is created and kept, so later reads return that same instance.
        /// </summary>
        public WorkbookFontSettings Font
        {
            get
            {
                if (_font == null)
                    _font = new WorkbookFontSettings();
                return _font;
            }
            set { _font = value; }
        }

        public int Indent
        {
            get { return (int)GetValue(IndentProperty); }
            set { SetValue(IndentProperty, value); }
        }

        public Color LeftBorderColor
        {
            get { return (Color)GetValue(LeftBorderColorProperty); }
            set { SetValue(LeftBorderColorProperty, value); }
        }

        public CellBorderLineStyle LeftBorderStyle
        {
            get { return (CellBorderLineStyle)GetValue(LeftBorderStyleProperty); }
            set { SetValue(LeftBorderStyleProperty, value); }
        }

        public ExcelDefaultableBoolean Locked
        {
            get { return (ExcelDefaultableBoolean)GetValue(LockedProperty); }
            set { SetValue(LockedProperty, value); }
        }

        public Color RightBorderColor
        {
            get { return (Color)GetValue(RightBorderColorProperty); }
            set { SetValue(RightBorderColorProperty, value); }
        }

        public CellBorderLineStyle RightBorderStyle
        {
            get { return (CellBorderLineStyle)GetValue(RightBorderStyleProperty); }
            set { SetValue(RightBorderStyleProperty, value); }
        }

        public int Rotation
        {
            get { return (int)GetValue(RotationProperty); }
            set { SetValue(RotationProperty, value); }
        }

        public ExcelDefaultableBoolean ShrinkToFit
        {
            get { return (ExcelDefaultableBoolean)GetValue(ShrinkToFitProperty); }
            set { SetValue(ShrinkToFitProperty, value); }
        }

        public WorkbookStyle Style
        {
            get { return (WorkbookStyle)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        public Color TopBorderColor
        {
            get { return (Color)GetValue(TopBorderColorProperty); }
            set { SetValue(TopBorderColorProperty, value); }
        }

        public CellBorderLineStyle TopBorderStyle
        {
            get { return (CellBorderLineStyle) GetValue(TopBorderStyleProperty); }
            set { SetValue(TopBorderStyleProperty, value); }
        }

        public VerticalCellAlignment VerticalAlignment
        {
            get { return (VerticalCellAlignment)GetValue(VerticalAlignmentProperty); }
            set { SetValue(VerticalAlignmentProperty, value); }
        }

        public ExcelDefaultableBoolean WrapText
        {
            get { return (ExcelDefaultableBoolean)GetValue(WrapTextProperty); }
            set { SetValue(WrapTextProperty, value); }
        }

        public Color DiagonalBorderColor
        {
            get { return (Color)GetValue(DiagonalBorderColorProperty); }
            set { SetValue(DiagonalBorderColorProperty, value); }
        }

        public DiagonalBorders DiagonalBorders
        {
            get { return (DiagonalBorders)GetValue(DiagonalBordersProperty); }
            set { SetValue(DiagonalBordersProperty, value); }
        }

        public CellBorderLineStyle DiagonalBorderStyle
        {
            get { return (CellBorderLineStyle)GetValue(DiagonalBorderStyleProperty); }
            set { SetValue(DiagonalBorderStyleProperty, value); }
        }

        /// <summary>
        /// Copying formatting from another IWorksheetCellFormat is not offered. Any caller reaching
        /// this through the interface gets NotSupportedException, so properties must be assigned
        /// one by one instead.
        /// </summary>
        void IWorksheetCellFormat.SetFormatting(IWorksheetCellFormat source)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The explicit interface members below only forward to the public wrappers. A value set
        /// through the interface is therefore the same dependency-property value that bindings and
        /// XAML see.
        /// </summary>
        HorizontalCellAlignment IWorksheetCellFormat.Alignment
        {
            get { return Alignment; }
            set { Alignment = value; }
        }

        Color IWorksheetCellFormat.BottomBorderColor
        {
            get { return BottomBorderColor; }
            set { BottomBorderColor = value; }
        }

        CellBorderLineStyle IWorksheetCellFormat.BottomBorderStyle
        {
            get { return BottomBorderStyle; }
            set { BottomBorderStyle = value; }
        }

        FillPatternStyle IWorksheetCellFormat.FillPattern
        {
            get { return FillPattern; }
            set { FillPattern = value; }
        }

        Color IWorksheetCellFormat.FillPatternBackgroundColor
        {
            get { return FillPatternBackgroundColor; }
            set { FillPatternBackgroundColor = value; }
        }

        Color IWorksheetCellFormat.FillPatternForegroundColor
        {
            get { return FillPatternForegroundColor; }
            set { FillPatternForegroundColor = value; }
        }

        /// <summary>
        /// The interface exposes the font read-only, but the Font getter it calls still creates the
        /// settings object on first access.
        /// </summary>
        IWorkbookFont IWorksheetCellFormat.Font
        {
            get { return Font; }
        }

        /// <summary>
        /// The getter always reports the same six Apply flags, so consumers treat number,
        /// alignment, font, border, fill and protection formatting as all in effect, whichever
        /// properties were actually set.
        /// </summary>
        WorksheetCellFormatOptions IWorksheetCellFormat.FormatOptions
        {
            get
            {
                return WorksheetCellFormatOptions.ApplyNumberFormatting |
                        WorksheetCellFormatOptions.ApplyAlignmentFormatting |
                        WorksheetCellFormatOptions.ApplyFontFormatting |
                        WorksheetCellFormatOptions.ApplyBorderFormatting |
                        WorksheetCellFormatOptions.ApplyFillFormatting |
                        WorksheetCellFormatOptions.ApplyProtectionFormatting;
            }
            // Assigned options are discarded, so the getter's fixed flag set cannot be narrowed
            // through the interface.
            set
            {
                // no-op
            }
        }

        string IWorksheetCellFormat.FormatString
        {
            get { return FormatString; }
            set { FormatString = value; }
        }

        int IWorksheetCellFormat.Indent
        {
            get { return Indent; }
            set { Indent = value; }
        }

        Color IWorksheetCellFormat.LeftBorderColor
        {
            get { return LeftBorderColor; }
            set { LeftBorderColor = value; }
        }

        CellBorderLineStyle IWorksheetCellFormat.LeftBorderStyle
        {
            get { return LeftBorderStyle; }
            set { LeftBorderStyle = value; }
        }

        ExcelDefaultableBoolean IWorksheetCellFormat.Locked
        {
            get { return Locked; }
            set { Locked = value; }
        }

        Color IWorksheetCellFormat.RightBorderColor
        {
            get { return RightBorderColor; }
            set { RightBorderColor = value; }
        }

        CellBorderLineStyle IWorksheetCellFormat.RightBorderStyle
        {
            get { return RightBorderStyle; }
            set { RightBorderStyle = value; }
        }

        int IWorksheetCellFormat.Rotation
        {
            get { return Rotation; }
            set { Rotation = value; }
        }

        ExcelDefaultableBoolean IWorksheetCellFormat.ShrinkToFit
        {
            get { return ShrinkToFit; }
            set { ShrinkToFit = value; }
        }

        WorkbookStyle IWorksheetCellFormat.Style
        {
            get { return Style; }
            set { Style = value; }
        }

        Color IWorksheetCellFormat.TopBorderColor
        {
            get { return TopBorderColor; }
            set { TopBorderColor = value; }
        }

        CellBorderLineStyle IWorksheetCellFormat.TopBorderStyle
        {
            get { return TopBorderStyle; }
            set { TopBorderStyle = value; }
        }

        VerticalCellAlignment IWorksheetCellFormat.VerticalAlignment
        {
            get { return VerticalAlignment; }
            set { VerticalAlignment = value; }
        }

        ExcelDefaultableBoolean IWorksheetCellFormat.WrapText
        {
            get { return WrapText; }
            set { WrapText = value; }
        }

        Color IWorksheetCellFormat.DiagonalBorderColor
        {
            get { return DiagonalBorderColor; }
            set { DiagonalBorderColor = value; }
        }

        DiagonalBorders IWorksheetCellFormat.DiagonalBorders
        {
            get { return DiagonalBorders; }
            set { DiagonalBorders = value; }
        }

        CellBorderLineStyle IWorksheetCellFormat.DiagonalBorderStyle
        {
            get { return DiagonalBorderStyle; }
            set { DiagonalBorderStyle = value; }
        }

        /// <summary>
        /// Converts a WorkbookColorInfo into a Color. A null input returns EmptyColor, and
        /// ToColorInfo maps EmptyColor back to null, so "no color" survives a round trip in both
        /// directions.
        /// </summary>
        internal static Color ToColor(WorkbookColorInfo colorInfo)
        {
            if (colorInfo == null)
            {
                return EmptyColor;
            }

            // A theme color has no fixed RGB value on its own, so it is resolved against a newly
            // created Workbook, not against any workbook this format is later used with. A
            // non-theme color resolves without a workbook.
            return colorInfo.ThemeColorType.HasValue
                ? colorInfo.GetResolvedColor(new Workbook())
                : colorInfo.GetResolvedColor();
        }

        /// <summary>
        /// Each ColorInfo member converts the Color-typed property on every access. The getter
        /// builds a new WorkbookColorInfo, or returns null for EmptyColor. Setting null clears the
        /// color back to EmptyColor.
        /// </summary>
        WorkbookColorInfo IWorksheetCellFormat.BottomBorderColorInfo
        {
            get { return ToColorInfo(BottomBorderColor); }
            set { BottomBorderColor = ToColor(value); }
        }

        WorkbookColorInfo IWorksheetCellFormat.DiagonalBorderColorInfo
        {
            get { return ToColorInfo(DiagonalBorderColor); }
            set { DiagonalBorderColor = ToColor(value); }
        }

        WorkbookColorInfo IWorksheetCellFormat.LeftBorderColorInfo
        {
            get { return ToColorInfo(LeftBorderColor); }
            set { LeftBorderColor = ToColor(value); }
        }

        WorkbookColorInfo IWorksheetCellFormat.RightBorderColorInfo
        {
            get { return ToColorInfo(RightBorderColor); }
            set { RightBorderColor = ToColor(value); }
        }

        WorkbookColorInfo IWorksheetCellFormat.TopBorderColorInfo
        {
            get { return ToColorInfo(TopBorderColor); }
            set { TopBorderColor = ToColor(value); }
        }

        /// <summary>
        /// A color equal to EmptyColor becomes null rather than a WorkbookColorInfo. A color that
        /// differs from it in any channel, even a fully transparent one, is wrapped as a real
        /// color.
        /// </summary>
        internal static WorkbookColorInfo ToColorInfo(Color color)
        {
            return color == EmptyColor ? null : new WorkbookColorInfo(color);
        }

        /// <summary>
        /// Assembles a CellFill each time it is read, using FillPattern and the two fill colors.
        /// Neither fill color is stored as a WorkbookColorInfo.
        /// </summary>
        CellFill IWorksheetCellFormat.Fill
        {
            get
            {
                var fillType = FillPattern;
                // Default is turned into None, so an unset or reset pattern yields a fill with no
                // pattern instead of passing Default on to CreatePatternFill.
                if (fillType == FillPatternStyle.Default)
                {
                    fillType = FillPatternStyle.None;
                }

                var backgroundColorWpf = FillPatternBackgroundColor;
                // Each empty color becomes null, the same mapping that ToColorInfo applies.
                var backgroundColor = backgroundColorWpf == EmptyColor
                        ? null
                        : new WorkbookColorInfo(backgroundColorWpf);

                var patternColorWpf = FillPatternForegroundColor;
                var patternColor = patternColorWpf == EmptyColor
                        ? null
                        : new WorkbookColorInfo(patternColorWpf);

                // pattern's 'Foreground' is backround's 'Pattern'
                if (fillType == FillPatternStyle.Solid)
                {
                    // For a solid fill, the stored colors are exchanged before the fill is
                    // created. For example, with FillPattern Solid, FillPatternForegroundColor C
                    // and an empty background, backgroundColor becomes C and patternColor becomes
                    // null. The Fill setter performs the mirror-image exchange.
                    var temp = backgroundColor;
                    backgroundColor = patternColor;
                    patternColor = temp;
                }

                // The background color goes first and the pattern color second. After the swap
                // above, a solid fill carries the former foreground color as its background.
                return CellFill.CreatePatternFill(
                            backgroundColor, 
                            patternColor, 
                            fillType);
            }
            // Splits an incoming CellFill back into FillPattern and the two fill colors. Pattern
            // fills and gradient fills are handled separately. Any other value, null included,
            // resets all three properties.
            set
            {
                // For a pattern fill, the style is copied as-is. Only the color assignment depends
                // on whether the style is Solid.
                var pattern = value as CellFillPattern;
                if (pattern != null)
                {
                    FillPattern = pattern.PatternStyle;
                    // pattern's 'Foreground' is backround's 'Pattern'
                    if (pattern.PatternStyle == FillPatternStyle.Solid)
                    {
                        // This reverses the getter's solid-fill swap. The pattern color goes to
                        // FillPatternBackgroundColor and the background color goes to
                        // FillPatternForegroundColor. Reading Fill again then returns the colors
                        // in their original roles, and null infos become EmptyColor through
                        // ToColor.
                        FillPatternBackgroundColor = ToColor(pattern.PatternColorInfo);
                        FillPatternForegroundColor = ToColor(pattern.BackgroundColorInfo);
                    }
                    else
                    {
                        FillPatternBackgroundColor = ToColor(pattern.BackgroundColorInfo);
                        FillPatternForegroundColor = ToColor(pattern.PatternColorInfo);
                    }
                    return;
                }

                // ignore CellFillGradient -- just grab the first color
                // since we don't support gradient in this format anyway:
                var gradient = value as CellFillGradient;
                // A gradient is reduced to a solid fill. FillPatternBackgroundColor is not touched
                // here, so it keeps whatever value it had before.
                if (gradient != null)
                {
                    var workbook = new Workbook();
                    FillPattern = FillPatternStyle.Solid;
                    // Only the first stop's color is used, resolved against a new Workbook. For
                    // example, after this assignment the getter sees Solid with foreground C. It
                    // swaps the colors and produces a pattern fill whose background is C, and
                    // whose pattern color is the previous background color, or null if that was
                    // empty.
                    FillPatternForegroundColor = gradient.Stops[0].ColorInfo.GetResolvedColor(workbook);
                    return;
                }

                // A null value, or any fill that is neither a pattern nor a gradient, clears the
                // fill. The getter then reports this as None with both colors null.
                FillPattern = FillPatternStyle.Default;
                FillPatternBackgroundColor = EmptyColor;
                FillPatternForegroundColor = EmptyColor;
            }
        }
    }
}
