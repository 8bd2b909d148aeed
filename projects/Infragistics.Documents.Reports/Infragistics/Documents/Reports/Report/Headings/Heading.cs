/*
 * An immutable pairing of an outline level with its heading Text, both fixed at construction; the
 * level is stored as given, with no range check.
 */
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Headings
{
    internal class Heading
    {
        private int _level;
        private Infragistics.Documents.Reports.Report.Text.Text _text;

        public Heading(int level, Infragistics.Documents.Reports.Report.Text.Text text)
        {
            _level = level;
            _text = text;
        }

        public int Level
        {
            get { return _level; }
        }

        public Infragistics.Documents.Reports.Report.Text.Text Text
        {
            get { return _text; }
        }
    }
}
