/*
 * Implements ISignature by storing a certificate and three pieces of text: the reason, the
 * location and the contact details. Each property reads and writes its own field with no checks
 * and no defaults, so every value stays null until it is set. Nothing here uses the values;
 * whatever reads this object gets back exactly what was assigned.
 */
using System.Security.Cryptography.X509Certificates;

namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
    internal class Signature : ISignature
    {
        #region Fields
        X509Certificate2 _certificate;
        string _reason;
        string _location;
        string _contactInfo; 
        #endregion

        #region ISignature Members

        public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
        {
            get
            {
                return _certificate;
            }
            set
            {
                _certificate = value;
            }
        }

        public string ContactInfo
        {
            get
            {
                return _contactInfo;
            }
            set
            {
                _contactInfo = value;
            }
        }

        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        public string Reason
        {
            get
            {
                return _reason;
            }
            set
            {
                _reason = value;
            }
        } 
        #endregion
    }
}
