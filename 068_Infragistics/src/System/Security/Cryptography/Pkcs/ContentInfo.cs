namespace System.Security.Cryptography.Pkcs
{
	/// <summary>
	/// Debugging. Dummy interface.
	///</summary>
	internal class ContentInfo
	{
		/// <summary>
		/// .ctor. Debugging. Does nothing.
		///</summary>
		/// <param name="content"></param>
		public ContentInfo(byte[] content)
		{
		}
	}
}
