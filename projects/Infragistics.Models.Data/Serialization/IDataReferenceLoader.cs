/*
 * Synchronous loader contract that returns a data object by id, given the reference collector.
 */
using System;


namespace Infragistics.Models.Data.Serialization
{
	public interface IDataReferenceLoader
	{
		DataObject GetById(Guid id, IDataReferenceCollector collector);
	}
}
