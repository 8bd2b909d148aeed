/*
 * Describes one data request: the data source id, a key identifying the consumer, and the fields
 * it needs.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Reports.Engine
{
	internal class DataStoreRequirement
	{
		public Guid ReportDataSourceId { get; set; }

		public string Expression { get; set; }

		public ICollection<string> RequiredFields { get; set; }
	}
}
