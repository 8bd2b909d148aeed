#region using
using System;
using System.ComponentModel.Composition;
#endregion

namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Serialized datasource service model facade
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(ISerializedDataSourcesManager))]
    internal class SerializedDataSourcesManager : ServiceModelFacade<ISerializedDataSourcesManager>, ISerializedDataSourcesManager, IEngineService
    {

        #region Members

        /// <summary>
        /// Module name that partitions report storage; both save and restore use it, so changing it
        /// orphans data saved under the old name.
        /// </summary>
        private const string ModuleName = "DATA";

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializedDataSourcesManager"/> class.
        /// </summary>
        [ImportingConstructor]
        public SerializedDataSourcesManager(IServiceModelManager serviceModel)
            : base(serviceModel)
        {
        }

        #endregion Constructor

        #region ISerializedDataSourcesManager Members

        /// <summary>
        /// Adds the data source to report storage.
        /// </summary>
        public void AddDataSource(Guid dataSourceId, byte[] serializedDataSource)
        {
            // The Guid string is the storage key, so adding the same id again writes to the same
            // key as the earlier entry.
            ReportStorage.Save(ModuleName, dataSourceId.ToString(), serializedDataSource);
        }

        /// <summary>
        /// Gets the serialized data source by id.
        /// </summary>
        public byte[] GetDataSource(Guid dataSourceId)
        {
            return ReportStorage.Restore<byte[]>(ModuleName, dataSourceId.ToString());
        }

        #endregion ISerializedDataSourcesManager Members
    }
}
