
/*
 * Declares PDF signature settings: an X509Certificate2 certificate together with contact
 * information, location and reason strings.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
	public interface ISignature
	{
		System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; set; }
		string ContactInfo { get; set; }
		string Location { get; set; }
		string Reason { get; set; }
	}
}
