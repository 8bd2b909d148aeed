/*
 * Wraps a report item processor and, once the wrapped processing completes, records what data the
 * produced instance item needs. A requirements object is created from the instance item through
 * the configured type, and a new key is made for each requirement. When the planner serializes
 * data sources, the referenced source is serialized with only the required fields, stored under
 * that key and removed from the planner. The keys and expressions are then written onto the
 * instance item, together with the loader type name and the deserialization flag. Cancel and the
 * status and definition properties pass straight through to the wrapped processor.
 */
using System;
using System.IO;
using System.Text;
using Infragistics.Reports.Engine.Data;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine
{
    internal class ReportItemProcessorDataStorageProxy : IReportItemProcessor
    {
        private readonly IReportItemProcessor _reportItemProcessor;
        private readonly Type _dataStoreRequirementsType;
        private readonly Type _dataStoreLoaderType;
        private readonly IPlanner _planner;
        private readonly ISerializedDataSourcesManager _serializedDataSourcesManager;
        private IDataStoreRequirements _dataStoreRequirements;
		
		public ReportItemProcessorDataStorageProxy(IReportItemProcessor reportItemProcessor, 
			Type dataStoreRequirementsType, 
			Type dataStoreLoaderType,
            IPlanner planner,
            ISerializedDataSourcesManager serializedDataSourcesManager)
        {
            _reportItemProcessor = reportItemProcessor;
            _dataStoreRequirementsType = dataStoreRequirementsType;
            _dataStoreLoaderType = dataStoreLoaderType;
            _planner = planner;
            _serializedDataSourcesManager = serializedDataSourcesManager;
        }

        public Instance.ReportItem ProcessItem(Rectangle boundaries)
        {
            try
            {
                var returnValue = _reportItemProcessor.ProcessItem(boundaries);

                // Requirements are gathered only when the wrapped processor reports Completed;
                // otherwise the instance item is returned unchanged.
                if (ProcessingStatus == ProcessingStatus.Completed)
                {
                    // The requirements type needs a constructor that takes the instance item. If
                    // the created object is not an IDataStoreRequirements, nothing is recorded.
                    _dataStoreRequirements = Activator.CreateInstance(_dataStoreRequirementsType, returnValue) as IDataStoreRequirements;
                    if (_dataStoreRequirements!=null)
                    {
                        var dataRequirements = _dataStoreRequirements.GetDataRequirements();
                        var storedRequirements = new StringBuilder();
                        foreach(var storageRequirement in dataRequirements)
                        {
                            var storageKey = Guid.NewGuid();
                            // A key is made for every requirement, but data is stored under it
                            // only when serializing and the source id is non-empty.
                            if (_planner.SerializeDataSources && storageRequirement.ReportDataSourceId != Guid.Empty)
                            {

                                var reportDataSource = _planner.GetDataSourceById(storageRequirement.ReportDataSourceId);
                                using (var ms = new MemoryStream())
                                {
                                    DataSourceSerializerHelper.Serialize(ms, reportDataSource, storageRequirement.RequiredFields);

                                    // GetBuffer returns the stream's whole internal buffer, which
                                    // can be longer than what was written, so only Length bytes
                                    // are copied. For example, 300 bytes written into a 512-byte
                                    // buffer give a 300-byte array.
                                    var buffer = ms.GetBuffer();
                                    var data = new byte[ms.Length];
                                    Array.Copy(buffer, data, data.Length);                                    
                                    _serializedDataSourcesManager.AddDataSource(storageKey, data);
                                }
                                _planner.RemoveDataSourceById(storageRequirement.ReportDataSourceId);
                            }
		                    // Each requirement is appended as key;expression#, so two requirements
		                    // give "k1;e1#k2;e2#".
		                    storedRequirements.Append(storageKey);
                            storedRequirements.Append(";");
                            storedRequirements.Append(storageRequirement.Expression);
                            storedRequirements.Append("#");
                        }
                        Instance.ReportItem.SetRequiresDeserialization(returnValue, _planner.SerializeDataSources);
                        Instance.ReportItem.SetDataStoreLoaderTypeString(returnValue, _dataStoreLoaderType.FullName);
                        Instance.ReportItem.SetDataRequirementsProperties(returnValue, storedRequirements.ToString());
                    }
                }

                return returnValue;
            }
            catch (InternalEngineException)
            {
                // Engine exceptions pass through as they are. Any other failure, caught below, is
                // wrapped in InternalProcessorException with a message built from the item
                // definition.
                throw;
            }
            catch (Exception ex)
            {
                var error = new ReportItemProcessorEngineError(_reportItemProcessor.ReportItemDefinition);
                throw new InternalProcessorException(error.Message, ex);
            }
        }

        public void Cancel()
        {
            _reportItemProcessor.Cancel();
        }

        public Infragistics.Reports.ReportItem ReportItemDefinition
        {
            get { return _reportItemProcessor.ReportItemDefinition; }
        }

        public ProcessingStatus ProcessingStatus
        {
            get { return _reportItemProcessor.ProcessingStatus; }
        }
    }
}
