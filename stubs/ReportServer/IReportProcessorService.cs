// Stand-in for the report server's side of the IReportProcessorService contract that the viewer's client (042) calls.
namespace ReportServer
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Server;

    /// <summary>
    /// The operations of the viewer's contract, answered at once; the default names and actions are the client's.
    /// </summary>
    [ServiceContract]
    public interface IReportProcessorService
    {
        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        ObservableCollection<Parameter> GetParametersValues(ReportSource reportSource, Dictionary<string, string> selectedParametersValues);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        ReportData CreateSessionForReport(ReportSource reportSource, Dictionary<string, string> settings);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        int ProcessReport(string token, Dictionary<string, string> selectedParameterValues, PageSettingsData pageSettingsData);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        int PageCount(string token);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        ReportPageRange GetPageRange(string token, string range);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        bool HasEndedProcessing(string token);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        void Cancel(string token, bool cleanReportResources);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        int Repaginate(string token, PageSettingsData pageSettingsData);

        [OperationContract, FaultContract(typeof(ReportProcessorServiceErrorData))]
        ReportFragments GetFragments(string token);
    }
}
