
/*
 * Gathers the PDF preferences: encryption, info, signature and viewer settings, each reached
 * through a read-only property.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
	public interface IPdfPreferences
	{
		IEncryptor Encryptor { get; }
		IPdfInfo Info { get; }
		ISignature Signature { get; }
		IViewer Viewer { get; }
	}
}
