/*
 * Loads a Report definition either from a stream or byte buffer the caller supplies, or by
 * resolving a URI. URI resolution uses a chain of resolvers: those discovered through the runtime
 * services, in order, and then the default resolver. Resolver results come back through
 * ReportUriResolverProviderReportResolved. A null result advances the chain, and a stream is
 * parsed by GetReportFromStream, which checks the Report element's Version attribute before
 * deserializing. Outcomes are reported through DownloadCompleted.
 * RaiseDownloadCompletedEvent(Exception) throws when no handler is attached, and LoadReport wraps
 * the asynchronous call by subscribing a handler for its duration.
 */
namespace Infragistics.Reports.Engine
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Reports.Client;

	using Reflection = System.Reflection;

	internal class ReportLoader : IReportLoader
	{
		private readonly Uri _reportUri;
		/// <summary>
		/// Set only by the stream and buffer constructors and disposed by Dispose.
		/// GetReportFromStream also disposes any stream it reads.
		/// </summary>
		private readonly Stream _reportStream;
		
		private readonly IRuntimeServices _runtimeServices;
		private readonly IReportUriResolver _defaultUriResolver;
		
		/// <summary>
		/// Taken from the resolver data of a successful resolution and returned by
		/// LoadAssemblyFromUri; it stays null on the stream path.
		/// </summary>
		private Reflection.Assembly _reportAssembly;
		
		private Boolean _disposed;
		private Boolean _downloaded;
		
		/// <summary>
		/// Number of discovered resolvers already handed out, used as the skip index into
		/// _providers.
		/// </summary>
		private Int32 _providersExecuted;
		private IReportUriResolver _reportUriResolver;
		private IEnumerable<Lazy<IReportUriResolver, IDictionary<String, Object>>> _providers;

		public event EventHandler<ReportDownloadCompletedEventArgs> DownloadCompleted;

		public ReportLoader(Byte[] reportBuffer)
		{
			reportBuffer.NotNull("reportBuffer");
			// The buffer is wrapped in a MemoryStream without further checks.
			_reportStream = new MemoryStream(reportBuffer);
		}

		public ReportLoader(Stream reportStream)
		{
			reportStream.NotNull("reportStream");
			_reportStream = reportStream;
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Already being disposed in this class Dispose().")]
		public ReportLoader(Uri reportUri)
		{
			reportUri.NotNull("reportUri");
			// Percent-escapes are decoded once before any resolver sees the URI.
			_reportUri = UnescapeReportUri(reportUri);
			_defaultUriResolver = new LocalDefaultReportUriResolver();
			_runtimeServices = new RuntimeServiceManager();
		}

		public ReportLoader(Uri reportUri, IReportUriResolver defaultUriResolver)
		{
			reportUri.NotNull("reportUri");
			defaultUriResolver.NotNull("defaultUriResolver");

			// Unwraps uri
			_reportUri = UnescapeReportUri(reportUri);
			_defaultUriResolver = defaultUriResolver;
			_runtimeServices = new RuntimeServiceManager();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public Reflection.Assembly LoadAssemblyFromUri()
		{
			return _reportAssembly;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all possible errors.")]
		public void LoadReportAsync()
		{
			// Reset so that each call restarts the resolver chain from the first discovered
			// provider.
			_providersExecuted = 0;
			_downloaded = false;

			// The stream path is synchronous: the event is raised before this method returns.
			if (_reportStream != null)
			{
				_reportStream.Position = 0;
				var report = GetReportFromStream(_reportStream);
				_downloaded = report != null;
				return;
			}

			if (_downloaded)
			{
				return;
			}

			// Re-queried on every call; the default resolver is not part of this list.
			_providers = _runtimeServices.ResolveAll<IReportUriResolver, IDictionary<String, Object>>();
			Boolean exceptionOccurred;
			// A resolver that throws synchronously moves the loop on to the next one. Example:
			// with two providers, if the first throws, the second is tried; once the default
			// resolver is reached and throws, a not-found error is raised and the loop ends.
			do
			{
				_reportUriResolver = NextReportUriResolver;
				try
				{
					_reportUriResolver.Resolve(_reportUri, ReportUriResolverProviderReportResolved);
					exceptionOccurred = false;
				}
				catch
				{
					exceptionOccurred = true;
					if (_reportUriResolver == _defaultUriResolver)
					{
						// cannot find a report definition
						var error = new ReportDefinitionNotFoundEngineError(_reportUri);
						var exception = new ReportLoaderException(error.Message);
						RaiseDownloadCompletedEvent(exception);
						break;
					}
				}
			}
			while (exceptionOccurred);
		}

		/// <summary>
		/// Loads the report and returns it when its definition is found without waiting (a stream, a package resource or
		/// a file); the load error is thrown.
		/// </summary>
		public Report LoadReport()
		{
			Report report = null;
			Exception error = null;
			// The handler only sees results raised before LoadReportAsync returns. When a result
			// arrives later, as on the download path, the handler is already removed and
			// LoadReport returns null.
			EventHandler<ReportDownloadCompletedEventArgs> completed = (sender, e) => { report = e.Report; error = e.Error; };
			DownloadCompleted += completed;
			try
			{
				LoadReportAsync();
			}
			finally
			{
				DownloadCompleted -= completed;
			}

			if (error != null)
			{
				// Errors raised during the synchronous load are rethrown to the caller here.
				throw error;
			}

			return report;
		}

		public void Dispose(Boolean disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing && _reportStream != null)
			{
				_reportStream.Dispose();
			}

			if (disposing && _runtimeServices != null)
			{
				_runtimeServices.Dispose();
			}

			// The default resolver is disposed only when it implements IDisposable.
			IDisposable disposableService = _defaultUriResolver as IDisposable;
			if (disposing && disposableService != null)
			{
				disposableService.Dispose();
			}

			_disposed = true;
		}

		private static Uri UnescapeReportUri(Uri reportUri)
		{
			// Example: "reports/My%20Report.xml" becomes "reports/My Report.xml", keeping the URI
			// absolute or relative as it was.
			String unescapeDataString = Uri.UnescapeDataString(reportUri.OriginalString);
			return new Uri(unescapeDataString, reportUri.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch everything.")]
		private Report GetReportFromStream(Stream reportStream)
		{
			try
			{
				// Validate is a valid .xml rdl file.
				reportStream.Seek(0, SeekOrigin.Begin);
				XmlReader reader = XmlReader.Create(reportStream);

				// Moves to the first Report element. If there is none, the reader ends up off an
				// element, GetAttribute returns null, and the version check fails.
				reader.ReadToFollowing("Report");
				var version = reader.GetAttribute("Version");
				// The version must equal the current version's string form exactly; a missing or
				// different value rejects the file.
				if (String.IsNullOrEmpty(version) || version != ReportVersion.CurrentVersion.ToString())
				{
					String message = SR.ReportDefinitionLoadErrorMsg(version, ReportVersion.CurrentVersion);

					var error = _reportUri == null ?
						new CannotReadReportEngineError(message) : new CannotReadReportEngineError(_reportUri, message);
					var exception = new ReportLoaderException(error.Message);

					RaiseDownloadCompletedEvent(exception);
					// On rejection the stream is disposed before null is returned.
					reportStream.Dispose();
					return null;
				}

				reportStream.Seek(0, SeekOrigin.Begin);

				// Disposing the StreamReader also disposes reportStream.
				using (var streamReader = new StreamReader(reportStream))
				{
					var report = DataXmlReader.Load<Report>(streamReader, new DataXmlReaderSettings(DataXmlFormat.ClassAttributes));
					RaiseDownloadCompletedEvent(report);
					return report;
				}
			}
			catch (Exception e)
			{
				// Exceptions thrown inside the try are wrapped here with the URI when one exists
				// and raised again. This includes exceptions from DownloadCompleted handlers and
				// the throw from RaiseDownloadCompletedEvent when no handler is attached.
				var error = _reportUri == null ? new CannotReadReportEngineError(e.Message) : new CannotReadReportEngineError(_reportUri, e.Message);

				var exception = new ReportLoaderException(error.Message, e);
				RaiseDownloadCompletedEvent(exception);

				return null;
			}
		}

		private void RaiseDownloadCompletedEvent(Report report)
		{
			if (DownloadCompleted != null)
				DownloadCompleted(this, new ReportDownloadCompletedEventArgs(report, null));
		}

		private void RaiseDownloadCompletedEvent(Exception error)
		{
			// Without subscribers the error cannot be delivered, so it is thrown to the caller
			// instead.
			if (DownloadCompleted != null)
				DownloadCompleted(this, new ReportDownloadCompletedEventArgs(null, error));
			else
				throw error;
		}

		private IReportUriResolver NextReportUriResolver
		{
			get
			{
				// Skip re-enumerates the providers. Example: with 2 providers and
				// _providersExecuted at 2, FirstOrDefault gives null and the default resolver is
				// returned, as it is on every later call.
				Lazy<IReportUriResolver, IDictionary<String, Object>> next = _providers.Skip(_providersExecuted).FirstOrDefault();
				if (next != null)
				{
					_providersExecuted++;
					return next.Value;
				}

				return _defaultUriResolver;
			}
		}

		private void ReportUriResolverProviderReportResolved(UriResolverData uriResolverData)
		{
			// A null result means the current resolver could not find the report.
			if (uriResolverData == null)
			{
				// Only a non-default resolver falls back. A null result from the default resolver
				// ends the chain with a not-found error.
				if (_reportUriResolver != _defaultUriResolver)
				{
					// try to use the default
					_reportUriResolver = NextReportUriResolver;
					try
					{
						_reportUriResolver.Resolve(_reportUri, ReportUriResolverProviderReportResolved);
					}
					catch
					{
						// A synchronous throw is treated like a null result from this resolver.
						ReportUriResolverProviderReportResolved(null);
					}
				}
				else
				{
					// cannot find a report definition
					var error = new ReportDefinitionNotFoundEngineError(_reportUri);
					var exception = new ReportLoaderException(error.Message);
					RaiseDownloadCompletedEvent(exception);
				}

				return;
			}

			// The assembly is stored before parsing so LoadAssemblyFromUri can return it to
			// handlers of the completion event.
			_reportAssembly = uriResolverData.RuntimeAssembly;
			GetReportFromStream(uriResolverData.ReportDefinitionStream);
		}
	}
}
