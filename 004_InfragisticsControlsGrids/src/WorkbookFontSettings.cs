using System;
using Infragistics.Documents.Excel;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents a set of font settings.
    /// </summary>
    public class WorkbookFontSettings : DependencyObject, IWorkbookFont
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkbookFontSettings"/> class.
        /// </summary>
        public WorkbookFontSettings()
        {
        }
        #endregion

        #region DependencyProperty

        #region Bold
        /// <summary>
        /// A dependency property that defines the bold settings of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty BoldProperty = DependencyProperty.Register("Bold", typeof(ExcelDefaultableBoolean), typeof(WorkbookFontSettings), new PropertyMetadata(ExcelDefaultableBoolean.Default));

        /// <summary>
        /// Gets or sets if the font is bold or not.
        /// </summary>
        /// <remarks>
        /// <p class="note">
        /// <b>Note:</b> A value of false forces the text to not be bold.</p>
        /// </remarks>
        public ExcelDefaultableBoolean Bold
        {
            // Default leaves the choice to the workbook, while True and False force the style on
            // or off for the exported cells.
            get { return (ExcelDefaultableBoolean)GetValue(BoldProperty); }
            set { SetValue(BoldProperty, value); }
        }
        #endregion // Bold

        #region Color
        /// <summary>
        /// A dependency property that defines the text color of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(WorkbookFontSettings), null);

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        public Color Color
        {
            // ColorProperty is registered without metadata, so an unset colour reads back as the
            // default Color value rather than a special marker.
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        #endregion // Color

        #region Height
        /// <summary>
        /// A dependency property that defines the font height of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(int), typeof(WorkbookFontSettings), new PropertyMetadata(-1));

        /// <summary>
        /// Gets or sets the font height in 1/20th of a point size.
        /// </summary>
        public int Height
        {
            // The default of -1 sits outside the range of real heights and marks the height as
            // unset; a set value is in twentieths of a point, so 240 means 12 points.
            get { return (int)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }
        #endregion // Height

        #region Italic
        /// <summary>
        /// A dependency property that defines the italic settings of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty ItalicProperty = DependencyProperty.Register("Italic", typeof(ExcelDefaultableBoolean), typeof(WorkbookFontSettings), new PropertyMetadata(ExcelDefaultableBoolean.Default));

        /// <summary>
        /// Gets or sets if the font is italic or not.
        /// </summary>
        /// <remarks>
        /// <p class="note">
        /// <b>Note:</b> A value of false forces the text to not be italic.</p>
        /// </remarks>
        public ExcelDefaultableBoolean Italic
        {
            get { return (ExcelDefaultableBoolean)GetValue(ItalicProperty); }
            set { SetValue(ItalicProperty, value); }
        }
        #endregion // Italic
        #region Name
        /// <summary>
        /// A dependency property that defines the font name of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(WorkbookFontSettings), null);

        /// <summary>
        /// Gets or sets the font name.
        /// </summary>
        public string Name
        {
            // NameProperty is registered without metadata, so an unset font name reads back as
            // null.
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        #endregion // Name

        #region Strikeout
        /// <summary>
        /// A dependency property that defines the strikeout settings of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty StrikeoutProperty = DependencyProperty.Register("Strikeout", typeof(ExcelDefaultableBoolean), typeof(WorkbookFontSettings), new PropertyMetadata(ExcelDefaultableBoolean.Default));

        /// <summary>
        /// Gets or sets if the font is striked or not.
        /// </summary>
        /// <remarks>
        /// <p class="note">
        /// <b>Note:</b> A value of false forces the text to not be striked.</p>
        /// </remarks>
        public ExcelDefaultableBoolean Strikeout
        {
            get { return (ExcelDefaultableBoolean)GetValue(StrikeoutProperty); }
            set { SetValue(StrikeoutProperty, value); }
        }
        #endregion // Strikeout

        #region SuperscriptSubscriptStyle
        /// <summary>
        /// A dependency property that defines the superscript/subscript settings of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty SuperscriptSubscriptStyleProperty = DependencyProperty.Register("SuperscriptSubscriptStyle", typeof(FontSuperscriptSubscriptStyle), typeof(WorkbookFontSettings), new PropertyMetadata(FontSuperscriptSubscriptStyle.Default));

        /// <summary>
        /// Gets or sets the superscript/subscript type.
        /// </summary>
        public FontSuperscriptSubscriptStyle SuperscriptSubscriptStyle
        {
            // FontSuperscriptSubscriptStyle.Default is the initial value, so no superscript or
            // subscript is forced until it is set.
            get { return (FontSuperscriptSubscriptStyle)GetValue(SuperscriptSubscriptStyleProperty); }
            set { SetValue(SuperscriptSubscriptStyleProperty, value); }
        }
        #endregion // SuperscriptSubscriptStyle

        #region UnderlineStyle
        /// <summary>
        /// A dependency property that defines the underline style of the <see cref="WorkbookFontSettings"/>.
        /// </summary>
        public static readonly DependencyProperty UnderlineStyleProperty = DependencyProperty.Register("UnderlineStyle", typeof(FontUnderlineStyle), typeof(WorkbookFontSettings), new PropertyMetadata(FontUnderlineStyle.Default));

        /// <summary>
        /// Gets or sets the underline type.
        /// </summary>
        public FontUnderlineStyle UnderlineStyle
        {
            // FontUnderlineStyle.Default is the initial value, so underlining stays up to the
            // workbook until it is set.
            get { return (FontUnderlineStyle)GetValue(UnderlineStyleProperty); }
            set { SetValue(UnderlineStyleProperty, value); }
        }

        #endregion // UnderlineStyle


        #endregion // DependencyProperty

        /// <summary>
        /// Copying formatting from another font is not supported; any call throws
        /// NotSupportedException instead of copying anything.
        /// </summary>
        void IWorkbookFont.SetFontFormatting(IWorkbookFont source)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The IWorkbookFont members are implemented explicitly and only forward to the dependency
        /// properties, so values set through the interface still go through SetValue and stay
        /// bindable.
        /// </summary>
        ExcelDefaultableBoolean IWorkbookFont.Bold { get { return Bold; } set { Bold = value; } }

        Color IWorkbookFont.Color { get { return Color; } set { Color = value; } }

        int IWorkbookFont.Height { get { return Height; } set { Height = value; } }

        ExcelDefaultableBoolean IWorkbookFont.Italic { get { return Italic; } set { Italic = value; } }

        string IWorkbookFont.Name { get { return Name; } set { Name = value; } }

        ExcelDefaultableBoolean IWorkbookFont.Strikeout { get { return Strikeout; } set { Strikeout = value; } }

        FontSuperscriptSubscriptStyle IWorkbookFont.SuperscriptSubscriptStyle { get { return SuperscriptSubscriptStyle; } set { SuperscriptSubscriptStyle = value; } }

        FontUnderlineStyle IWorkbookFont.UnderlineStyle { get { return UnderlineStyle; } set { UnderlineStyle = value; } }


        /// <summary>
        /// ColorInfo has no storage of its own; it is converted to and from the Color property on
        /// every get and set, so both views always reflect the same value.
        /// </summary>
        WorkbookColorInfo IWorkbookFont.ColorInfo { get { return WorksheetCellFormatSettings.ToColorInfo(this.Color); } set { this.Color = WorksheetCellFormatSettings.ToColor(value); } }
    }
}
