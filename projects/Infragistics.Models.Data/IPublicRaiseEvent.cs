/*
 * Contract that lets a data event be raised publicly with typed event arguments.
 */
using System;


namespace Infragistics.Models.Data
{
	public interface IPublicRaiseEvent
	{
		void Raise<TArgs>(DataEvent evnt, TArgs args) where TArgs : EventArgs;
	}
}
