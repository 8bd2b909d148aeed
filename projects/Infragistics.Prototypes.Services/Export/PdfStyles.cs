/*
 * Builds the fixed set of text styles for the PDF export, all from one font family chosen at
 * construction. Passing true selects the non-Latin font for every style; passing false selects the
 * Latin one. The styles differ only in size, weight and brush. Their setters are private, so
 * nothing outside the class can reassign them after construction.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Prototypes.Services.Export
{
    public class PdfStyles
    {
        private const string LatinFont = "Verdana";
        private const string NonLatinFont = "Meiryo";
        private const int StandardFontSizeForStateInTOC = 10;

        public PdfStyles(bool supportUnicodeNonLatinCharacters)
        {
            // Both font fields always receive the same name, so title, TOC and page styles share
            // one family.
            if (supportUnicodeNonLatinCharacters)
            {
                this._titleFontName = NonLatinFont;
                this._tocFontName = NonLatinFont;
            }
            else
            {
                this._titleFontName = LatinFont;
                this._tocFontName = LatinFont;
            }
            this.TocTitleStyle = new Style(this.GetFont(this._tocFontName, 15), Brushes.Black);
            this.TitleStyle = new Style(this.GetFont(this._titleFontName, 15), Brushes.Black);
            // Regular and root-state TOC entries share the 10-point size and differ only in
            // weight.
            this.TocEntryStyle = new Style(this.GetFont(this._titleFontName, StandardFontSizeForStateInTOC), Brushes.Black);
            this.TocEntryRootStateNameStyle = new Style(this.GetBoldFont(this._titleFontName, StandardFontSizeForStateInTOC), Brushes.Black);
            this.TocEntryStyleDataEvent = new Style(this.GetFont(this._titleFontName, 10), Brushes.LightGray);
            // Page numbers, headers, the viewing style and the asterisk all use 9 points. Gray
            // separates PageNumberStyle and PageHeaderViewingStyle from the black header text.
            this.PageNumberStyle = new Style(this.GetFont(this._titleFontName, 9), Brushes.Gray);
            this.PageHeaderStyle = new Style(this.GetFont(this._titleFontName, 9), Brushes.Black);
            this.PageHeaderViewingStyle = new Style(this.GetFont(this._titleFontName, 9), Brushes.Gray);
            this.StyleAsterisk = new Style(this.GetFont(this._titleFontName, 9), Brushes.Black);
        }

        //If names contains non latin letters we will use the Meiryo font.
        private readonly string _titleFontName;
        private readonly string _tocFontName;

        public Style TocEntryRootStateNameStyle { get; private set; }

        public Style TocEntryStyleDataEvent { get; private set; }

        public Style TitleStyle { get; private set; }
        public Style TocTitleStyle { get; private set; }

        public Style PageNumberStyle { get; private set; }

        public Style PageHeaderStyle { get; private set; }

        public Style PageHeaderViewingStyle { get; private set; }

        public Style TocEntryStyle { get; private set; }

        public Style StyleAsterisk { get; private set; }

        private Font GetFont(string name, int size)
        {
            // Every font is created with CID font rendering turned off in its preferences, bold or
            // not.
            return new Font(name, size)
            {
                Preferences = { EnableCIDFontRendering = false }
            };
        }

        private Font GetBoldFont(string name, int size)
        {
            return new Font(name, size)
            {
                Bold = true,
                Preferences = { EnableCIDFontRendering = false }
            };
        }
    }
}
