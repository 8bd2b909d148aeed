using System;

namespace Infragistics.Models.Data {
	/// <summary>
	/// Carries the object detached from a <see cref="DataDocument"/>.
	/// </summary>
	public class DataObjectDetachedEventArgs : EventArgs {
		public DataObjectDetachedEventArgs( DataObject obj ) {
			this.Object = obj;
		}

		public DataObject Object { get; private set; }
	}
}
