using System.Security.Permissions;

namespace System.Security.Permissions
{
	/// <summary>
	/// Does nothing in Silverlight.
	///</summary>
	internal class FileIOPermission
	{
		/// <summary>
		/// .ctor. Does nothing in Silverlight.
		///</summary>
		/// <param name="fp"></param>
		public FileIOPermission(PermissionState fp)
		{
		}

		/// <summary>
		/// Does nothing in Silverlight.
		///</summary>
		internal void Assert()
		{
		}

		/// <summary>
		/// Does nothing in Silverlight.
		///</summary>
		internal static void RevertAssert()
		{
		}
	}
}
