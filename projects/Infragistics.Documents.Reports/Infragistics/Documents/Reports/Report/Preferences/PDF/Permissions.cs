/*
 * Keeps four on/off permission flags for PDF output, all allowed by default, and reports through
 * Restricted whether any of them has been turned off.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
    internal class Permissions : IPermissions
    {
        private bool _add;
        private bool _copy;
        private bool _modify;
        private bool _print;

        #region Permissions()

        /// <summary>
        /// Every flag starts true, so a new instance is unrestricted until a caller clears one.
        /// </summary>
        public Permissions()
        {
            _add = true;
            _copy = true;
            _modify = true;
            _print = true;
        }

        #endregion //Permissions

        #region IPermissions Members

        public bool Add
        {
            get
            {
                return _add;
            }
            set
            {
                _add = value;
            }
        }

        public bool Copy
        {
            get
            {
                return _copy;
            }
            set
            {
                _copy = value;
            }
        }

        public bool Modify
        {
            get { return _modify; }
            set
            {
                _modify = value;
            }
        }

        public bool Print
        {
            get
            {
                return _print;
            }
            set
            {
                _print = value;
            }
        }

        /// <summary>
        /// True as soon as one flag is false. For example, clearing only Print makes this return
        /// true, while all four left true returns false.
        /// </summary>
        public bool Restricted()
        {
            if (!_add || !_copy || !_modify || !_print)
                return true;
            return false;
        }

        #endregion
    }
}
