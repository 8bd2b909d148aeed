/*
 * Event data that carries a user name as a settable string.
 */
using System;
using System.ComponentModel.Composition;


namespace Infragistics.Prototypes.Services.Impl.Authentication
{
	public class AuthenticatedUserEventArgs : EventArgs
	{
		public string UserName { get; set; }
	}
}
