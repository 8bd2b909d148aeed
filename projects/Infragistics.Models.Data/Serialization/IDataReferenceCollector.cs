/*
 * Collects references by id while reading, for collection items and property values, and records
 * resolved objects. Pending references are resolved directly, through a synchronous loader, or
 * through an asynchronous loader with success and error callbacks. TryGetReference looks up an
 * object by id.
 */
using System;


namespace Infragistics.Models.Data.Serialization
{
	public interface IDataReferenceCollector
	{
		void AddCollectionReference(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, Guid itemId, IDataCustomReader customReader);
		void AddPropertyReference(DataObject obj, DataProperty dataProperty, Guid valueId, IDataCustomReader customReader);
		void AddResolvedReference(Guid valueId, DataObject obj);
		void ResolveReferences();
		void ResolveReferences(IDataReferenceLoader loader);
		void ResolveReferences(IAsyncDataReferenceLoader loader, SuccessCallback callback, Errback errback);
		bool TryGetReference(Guid valueId, out DataObject obj);
	}
}
