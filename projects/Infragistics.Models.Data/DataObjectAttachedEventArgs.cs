using System;

namespace Infragistics.Models.Data {
	/// <summary>
	/// Carries the object attached to a <see cref="DataDocument"/> together with its new parent.
	/// </summary>
	public class DataObjectAttachedEventArgs : EventArgs {
		public DataObjectAttachedEventArgs( DataObject parent, DataObject obj ) {
			this.Parent = parent;
			this.Object = obj;
		}

		public DataObject Parent { get; private set; }
		public DataObject Object { get; private set; }
	}
}
