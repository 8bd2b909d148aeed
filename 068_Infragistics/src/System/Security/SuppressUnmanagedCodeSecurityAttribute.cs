using System;

namespace System.Security
{
	/// <summary>
	/// Defines an attribute used to suppress code security checks when calling unmanaged code. (Does nothing in Silverlight.)
	///</summary>
	internal sealed class SuppressUnmanagedCodeSecurityAttribute : Attribute
	{
		/// <summary>
		/// .ctor. Does nothing in Silverlight.
		///</summary>
		public SuppressUnmanagedCodeSecurityAttribute()
		{
		}
	}
}
