namespace Infragistics.Reports.Server
{
	#region Using directives.

	using System.Collections.Generic;
	using System.Runtime.Serialization;

	#endregion // Using directives.

	/// <summary>
	/// Represents the report stream as a list of text strings
	/// </summary>
	[DataContract]
	public class ReportFragments
	{
		/// <summary>
		/// Gets or sets the report strings
		/// </summary>
		[DataMember]
		public IList<byte[]> Fragments { get; set; }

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
