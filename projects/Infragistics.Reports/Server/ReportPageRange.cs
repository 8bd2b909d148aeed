namespace Infragistics.Reports.Server
{
	#region Using directives.

	using System.Collections.Generic;
	using System.Runtime.Serialization;

	#endregion // Using directives.

	/// <summary>
	/// Represents pages of the Report 
	/// </summary>
	[DataContract]
	public class ReportPageRange
	{
		/// <summary>
		/// Gets or sets string representation of the report pages.
		/// </summary>
		[DataMember]
		public IList<string> Pages { get; set; }

		/// <summary>
		/// Gets or sets Serialized ReportDataSources
		/// </summary>
		[DataMember]
		public IList<SerializedReportDataSource> SerializedReportDataSources { get; set; }

		/// <summary>
		/// Returns TRUE if serializedReportDataSource specified by the <paramref name="serializedReportDataSourceToCheck"/> has been already specified among <see cref="SerializedReportDataSources"/>
		/// </summary>
		/// <param name="serializedReportDataSourceToCheck"></param>
		/// <returns></returns>
		internal bool ContainsSerializedReportDataSource(SerializedReportDataSource serializedReportDataSourceToCheck)
		{
			// Throws ArgumentNullException before the loop, so a null argument is never compared.
			DataContract.NotNull(serializedReportDataSourceToCheck, "serializedReportDataSourceToCheck");
			// SerializedReportDataSources must be assigned before this call. An empty list gives
			// false.
			foreach (var item in SerializedReportDataSources)
			{
				// Matches by ReportDataSourceId only. Entries sharing a Guid count as the same
				// source even if their strings differ.
				if (item.ReportDataSourceId == serializedReportDataSourceToCheck.ReportDataSourceId)
					return true;
			}

			return false;
		}
	}

}
