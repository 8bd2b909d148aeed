/*
 * Holds one line of text units together with an indent, an active width, an active count and a
 * wrapped flag; all of these are plain settable values with no logic of their own.
 */
namespace Infragistics.Documents.Reports.Report.QuickText
{
    internal class Line
    {
        private UnitCollection _units;
        private float _indent;
        private float _activeWidth;
        private int _activeCount;
        private bool _wrapped;

        public Line()
        {
            // The unit list is created here and has no setter, so Units is never null and callers
            // add to the same list in place.
            _units = new UnitCollection();
        }

        public int ActiveCount
        {
            get
            {
                return _activeCount;
            }
            set
            {
                _activeCount = value;
            }
        }

        public float ActiveWidth
        {
            get
            {
                return _activeWidth;
            }
            set
            {
                _activeWidth = value;
            }
        }

        public float Indent
        {
            get
            {
                return _indent;
            }
            set
            {
                _indent = value;
            }
        }

        public UnitCollection Units
        {
            get
            {
                return _units;
            }
        }

        public bool Wrapped
        {
            get
            {
                return _wrapped;
            }
            set
            {
                _wrapped = value;
            }
        }
    }
}
