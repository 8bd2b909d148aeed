/*
 * Holds the settings that one processing run is configured with: mode, server and virtual root
 * URIs, session, report source, definition and assembly, connection strings, external data
 * sources, settings, parameters and page settings. The read-only members are flags and values that
 * the implementation works out itself. Because it extends IEngineService, the configuration is
 * itself an engine service.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Infragistics.Reports.Client;

    /// <summary>
    /// The settings one report processing runs with, and the services given to it beforehand.
    /// </summary>
    internal interface IServiceModelConfiguration : IEngineService
    {
        EngineMode EngineMode { get; set; }
        Uri ServerUri { get; set; }
        Uri VirtualRoot { get; set; }
        String SessionId { get; set; }
        Boolean SessionRestoreRequired { get; set; }
        Boolean TypeCheckingEnabled { get; set; }
        ReportSource ReportSource { get; set; }
        Report ReportDefinition { get; set; }
        Assembly ReportAssembly { get; set; }
        IDictionary<String, ConnectionStringData> ConnectionStrings { get; set; }
        IEnumerable<IExternalDataSource> ExternalDataSources { get; set; }
        IDictionary<String, String> Settings { get; set; }
        IDictionary<String, String> Parameters { get; set; }
        PageSettingsData PageSettings { get; set; }
        /// <summary>
        /// Services supplied before processing are kept here, keyed by their type.
        /// </summary>
        IDictionary<Type, IEngineService> PreconfiguredServices { get; }
        Boolean IsSilverlight { get; }
        Boolean IsDotNet { get; }
        Boolean IsPreview { get; }
        Boolean IsServerProcessing { get; }
        Boolean IsFirstTime { get; }
        Boolean SkipCustomStorageCreation { get; set; }
        Type CustomStorageType { get; }
        TimeSpan CleanupTimeSpan { get; }

        /// <summary>
        /// Adds a service to PreconfiguredServices and returns a service of the same type; the
        /// overwrite flag decides whether an entry already there for that type is replaced.
        /// </summary>
        TService PreconfigureService<TService>(TService service, Boolean overwrite) where TService : IEngineService;
    }
}
