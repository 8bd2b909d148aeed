using System.Security.Cryptography.X509Certificates;

namespace System.Security.Cryptography.Pkcs
{
	/// <summary>
	/// This is a dummy (mock) interface used for debugging flows. It doesn't really do anything.
	///</summary>
	internal sealed class CmsSigner
	{
		/// <summary>
		/// .ctor. Does nothing.
		///</summary>
		/// <param name="certificate"></param>
		public CmsSigner(X509Certificate2 certificate)
		{
		}
	}
}
