/*
 * Contract for sources that raise CollectionChanged with data collection change arguments.
 */
using System;


namespace Infragistics.Models.Data
{
	public interface INotifyDataCollectionChanged
	{
		event EventHandler<DataCollectionChangedEventArgs> CollectionChanged;
	}
}
