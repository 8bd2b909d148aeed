using System;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// The application's server and page addresses under the name the newer callers use; the work is
	/// <see cref="UriExtensions"/>'s.
	/// </summary>
	public static class SilverlightUriExtensions
	{
		public static Uri ServerRoot
		{
			get { return UriExtensions.ServerRoot; }
		}

		public static Uri SilverlightUrlBase
		{
			get { return UriExtensions.SilverlightUrlBase; }
		}

		public static void ForceServerRoot(Uri uri)
		{
			UriExtensions.ForceServerRoot(uri);
		}
	}
}
