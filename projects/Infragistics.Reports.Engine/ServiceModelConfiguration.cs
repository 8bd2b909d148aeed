/*
 * Holds the settings for one engine run, together with a map of preconfigured services keyed by
 * service type. Most members are plain settable properties. Several are fixed: IsSilverlight is
 * true, IsDotNet is false, CustomStorageType is null and CleanupTimeSpan is ten minutes.
 * IsPreview, IsServerProcessing and IsFirstTime are derived from EngineMode and
 * SessionRestoreRequired. PreconfigureService lets ServiceModelBuilder seed services that a caller
 * has not already supplied.
 */
namespace Infragistics.Reports.Engine
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using Infragistics.Reports.Client;

	internal class ServiceModelConfiguration : IServiceModelConfiguration
	{
		/// <summary>
		/// One entry per service type; a later write with overwrite replaces the earlier instance.
		/// </summary>
		private readonly IDictionary<Type, IEngineService> _preconfiguredServices = new Dictionary<Type, IEngineService>();

		public EngineMode EngineMode { get; set; }

		public Uri ServerUri { get; set; }

		public Uri VirtualRoot { get; set; }

		public String SessionId { get; set; }

		public Boolean SessionRestoreRequired { get; set; }

        public Boolean TypeCheckingEnabled { get; set; }

		public ReportSource ReportSource { get; set; }

		public Report ReportDefinition { get; set; }

		public Assembly ReportAssembly { get; set; }

		public IDictionary<String, ConnectionStringData> ConnectionStrings { get; set; }

		public IEnumerable<IExternalDataSource> ExternalDataSources { get; set; }

		public IDictionary<String, String> Settings { get; set; }

		public IDictionary<String, String> Parameters { get; set; }

		public PageSettingsData PageSettings { get; set; }

        public IDictionary<Type, IEngineService> PreconfiguredServices { get { return _preconfiguredServices; } }

        public Boolean IsSilverlight { get { return true; } }

        public Boolean IsDotNet { get { return false; } }

        public Boolean IsPreview { get { return EngineMode == EngineMode.Preview; } }

        public Boolean IsServerProcessing { get { return EngineMode == EngineMode.ServerProcessing; } }

		/// <summary>
		/// True unless a session restore is required, so a restored session does not reset state
		/// such as the page count.
		/// </summary>
		public Boolean IsFirstTime { get { return !SessionRestoreRequired; } }

        public Boolean SkipCustomStorageCreation { get; set; }

        public Type CustomStorageType { get { return null; } }

        /// <summary>
        /// Fixed at 10 minutes: 0 hours, 10 minutes, 0 seconds.
        /// </summary>
        public TimeSpan CleanupTimeSpan { get { return new TimeSpan(0, 10, 0); } }

		/// <summary>
		/// Example: if an IMefCatalogs is already stored and overwrite is false, the stored
		/// instance is returned and the argument is discarded; otherwise the argument is stored and
		/// returned.
		/// </summary>
		public TService PreconfigureService<TService>(TService service, Boolean overwrite) where TService : IEngineService
		{
			if (PreconfiguredServices.ContainsKey(typeof(TService)) && !overwrite)
				return (TService)PreconfiguredServices[typeof(TService)];

			PreconfiguredServices[typeof(TService)] = service;

			return service;
		}
	}
}
