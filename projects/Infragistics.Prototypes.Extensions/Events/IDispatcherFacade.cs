/*
 * Declares a contract to begin invoking a delegate with one argument.
 */
using System;

namespace Infragistics.Prototypes.Extensions.Events
{
	public interface IDispatcherFacade
	{
		void BeginInvoke(Delegate method, object arg);
	}
}
