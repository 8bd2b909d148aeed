/*
 * Carries a server-side processing failure as a data contract: the exception message, an optional
 * full exception text, and any engine errors the exception holds. EngineErrorsList is declared as
 * the base EngineError array, so each concrete error subclass must be listed as a KnownType for
 * the data contract serializer to write and read it. The constructor fills every member from one
 * exception; after that the members are plain settable properties.
 */
using Infragistics.Reports.Engine;
// ReSharper disable CheckNamespace

namespace Infragistics.Reports.Server
{
	#region Using directives.
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using Engine;
	#endregion // Using directives.
	// ReSharper restore CheckNamespace

	/// <summary>
	/// Uset throws when an exception occurs on the server while processing. Actually report API exceptions are thrown.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ChartInvalidValueMemberPathEngineError))]
    [KnownType(typeof(PlannerEngineError))]
    [KnownType(typeof(ReadPageEngineError))]
    [KnownType(typeof(RepaginateEngineError))]
    [KnownType(typeof(ReportDefinitionEngineError))]
    [KnownType(typeof(ReportStorageEngineError))]
    [KnownType(typeof(RuntimeDataSourceEngineError))]
    [KnownType(typeof(WritePageEngineError))]
	[KnownType(typeof(BindingEngineError))]
    [KnownType(typeof(CannotCreateRecordsEngineError))]
    [KnownType(typeof(CannotReadReportEngineError))]
    [KnownType(typeof(ReportDefinitionDownloadTimeoutEngineError))]
    [KnownType(typeof(ReportDefinitionNotFoundEngineError))]
    [KnownType(typeof(ParameterValueEngineError))]
	[KnownType(typeof(CancelExecutionEngineError))]
    [KnownType(typeof(GeneralValidationEngineError))]
    [KnownType(typeof(InvalidPageRangeEngineError))]
    [KnownType(typeof(RecursiveParameterDefinitionEngineError))]
    [KnownType(typeof(ReportStructureEngineError))]
	[KnownType(typeof(ChartMemberPathEngineError))]
	[KnownType(typeof(DataSourceNotFoundEngineError))]
    [KnownType(typeof(EmptyDataSourceEngineError))]
    [KnownType(typeof(InvalidDataSourceReferenceEngineError))]
    [KnownType(typeof(InvalidFilterEngineError))]
    [KnownType(typeof(InvalidGroupReferenceEngineError))]
    [KnownType(typeof(InvalidGroupWithoutGroupExpressions))]
    [KnownType(typeof(ParseExpressionEngineError))]
    [KnownType(typeof(PostProcessingExpressionLocationEngineError))]
    [KnownType(typeof(ReportItemProcessorEngineError))]
	[KnownType(typeof(ProcessingReportEngineError))]
	[KnownType(typeof(CreateNewSessionEngineError))]
	[KnownType(typeof(InvalidSessionEngineError))]
	[KnownType(typeof(ExporterEngineError))]
	[KnownType(typeof(GetFragmentsEngineError))]
    [KnownType(typeof(GetPageCountEngineError))]
    [KnownType(typeof(GetPageEngineError))]
    [KnownType(typeof(DataEngineError))]
    [KnownType(typeof(GetPageRangeEngineError))]
	[KnownType(typeof(GetParametersEngineError))]
	public class ReportProcessorServiceErrorData
	{
		// includeDetail decides whether the exception's ToString text is sent, which includes the
		// stack trace and inner exceptions; when false, Detail is the empty string rather than
		// null.
		public ReportProcessorServiceErrorData(Exception ex, bool includeDetail)
		{
			// A null exception throws ArgumentNullException before any member is set.
			DataContract.NotNull(ex, "ex");

			// Only an InternalEngineException carries engine errors; any other exception type
			// gives null here and an empty list below.
			var internalException = ex as InternalEngineException;
			this.Message = ex.Message;
			this.Detail = includeDetail ? ex.ToString() : string.Empty;
			// ToArray takes a snapshot of the Errors sequence in a new array, and a null Errors
			// also yields an empty array, so EngineErrorsList is never null after construction.
			this.EngineErrorsList = internalException != null && internalException.Errors != null ? internalException.Errors.ToArray() : new EngineError[0];
		}

		/// <summary>
		/// Gets or sets the error message
		/// </summary>
		[DataMember]
		public string Message { get; set; }

		/// <summary>
		/// Get or sets the exception detailed info
		/// </summary>
		[DataMember]
		public string Detail { get; set; }

		/// <summary>
		/// Gets or sets all the list of the encountered EngineErrors while processing
		/// </summary>
		[DataMember]
		public EngineError[] EngineErrorsList { get; set; }
	}
}
