/*
 * Shared holder for the callback the login and activation pages call after a successful sign-in.
 */
using System;

namespace CALTADEX.Registrator
{
	public class RegistratorCache
	{
		public static RegistratorCache Current = new RegistratorCache();

		public Action<string, Guid, Guid> OnEnter;
	}
}
