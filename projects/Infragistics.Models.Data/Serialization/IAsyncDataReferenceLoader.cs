/*
 * Asynchronous loader contract that fetches an object by id and reports through result or error
 * callbacks.
 */
using System;


namespace Infragistics.Models.Data.Serialization
{
	public interface IAsyncDataReferenceLoader
	{
		void GetById(Guid id, IDataReferenceCollector collector, ResultCallback<DataObject> callback, Errback errback);
	}
}
