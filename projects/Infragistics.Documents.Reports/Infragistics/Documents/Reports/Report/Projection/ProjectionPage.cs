/*
 * Represents one laid-out output page: it owns the compositions placed on it, draws them in
 * insertion order and then overlays the section's page number. Number formatting reads three
 * values: this page's number, the owning section's last page number and the report's final
 * section's last page number. These are passed as arguments {0}, {1} and {2} to a format template.
 * Section must be set before drawing or formatting, since both read its page numbering settings.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class ProjectionPage : IProjectionPage
    {
        private Section.Section _section;
        private int _absoluteIndex;
        /// <summary>
        /// Zero-based position within the section: DrawPageNumber treats 0 as the section's first
        /// page and odd values as even-numbered pages when flipping.
        /// </summary>
        private int _relativeIndex;
        /// <summary>
        /// Displayed page number, used as argument {0}; it is assigned from outside and is
        /// independent of both indexes.
        /// </summary>
        private int _number;
        private float _width;
        private float _height;
        private CompositionCollection _compositions;

        public ProjectionPage(float width, float height)
        {
            _width = width;
            _height = height;
            _compositions = new CompositionCollection();
        }

        public int AbsoluteIndex
        {
            get { return _absoluteIndex; }
            set { _absoluteIndex = value; }
        }

        public CompositionCollection Compositions
        {
            get { return _compositions; }
        }

        public float Height
        {
            get { return _height; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public int RelativeIndex
        {
            get { return _relativeIndex; }
            set { _relativeIndex = value; }
        }

        public Section.Section Section
        {
            get { return _section; }
            set { _section = value; }
        }

        public float Width
        {
            get { return _width; }
        }

        public Composition AddComposition()
        {
            var composition = new Composition();
            // The composition is linked back to this page before it is stored in the list.
            composition.Page = this;
            _compositions.Add(composition);
            return composition;
        }

        /// <summary>
        /// Compositions are drawn first and the page number last, so the number is painted over any
        /// content at the same spot.
        /// </summary>
        public void Draw(IGraphics graphics)
        {
            // Draws compositions.
            foreach (Composition composition in _compositions)
            {
                composition.Draw(graphics);
            }
            // Draws page number.
            DrawPageNumber(graphics);
        }

        private void DrawPageNumber(IGraphics graphics)
        {
            // Without numbering settings on the section, no number is drawn.
            var p = _section.PageNumbering;
            if (p == null)
                return;
            // SkipFirst hides the number only on the section's first page, relative index 0.
            if (_relativeIndex == 0 && p.SkipFirst)
                return;
            graphics.Font = p.Style.Font;
            graphics.Brush = p.Style.Brush;
            String num = FormattedNumber(true);
            float x = p.OffsetX;
            float y = p.OffsetY;
            // Horizontal alignments other than Left, Center and Right leave x at OffsetX.
            switch (p.Alignment.Horizontal)
            {
                case Alignment.Left:
                    // With Flip on, even pages (relative index 1, 3, ...) mirror left alignment to
                    // the right edge; e.g. width 612, text width 30, OffsetX 10 gives x = 10 + 612
                    // - 20 - 30 - 20 = 552.
                    if (_section.Flip && (_relativeIndex + 1) % 2 == 0)
                        x += _width - 20.0f - graphics.GetStringWidth(num) - p.OffsetX * 2.0f;
                    else
                        x += 20.0f;
                    break;
                case Alignment.Center:
                    // Center ignores the 20.0 inset; e.g. width 612, text width 30, OffsetX 0
                    // gives x = 291.
                    x += (_width - graphics.GetStringWidth(num)) / 2.0f;
                    break;
                case Alignment.Right:
                    // Flipped even pages mirror right alignment to the left inset; subtracting
                    // twice OffsetX makes x = 20 - OffsetX.
                    if (_section.Flip && (_relativeIndex + 1) % 2 == 0)
                        x += 20.0f - p.OffsetX * 2.0f;
                    else
                        x += _width - 20.0f - graphics.GetStringWidth(num);
                    break;
            }
            switch (p.Alignment.Vertical)
            {
                case Alignment.Top:
                    break;
                case Alignment.Bottom:
                    // Bottom adds the page height less the font's ascent plus descent; e.g. height
                    // 792, ascent 9, descent 3, OffsetY 0 gives y = 780, while Top leaves y at
                    // OffsetY.
                    y += _height - (graphics.FontMetrics.Ascent + graphics.FontMetrics.Descent);
                    break;
            }
            graphics.DrawString(x, y, num);
        }

        /// <summary>
        /// Returns just this page's number in the section's format, without the section template.
        /// </summary>
        public string FormattedNumber()
        {
            return FormattedNumber(false);
        }
        
        /// <summary>
        /// When advanced is true, the section's resolved template is used, and it may also
        /// reference {1} and {2}; otherwise only {0} is formatted. Sections without numbering
        /// settings fall back to plain decimal.
        /// </summary>
        public String FormattedNumber(bool advanced)
        {
            var p = _section.PageNumbering;
            if (p != null)
            {
                if(advanced)
                    return FormattedNumber(p.Format, p.TemplateResolved);
                else
                    return FormattedNumber(p.Format, "{0}");
            }
            else
            {
                return FormattedNumber(PageNumberFormat.Decimal, "{0}");
            }
        }

        public String FormattedNumber(PageNumberFormat format, String template)
        {
            // For example, the template "Page {0} of {2}" on page 3, where the final section's
            // last page number is 10, gives "Page 3 of 10".
            int v0 = _number;
            int v1 = _section.LastPageNumber;
            int v2 = _section.Report.Sections[_section.Report.Sections.Count - 1].LastPageNumber;
            return FormattedNumber(format, template, v0, v1, v2);
        }

        private static String FormattedNumber(PageNumberFormat format, String template, int v0, int v1, int v2)
        {
            String s = "";
            // A null template yields an empty string, and a format not matched below also returns
            // the empty initial value.
            if (template == null)
                return String.Empty;
            switch (format)
            {
                case PageNumberFormat.Decimal:
                    s = String.Format(template, v0.ToString(), v1.ToString(), v2.ToString());
                    break;
                case PageNumberFormat.SmallLetters:
                    s = String.Format(template,
                                           Converter.ToLetterNumber(v0),
                                           Converter.ToLetterNumber(v1),
                                           Converter.ToLetterNumber(v2));
                    break;
                case PageNumberFormat.BigLetters:
                    // The letter and Roman forms come from Converter; the Big variants are the
                    // same text upper-cased.
                    s = String.Format(template,
                                           Converter.ToLetterNumber(v0).ToUpper(),
                                           Converter.ToLetterNumber(v1).ToUpper(),
                                           Converter.ToLetterNumber(v2).ToUpper());
                    break;
                case PageNumberFormat.SmallRoman:
                    s = String.Format(template,
                                           Converter.ToRomanNumber(v0),
                                           Converter.ToRomanNumber(v1),
                                           Converter.ToRomanNumber(v2));
                    break;
                case PageNumberFormat.BigRoman:
                    s = String.Format(template,
                                           Converter.ToRomanNumber(v0).ToUpper(),
                                           Converter.ToRomanNumber(v1).ToUpper(),
                                           Converter.ToRomanNumber(v2).ToUpper());
                    break;
            }
            return s;
        }
    }
}
