namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// The storage of a report session: values by module, key and index, and on/off flags.
    /// </summary>
    internal interface IReportStorage : IEngineService, IDisposable
    {
        void TurnOn(string key);

        void Turnoff(string key);

        bool IsTurnedOn(string key);

        void Save<T>(string moduleName, string key, T value);

        void Save<T>(string moduleName, string key, int index, T value);

        void Save<T>(string moduleName, string key, T value, ISerializer<T> serializer);

        void Save<T>(string moduleName, string key, int index, T value, ISerializer<T> serializer);

        T Restore<T>(string moduleName, string key);

        T Restore<T>(string moduleName, string key, int index);

        T Restore<T>(string moduleName, string key, ISerializer<T> serializer);

        T Restore<T>(string moduleName, string key, int index, ISerializer<T> serializer);

        void CleanupCurrentSession();

        Action CleanupExpiredSessionsAction { get; }
    }

    /// <summary>
    /// A report storage that can also write resources to local files.
    /// </summary>
    internal interface ILocalStorage
    {
        string ToFile(byte[] resourceBytes);
    }
}
