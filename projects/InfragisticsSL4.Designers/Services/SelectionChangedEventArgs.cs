using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// Event data for a change of the selected items.
	/// </summary>
	public class SelectionChangedEventArgs : System.EventArgs
	{
		#region Properties

		/// <summary>
		/// Gets the collection of items which were added to the SelectedItems collection.
		/// </summary>
		public IList<DataObject> AddedItems { get; private set; }

		/// <summary>
		/// Gets the collection of items which were removed from the SelectedItems collection.
		/// </summary>
		public IList<DataObject> RemovedItems { get; private set; }
		#endregion //Properties

		#region Constructor
		/// <summary>
		/// Instantiates the new <see cref="SelectionChangedEventArgs"/>
		/// </summary>
		/// <param name="removedItems">The collection of items which were removed from the SelectedItems collection.</param>
		/// <param name="addedItems">The collection of items which were added to the SelectedItems collection.</param>
		public SelectionChangedEventArgs( IList<DataObject> removedItems, IList<DataObject> addedItems )
		{
			// Both lists are stored as given, with no copy and no null check, so handlers see the
			// caller's collections and must allow for null.
			this.RemovedItems = removedItems;
			this.AddedItems = addedItems;
		}
		#endregion //Constructor
	}
}
