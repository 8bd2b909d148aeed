namespace System.Security.Permissions
{
	/// <summary>
	/// Does nothing in Silverlight.
	///</summary>
	internal class ReflectionPermission
	{
		/// <summary>
		/// .ctor. Does nothing in Silverlight.
		///</summary>
		/// <param name="flag"></param>
		public ReflectionPermission(ReflectionPermissionFlag flag)
		{
		}

		/// <summary>
		/// Does nothing in Silverlight.
		///</summary>
		internal void Assert()
		{
		}
	}
}
