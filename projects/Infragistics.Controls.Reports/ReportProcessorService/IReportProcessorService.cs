namespace Infragistics.Controls.Reports.ReportProcessorService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ReportProcessorService.IReportProcessorService")]
    public interface IReportProcessorService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/GetParametersValues", ReplyAction="http://tempuri.org/IReportProcessorService/GetParametersValuesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/GetParametersValuesReportProcessorServiceErr" +
            "orDataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginGetParametersValues(Infragistics.Reports.Client.ReportSource reportSource, System.Collections.Generic.Dictionary<string, string> selectedParametersValues, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<Infragistics.Reports.Engine.Parameter> EndGetParametersValues(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/CreateSessionForReport", ReplyAction="http://tempuri.org/IReportProcessorService/CreateSessionForReportResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/CreateSessionForReportReportProcessorSer" +
            "viceErrorDataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginCreateSessionForReport(Infragistics.Reports.Client.ReportSource reportSource, System.Collections.Generic.Dictionary<string, string> settings, System.AsyncCallback callback, object asyncState);
        
        Infragistics.Reports.Server.ReportData EndCreateSessionForReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/ProcessReport", ReplyAction="http://tempuri.org/IReportProcessorService/ProcessReportResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/ProcessReportReportProcessorServiceErrorDa" +
            "taFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginProcessReport(string token, System.Collections.Generic.Dictionary<string, string> selectedParameterValues, Infragistics.Reports.Client.PageSettingsData pageSettingsData, System.AsyncCallback callback, object asyncState);
        
        int EndProcessReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/PageCount", ReplyAction="http://tempuri.org/IReportProcessorService/PageCountResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/PageCountReportProcessorServiceErrorD" +
            "ataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginPageCount(string token, System.AsyncCallback callback, object asyncState);
        
        int EndPageCount(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/GetPageRange", ReplyAction="http://tempuri.org/IReportProcessorService/GetPageRangeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/GetPageRangeReportProcessorServiceErrorD" +
            "ataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginGetPageRange(string token, string range, System.AsyncCallback callback, object asyncState);
        
        Infragistics.Reports.Server.ReportPageRange EndGetPageRange(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/HasEndedProcessing", ReplyAction="http://tempuri.org/IReportProcessorService/HasEndedProcessingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/HasEndedProcessingReportProcessorS" +
            "erviceErrorDataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginHasEndedProcessing(string token, System.AsyncCallback callback, object asyncState);
        
        bool EndHasEndedProcessing(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/Cancel", ReplyAction="http://tempuri.org/IReportProcessorService/CancelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/CancelReportProcessorServiceError" +
            "DataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginCancel(string token, bool cleanReportResources, System.AsyncCallback callback, object asyncState);
        
        void EndCancel(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/Repaginate", ReplyAction="http://tempuri.org/IReportProcessorService/RepaginateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/RepaginateReportProcessorServiceErro" +
            "rDataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginRepaginate(string token, Infragistics.Reports.Client.PageSettingsData pageSettingsData, System.AsyncCallback callback, object asyncState);
        
        int EndRepaginate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportProcessorService/GetFragments", ReplyAction="http://tempuri.org/IReportProcessorService/GetFragmentsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Infragistics.Reports.Server.ReportProcessorServiceErrorData), Action="http://tempuri.org/IReportProcessorService/GetFragmentsReportProcessorService" +
            "ErrorDataFault", Name="ReportProcessorServiceErrorData", Namespace="http://schemas.datacontract.org/2004/07/Infragistics.Reports.Server")]
        System.IAsyncResult BeginGetFragments(string token, System.AsyncCallback callback, object asyncState);
        
        Infragistics.Reports.Server.ReportFragments EndGetFragments(System.IAsyncResult result);
    }
}
