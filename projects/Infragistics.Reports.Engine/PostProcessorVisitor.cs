namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Represents a post processor visitor.
    /// </summary>    
    internal class PostProcessorVisitor : ServiceModelFacade<Infragistics.Reports.Instance.IPostProcessor>, 
        Infragistics.Reports.Instance.IPostProcessor
    {
        /// <summary>
        /// Indicates whether the procesing has been finished.
        /// </summary>
        private readonly bool _processingFinished;

        /// <summary>
        /// Holds all serialized DataSources to be shared in the client - with
        /// each ReportItem there should be an appropriate data loader to load
        /// the data on the client.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<Guid, byte[]> _serializedDataSources = new System.Collections.Generic.Dictionary<Guid, byte[]>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PostProcessorVisitor"/> class.
        /// </summary>
        /// <param name="serviceModel"></param>
        public PostProcessorVisitor(IServiceModelManager serviceModel)
            : base(serviceModel)
        {
            this._processingFinished = ReportSession.ProcessingFinished;            
        }

        /// <summary>
        /// Posts process the report item.
        /// </summary>
        /// <param name="reportItem">The report item, which should be processed.</param>
        public void PostProcessReportItem(Reports.Instance.ReportItem reportItem)
        {
            DataContract.NotNull(reportItem, "reportItem");

            // Once set, the flag stays true for later items. Nothing is ever required after
            // processing has finished.
            this.PostProcessingRequired = this.PostProcessingRequired || reportItem.RequiresPostProcessing && !this._processingFinished;

            // The post-processing flag is set only for the duration of binding resolution and then
            // cleared.
            this.EvaluationContext.IsInPostProcessingStep = true;
            this.BindingManager.ResolveBindings(reportItem, true);
            this.EvaluationContext.IsInPostProcessingStep = false;

            var zippedData = Infragistics.Reports.Instance.ReportItem.GetDataRequirementsProperties(reportItem);
            var dataStoreLoaderTypeString = Infragistics.Reports.Instance.ReportItem.GetDataStoreLoaderTypeString(reportItem);

            // No loader is created unless both the stored data and the loader type name are
            // present. A type name that cannot be resolved is silently skipped.
            Type loaderType = string.IsNullOrEmpty(zippedData) || string.IsNullOrEmpty(dataStoreLoaderTypeString) ? 
                null : Type.GetType(dataStoreLoaderTypeString);
            
            if (loaderType != null)
            {
                // A type that does not implement IDataStoreLoader is an error rather than being
                // ignored.
                IDataStoreLoader loader = Activator.CreateInstance(loaderType) as IDataStoreLoader;
                if (loader == null)
                {
                    throw new InvalidOperationException(SR.InvalidDataStoreLoaderTypeErrorMsg);
                }

                // The format is entries split by '#', each holding "guid;key". An empty guid part
                // skips the entry, and an entry without a ';' fails on index 1.
                var perDataContextInfo = zippedData.Split('#');
                var loadedData = new System.Collections.Generic.Dictionary<string, System.Collections.IEnumerable>();
                foreach (var perDataContextDataLoaderPair in perDataContextInfo)
                {
                    var requiredDataAndType = perDataContextDataLoaderPair.Split(';');
                    if (string.IsNullOrEmpty(requiredDataAndType[0]))
                    {
                        continue;
                    }

                    Guid dataStoreName = new Guid(requiredDataAndType[0]);  
                    byte[] dataStore = SerializedDatasManager.GetDataSource(dataStoreName); 
                    // The same bytes are stored under the key for the loader and under the guid
                    // for the client, and a repeated guid overwrites the earlier entry.
                    loadedData[requiredDataAndType[1]] = this._serializedDataSources[dataStoreName] = dataStore;
                }

                loader.LoadDataRequirements(reportItem, loadedData);
            }
        }        

        /// <summary>
        /// Gets the serialized data sources by their id. These data can be
        /// consumed by appropriate loaders on the client.
        /// </summary>
        public System.Collections.Generic.IDictionary<Guid, byte[]> SerializedDataSources
        {
            get { return this._serializedDataSources; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the postprocessing (the approriate events)
        /// are required.
        /// </summary>
        public bool PostProcessingRequired
        {
            get;
            private set;
        }
    }
}
