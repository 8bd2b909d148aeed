namespace Infragistics.Reports.Engine
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Measures texts with average font metrics: a character is about half the font size wide (a little more in bold),
    /// a line 1.2 times the font size high; lines wrap at spaces, and a word longer than a line is cut.
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(ITextMeasurer))]
    internal class TextMeasurer : ITextMeasurer
    {
        private const double PixelsPerPoint = 96.0 / 72.0;

        public double GetHeight(string text, string fontFamily, double fontSizeInPoints, bool bold, bool italic, double availableWidthInPixels, bool wrap)
        {
            var fontSize = fontSizeInPoints * PixelsPerPoint;
            var charWidth = fontSize * (bold ? 0.58 : 0.52);
            var charsPerLine = Math.Max(1, (int)(availableWidthInPixels / charWidth));
            var lines = 0;
            foreach (var paragraph in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                lines += wrap ? CountLines(paragraph, charsPerLine) : 1;
            }

            return lines * fontSize * 1.2;
        }

        private static int CountLines(string paragraph, int charsPerLine)
        {
            var lines = 1;
            var column = 0;
            foreach (var word in paragraph.Split(' '))
            {
                var length = word.Length;
                if (column > 0 && column + 1 + length > charsPerLine)
                {
                    lines++;
                    column = 0;
                }

                column += (column > 0 ? 1 : 0) + length;
                while (column > charsPerLine)
                {
                    lines++;
                    column -= charsPerLine;
                }
            }

            return lines;
        }
    }
}
