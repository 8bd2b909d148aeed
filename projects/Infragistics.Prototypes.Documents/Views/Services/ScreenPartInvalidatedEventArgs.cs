/*
 * Event data that copies a sequence of screen part references into a list when it is built, so
 * later changes to the source sequence are not seen by handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Carries the screen parts that have been invalidated.
	/// </summary>
	public class ScreenPartInvalidatedEventArgs : EventArgs
	{
		private readonly IList<DocRef> _screenParts;

		public ScreenPartInvalidatedEventArgs(IEnumerable<DocRef> screenParts)
		{
			_screenParts = screenParts.ToList();
		}

		public IEnumerable<DocRef> ScreeenParts
		{
			get { return _screenParts; }
		}
	}
}
