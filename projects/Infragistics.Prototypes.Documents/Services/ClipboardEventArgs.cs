/*
 * Carries the objects a paste inserted and whether they were serialized from the currently edited
 * document; the constructor snapshots the list with ToArray, so later changes to the caller's list
 * don't show here.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
	public class ClipboardEventArgs : EventArgs
	{
		public ClipboardEventArgs(IList<DataObject> pastedObjects, bool comesFromSameDocument)
		{
			this.PastedObjects = pastedObjects.ToArray();
			this.ComesFromSameDocument = comesFromSameDocument;
		}

		public IList<DataObject> PastedObjects { get; private set; }
		public bool ComesFromSameDocument { get; private set; }
	}
}
