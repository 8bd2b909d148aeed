using System;

namespace System.Security
{
	/// <summary>
	/// Marks an assembly as callable by partially trusted code. (Does nothing in Silverlight.)
	///</summary>
	internal class AllowPartiallyTrustedCallers : Attribute
	{
		/// <summary>
		/// .ctor. Does nothing in Silverlight.
		///</summary>
		public AllowPartiallyTrustedCallers()
		{
		}
	}
}
