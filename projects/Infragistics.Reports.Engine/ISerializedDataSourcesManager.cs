namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Keeps the serialized data of the data sources that the client renders from (charts).
    /// </summary>
    internal interface ISerializedDataSourcesManager : IEngineService
    {
        void AddDataSource(Guid dataSourceId, byte[] serializedDataSource);

        byte[] GetDataSource(Guid dataSourceId);
    }
}
