using System.IO;

namespace System.Security.Cryptography
{
	/// <summary>
	/// Provides access to an MD5CryptoServiceProvider.
	///</summary>
	internal class MD5CryptoServiceProvider
	{
		/// <summary>
		/// Returns a byte[] hash of the given stream.
		///</summary>
		/// <param name="ms"></param>
		/// <returns></returns>
		internal byte[] ComputeHash(MemoryStream ms)
		{
			// Rewinds first so the whole stream is read no matter where the caller left the
			// position.
			ms.Position = 0;
			byte[] buffer = new byte[ms.Length];
			// Casting Length to int limits this to streams under 2 GB; the stream is closed
			// afterwards, so callers cannot reuse it.
			ms.Read(buffer, 0, (int)ms.Length);
			ms.Close();
			return ComputeHash(buffer);
		}

		/// <summary>
		/// Returns a fake byte[] hash of the given buffer. (This method does nothing.)
		///</summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		public byte[] ComputeHash(byte[] buffer)
		{
			// Always an empty array, so any comparison of two hashes from here will find them
			// equal.
			return new byte[0];
		}
	}
}
