/*
 * Builds a storage request that carries a list of column importers. Send asks the inherited
 * SendRequest for an ImportDataResponse and casts the untyped reply back before handing it, with
 * any exception, to the callback.
 */
using System;
using System.Collections.Generic;
using CALTADEX.Communication;
using System.Windows;

namespace CALTADEX.Storage
{	//	SL
	using Data;
	using System.ServiceModel; using System.Runtime.Serialization;

	[ DataContract] public class ImportDataRequest : StorageRequest
	{	public void Send(Action<ImportDataResponse, Exception> OnComplete)
		{	base.SendRequest(typeof(ImportDataResponse), (r, e) => OnComplete(r as ImportDataResponse, e)); }

		[ SerializeTypeInfo, DataMember] public List<ColumnImporter> Data = new List<ColumnImporter>();
	}
}
