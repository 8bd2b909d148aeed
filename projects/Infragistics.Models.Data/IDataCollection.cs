/*
 * Core data collection contract: a non-generic list with change notification, plus capacity, the
 * owning object and property, and the item type.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Models.Injection;


namespace Infragistics.Models.Data
{
	public partial interface IDataCollection : INotifyDataCollectionChanged, IList, ICollection, IEnumerable
	{
		int Capacity { get; set; }
		DataObject OwnerObject { get; }
		DataProperty OwnerProperty { get; }
		DataType ItemType { get; }
	}
}
