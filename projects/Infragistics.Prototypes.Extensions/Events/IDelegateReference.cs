/*
 * Declares a contract that exposes a delegate through its Target property.
 */
using System;

namespace Infragistics.Prototypes.Extensions.Events
{
	public interface IDelegateReference
	{
		Delegate Target { get; }
	}
}
