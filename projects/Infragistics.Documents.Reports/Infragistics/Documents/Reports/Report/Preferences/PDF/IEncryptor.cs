/*
 * Declares PDF encryption settings: a settable cipher, plus password and permission objects that
 * are read-only.
 */
using Infragistics.Documents.Reports.PDF;

namespace Infragistics.Documents.Reports.Report.Preferences.PDF
{
	public interface IEncryptor
	{
		CipherType Cipher { get; set; }
		IPassword Password { get; }
		IPermissions Permissions { get; }
	}
}
