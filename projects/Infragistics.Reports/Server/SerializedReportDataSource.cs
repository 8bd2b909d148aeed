namespace Infragistics.Reports.Server
{
	#region Using directives.

	using System;
	using System.Runtime.Serialization;

	#endregion // Using directives.
	
	/// <summary>
	/// Surrogate of the <see cref="ReportDataSourceDefinitionSet"/> class and contains information about the IReportDataSource implementation type and serialized runtime ReportDataSource object
	/// </summary>
	[DataContract]
	public class SerializedReportDataSource
	{
		/// <summary>
		/// The ID of the TypedReportDataSource associated with this serialized ReportDataSource.
		/// </summary>
		[DataMember]
		public Guid ReportDataSourceId { get; set; }

		/// <summary>
		/// String representation of the ReportDataSource
		/// </summary>
		[DataMember]
		public string ReportDataSource { get; set; }
	}
}
