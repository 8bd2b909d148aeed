namespace System.Security.Cryptography.X509Certificates
{
	/// <summary>
	/// Debugging. Dummy interface.
	///</summary>
	public class X509Certificate2 : X509Certificate
	{
		/// <summary>
		/// .ctor. Doesn't do anything.
		///</summary>
		/// <param name="rawData"></param>
		/// <param name="password"></param>
		/// <param name="keyStorageFlags"></param>
        internal X509Certificate2(byte[] rawData, string password, X509KeyStorageFlags keyStorageFlags) : base(rawData, password, keyStorageFlags)
		{
		}

		/// <summary>
		/// .ctor. Doesn't do anything.
		///</summary>
		/// <param name="rawData"></param>
		/// <param name="password"></param>
        internal X509Certificate2(byte[] rawData, string password) : base(rawData, password)
		{
		}

        /// <summary>
        /// .ctor
        ///</summary>
        internal X509Certificate2()
		{
		}    
	}
}
