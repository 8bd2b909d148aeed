/*
 * Holds the owner and user password strings behind the IPassword interface. Both start as null,
 * and the setters store any value unchanged, including null or empty.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
    internal class Password : IPassword
    {
        private string _owner;
        private string _user;

        #region IPassword Members

        public string Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        #endregion
    }
}
