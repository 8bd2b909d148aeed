namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Cipher choice for output: Default or AES.
	/// </summary>
	public enum CipherType
	{
		Default,
		AES,
	}
}
