/*
 * Event data pairing a property with a collection; both are fixed at construction, since the
 * setters are private.
 */
using System;

namespace Infragistics.Models.Data {
	public class DataCollectionCreatedEventArgs : EventArgs {
		public DataCollectionCreatedEventArgs( DataProperty property, IDataCollection collection ) {
			this.Property = property;
			this.Collection = collection;
		}

		public IDataCollection Collection { get; private set; }
		public DataProperty Property { get; private set; }
	}
}
