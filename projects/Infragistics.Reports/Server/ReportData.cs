namespace Infragistics.Reports.Server
{
	#region Using directives.

	using System.Runtime.Serialization;

	#endregion // Using directives.

	/// <summary>
	/// Contains static information that can be used to render the report.
	/// </summary>
	[DataContract]
	public class ReportData
	{
		/// <summary>
		/// Gets or sets report session token
		/// </summary>
		[DataMember]
		public string Token { get; set; }

		/// <summary>
		/// Gets or sets report defintion as pure Xml 
		/// </summary>
		[DataMember]
		public string ReportDefinition { get; set; }
	}
}
