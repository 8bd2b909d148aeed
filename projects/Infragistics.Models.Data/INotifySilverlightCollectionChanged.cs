/*
 * Internal contract adding, to standard collection change notification, a method that takes data
 * collection change arguments.
 */
using System.Collections.Specialized;


namespace Infragistics.Models.Data
{
	internal interface INotifySilverlightCollectionChanged : INotifyCollectionChanged
	{
		void NotifyCollectionChanged(DataCollectionChangedEventArgs args);
	}
}
