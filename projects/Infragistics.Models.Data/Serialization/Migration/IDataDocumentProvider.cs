/*
 * Provider contract that returns a document stream for a given id and version.
 */
using System;
using System.IO;


namespace Infragistics.Models.Data.Serialization.Migration
{
	public interface IDataDocumentProvider
	{
		Stream GetDocument(Guid id, string version);
	}
}
