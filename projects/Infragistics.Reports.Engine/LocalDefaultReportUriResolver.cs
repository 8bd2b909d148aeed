/*
 * Resolves a report URI to a readable stream by trying three sources in a fixed order: a resource
 * in the application package, a file on the local disk, and finally an asynchronous WebClient
 * download. Each attempt sets _downloaded, and Resolve stops at the first one that sets it.
 * Package and file hits call the result callback before Resolve returns. The download path arms a
 * one-shot timer, and both the completion handler and TimeoutOccurred take _timeoutLock and check
 * the shared _timeoutOccurred and _downloaded flags to decide which of them reports the outcome.
 * Dispose releases only the timer.
 */
using System;
using System.CodeDom.Compiler;
namespace Infragistics.Reports.Engine
{
	using System.Diagnostics.CodeAnalysis;
	using System.IO;
	using System.Net;
	using System.Reflection;
	using System.Text;
	using System.Windows;
	using System.Windows.Resources;
	using System.Linq;
    using Infragistics.Reports;
    using System.Globalization;
	using System.Threading;
	using Infragistics.Reports.Client;

	// <summary>
	// A built in IReportUriResolver that can used a relative and absolute Uris
	// </summary>
	internal class LocalDefaultReportUriResolver : IReportUriResolver
	{
		/// <summary>
		/// The timer due time is this value times 1000, so 30 gives 30000 ms.
		/// </summary>
		private const Int32 DownloadTimeoutInSeconds = 30;
		/// <summary>
		/// Serializes the download completion handler and the timer callback, which run on
		/// different threads, around _downloaded, _timeoutOccurred and the timer.
		/// </summary>
		private readonly Object _timeoutLock = new Object();
		private Uri _reportUri;
		private WebClient _webClient;
		/// <summary>
		/// Written by each source attempt and read by Resolve after each attempt to decide whether
		/// to fall through to the next source.
		/// </summary>
		private Boolean _downloaded;
		private Boolean _timeoutOccurred;
		private Boolean _disposed;
		/// <summary>
		/// Created only on the download path; a null timer means no download was started, which
		/// Dispose checks.
		/// </summary>
		private System.Threading.Timer _reportDownloadTimer;
		private Action<UriResolverData> _result;
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream will be disposed by a StreamReader when the report gets loaded. Cannot dispose it here.")]
		private void ClientDownloadStringCompleted(Object sender, DownloadStringCompletedEventArgs e)
		{
			lock (_timeoutLock)
			{
				try
				{
					// Change(-1, -1) stops the timer so it cannot fire after the download
					// finished. An ObjectDisposedException from a timer that Dispose already
					// released is ignored.
					_reportDownloadTimer.Change(-1, -1);
				}
				catch (ObjectDisposedException)
				{
				}

				// A timeout has already cancelled the request and reported null, so this late
				// completion is dropped.
				if (_timeoutOccurred)
				{
					_downloaded = false;
					return;
				}

				if (e.Error == null)
				{
					// The downloaded text is turned back into UTF-8 bytes. The MemoryStream is
					// disposed when the using block ends, right after the callback returns, so the
					// callback must consume it before returning.
					Byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(e.Result);
					using (MemoryStream memoryStream = new MemoryStream(bytes))
					{
						_downloaded = true;
						_result(new UriResolverData(memoryStream));
					}
				}
				else
				{
					// Any download error, including a cancellation, is reported to the callback as
					// null.
					_downloaded = false;
					_result(null);
				}
			}
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream will be disposed by a StreamReader when the report gets loaded. Cannot dispose it here.")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all possible errors.")]
		private void GetReportFromDiskPath()
		{
			try
			{
				// Get local path report + try to open the stream.
				FileStream stream = new FileStream(_reportUri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
				// Any failure, including one thrown by the callback itself, lands in the catch and
				// leaves _downloaded false, so Resolve goes on to the download.
				_downloaded = true;
				_result(new UriResolverData(stream));
			}
			catch
			{
				_downloaded = false;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions.")]
		private void GetReportFromServerAsync()
		{
			try
			{
				_webClient.DownloadStringCompleted += ClientDownloadStringCompleted;
				// Leading slashes are trimmed, so "/reports/a.xml" is requested as
				// "reports/a.xml", and the result is parsed as relative or absolute.
				_webClient.DownloadStringAsync(new Uri(_reportUri.ToString().TrimStart('/'), UriKind.RelativeOrAbsolute));
				_timeoutOccurred = false;
				// One-shot timer: the due time is 30000 ms and the period of -1 means it never
				// repeats.
				_reportDownloadTimer = new System.Threading.Timer(TimeoutOccurred, null, 1000 * DownloadTimeoutInSeconds, -1);
			}
			catch
			{
				// A synchronous failure while starting the download is reported to the callback as
				// null at once.
				_downloaded = false;
				_result(null);
			}
		}

		/// <summary>
		/// Runs on a timer thread when the 30 s window expires.
		/// </summary>
		private void TimeoutOccurred(Object state)
		{
			Action executionAction;
			lock (_timeoutLock)
			{
				// The download already succeeded, so the timer is only stopped.
				if (_downloaded)
				{
					_reportDownloadTimer.Change(-1, -1);
					return;
				}

				_timeoutOccurred = true;
				// The cancel-and-report action is built while holding the lock but runs after the
				// lock is released.
				executionAction = () =>
				{
					_webClient.CancelAsync();
					_result(null);
				};
			}

			// Cancel and callback run on the UI thread, outside the timeout lock.
			UiThreadHelper.DoInUiThread(executionAction, (ex) => ex);
		}

		// <summary>
		// Resolve the specified report Uri.
		// </summary>
		// <param name="reportUri">The report URI.</param>
		// <param name="result">The action that will be called with the results of the request.</param>
		public void Resolve(Uri reportUri, Action<UriResolverData> result)
		{
			// Both arguments are required; the callback is stored and called by whichever source
			// succeeds.
			reportUri.NotNull("reportUri");
			result.NotNull("result");

			_reportUri = reportUri;
			_result = result;

			// First try to find the report in the xap..
			GetReportFromContentOrResource();

			// If can't found the report, then try to find in the local disk to search the report.
			if (_downloaded) return;
			// Reached only when no package resource was found.
			GetReportFromDiskPath();

			// Then try to download from server..
			if (_downloaded) return;
			// A new WebClient is created for each download attempt.
			_webClient = new WebClient();
			GetReportFromServerAsync();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch every possible error.")]
		private Assembly LoadAssemblyFromUri()
		{
			if (_reportUri == null)
            {
				return null;
			}

			// Example: "/Lib;component/r.xml" splits into "", "Lib;component" and "r.xml". The
			// first segment containing ";component" gives keyPart "Lib", and "Lib.dll" is then
			// loaded from the package.
			String unescapeDataString = Uri.UnescapeDataString(_reportUri.OriginalString);
            string[] uriParts = unescapeDataString.Split('/');
            string keyPart = null;
            foreach (var part in uriParts)
            {
                if (part.IndexOf(";component", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    keyPart = part.Split(';')[0];
                    break;
                }
            }

            if (!string.IsNullOrEmpty(keyPart))
            {
                try
                {
                    String filename = String.Format(CultureInfo.InvariantCulture, "{0}.dll", keyPart);
                    // If the resource is missing, reading .Stream throws, and the catch returns
                    // null.
                    var sri = Application.GetResourceStream(new Uri(filename, UriKind.Relative)).Stream;
                    System.Reflection.Assembly assembly = null;

                    Action executionAction = () =>
                    {
                        var assemblyPart = new AssemblyPart();
                        assembly = assemblyPart.Load(sri);
                    };
                    // The load runs through UiThreadHelper, and the closure stores the loaded
                    // assembly in the local variable returned below.
                    UiThreadHelper.DoInUiThread(executionAction, (ex) => ex);

                    return assembly;
                }
                catch
                {
                    return null;
                }
            }

			return null;
		}

		private void GetReportFromContentOrResource()
		{
			// The URI is tried as given first, then with leading slashes trimmed as a relative
			// URI.
			StreamResourceInfo resourceStream = Application.GetResourceStream(_reportUri);

			if (resourceStream == null)
			{
				resourceStream = Application.GetResourceStream(new Uri(_reportUri.ToString().TrimStart('/'), UriKind.Relative));
			}

			if (resourceStream != null)
			{
				_downloaded = true;
				// Only package hits carry an assembly, taken from a ";component" segment of the
				// URI.
				_result(new UriResolverData(resourceStream.Stream, LoadAssemblyFromUri()));
			}
			else
			{
				_downloaded = false;
			}
		}

		private void Dispose(Boolean disposing)
		{
			// Repeated calls do nothing after the first.
			if (_disposed)
			{
				return;
			}

			if (disposing && _reportDownloadTimer != null)
			{
				_reportDownloadTimer.Dispose();
			}

			_disposed = true;
		}
	}
}
