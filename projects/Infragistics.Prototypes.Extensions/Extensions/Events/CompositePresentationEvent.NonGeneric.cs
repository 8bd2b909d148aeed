using System;

namespace Infragistics.Prototypes.Extensions.Events
{
	/// <summary>
	/// A composite event that carries no payload: subscribers receive <see cref="EventArgs.Empty"/>.
	/// </summary>
	public class CompositePresentationEvent : CompositePresentationEvent<EventArgs>
	{
		/// <summary>
		/// Notifies all subscribers with <see cref="EventArgs.Empty"/>.
		/// </summary>
		public void Publish()
		{
			Publish( EventArgs.Empty );
		}
	}
}
