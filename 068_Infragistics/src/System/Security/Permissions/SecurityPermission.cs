namespace System.Security.Permissions
{
	/// <summary>
	/// Does nothing in Silverlight.
	///</summary>
	internal class SecurityPermission
	{
		/// <summary>
		/// .ctor. Does nothing in Silverlight.
		///</summary>
		/// <param name="spf"></param>
		public SecurityPermission(SecurityPermissionFlag spf)
		{
		}

		/// <summary>
		/// Does nothing in Silverlight.
		///</summary>
		public void Assert()
		{
		}

		/// <summary>
		/// Demand.
		///</summary>
		internal void Demand()
		{
		}
	}
}
