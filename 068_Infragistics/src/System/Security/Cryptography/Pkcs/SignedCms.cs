namespace System.Security.Cryptography.Pkcs
{
	/// <summary>
	/// Debugging. Dummy interface.
	///</summary>
	internal sealed class SignedCms
	{
		/// <summary>
		/// .ctor.
		///</summary>
		/// <param name="contentInfo"></param>
		/// <param name="detached"></param>
		public SignedCms(ContentInfo contentInfo, bool detached)
		{
		}
	}
}
