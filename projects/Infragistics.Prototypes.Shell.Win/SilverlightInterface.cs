/*
 * Calls JavaScript functions in the NativeHost's browser document, marshalled through the host's
 * Invoke or BeginInvoke. Fire-and-forget calls queue with BeginInvoke and ignore the result, while
 * HasUnsavedChanges and ResolveXaml block with Invoke until the script returns. ResolveXamlAsync
 * pairs a request id with a TaskCompletionSource in _pendingRequests. The page later reports the
 * answer through NativeInterface.RequestCompleted, which completes the matching task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Infragistics.Prototypes.CEF;

namespace Infragistics.Prototypes.Shell.Win {
	public class SilverlightInterface {
		/// <summary>
		/// Used from both the UI thread and callers; every access takes a lock on the dictionary
		/// itself.
		/// </summary>
		private readonly Dictionary<int, TaskCompletionSource<string>> _pendingRequests;
		private readonly NativeHost _nativeHost;
		private int _lastRequestId;

		public SilverlightInterface(NativeHost nativeHost, NativeInterface nativeInterface) {
			this._nativeHost = nativeHost;
			nativeInterface.RequestCompleted += OnRequestCompleted;
			_pendingRequests = new Dictionary<int, TaskCompletionSource<string>>();
		}

		public void HostInvoke(string method, string arguments) {
			TryInvokeScriptAsync("HostInvoke", new object[] { method, arguments });
		}

		public void DontShowFirstTimeIntroAgain(string value)
		{
			TryInvokeScriptAsync("DontShowFirstTimeIntroAgain", new object[] { value });
		}

		public void NotifyHelpWindowClosing() {
			TryInvokeScriptAsync("HelpWindowClosing", null);
		}

		public void NotifyOpenExample(string sampleId) {
			TryInvokeScriptAsync("OpenExample", new object[]{ sampleId });
		}

		public void OpenFile(string file) {
			TryInvokeScriptAsync("OpenFile", new object[]{ file });
		}

		public bool HasUnsavedChanges() {
			object value;
			// Returns false when there is no document, when the script throws, or when it returns
			// null.
			return TryInvokeScript(out value, "HasUnsavedChanges") && value != null && (bool) value;
		}

		public void PasteImage(string imagePath) {
			TryInvokeScriptAsync("Paste", new object[] { imagePath });
		}

		public string ResolveXaml(string rootPath, string source) {
			object value;
			if(TryInvokeScript(out value, "ResolveXaml", new object[] { rootPath, source })) {
                // A DBNull result is reported as null, the same as a missing one.
                if (value is DBNull)
                    return null;
				if (value != null)
					return (string)value;
			}
			return null;
		}

		public Task<string> ResolveXamlAsync(string rootPath, string source) {
			// Ids start at 1 and stay unique across threads. The task is registered before the
			// script runs, so a completion that arrives quickly still finds it.
			var requestId = Interlocked.Increment(ref _lastRequestId);
			var task = new TaskCompletionSource<string>();
			lock (_pendingRequests) {
				_pendingRequests.Add(requestId, task);
			}
			TryInvokeScriptAsync(requestId, "ResolveXamlAsync", new object[] {requestId, rootPath, source});
			return task.Task;
		}

		public void HostNotificationReceived() {
			TryInvokeScriptAsync("HostNotificationReceived");
		}

		private void OnRequestCompleted(object sender, RequestCompleted e) {
			RequestCompleted(e.RequestId, e.Result);
		}

		private bool TryInvokeScript(out object result, string scriptName, object[] args = null) {
			object uiResult = null;
			var completed = false;
			_nativeHost.Invoke(new Action(() => { completed = TryInvokeScriptAction(out uiResult, scriptName, args); }));
			result = uiResult;
			return completed;
		}

		private void TryInvokeScriptAsync(int requestId, string scriptName, object[] args = null) {
			_nativeHost.BeginInvoke(new Action(() => {
				object result;
				var completed = TryInvokeScriptAction(out result, scriptName, args);
				// A failed invocation, or a script that returns false, faults the task with
				// InvalidOperationException. Any other result leaves the task for RequestCompleted
				// to finish.
				if (!completed || (result is bool && !((bool) result))) {
					RequestFailed(requestId, new InvalidOperationException("Unable to invoke script"));
				}
			}));
		}

		private void TryInvokeScriptAsync(string scriptName, object[] args = null) {
			_nativeHost.BeginInvoke(new Action(() => { object result; TryInvokeScriptAction(out result, scriptName, args); }));
		}

		private void RequestCompleted(int requestId, string result) {
			var completionSource = PopPendingTask(requestId);
			if (completionSource != null) {
				completionSource.SetResult(result);
			}
		}

		private void RequestFailed(int requestId, InvalidOperationException invalidOperationException) {
			var completionSource = PopPendingTask(requestId);
			if (completionSource != null) {
				completionSource.SetException(invalidOperationException);
			}
		}

		/// <summary>
		/// Removing the entry means each task completes at most once. An unknown or repeated id
		/// yields null, which the callers ignore.
		/// </summary>
		private TaskCompletionSource<string> PopPendingTask(int requestId) {
			TaskCompletionSource<string> task;
			lock (_pendingRequests) {
				if (_pendingRequests.TryGetValue(requestId, out task)) {
					_pendingRequests.Remove(requestId);
				}
			}
			return task;
		}

		/// <summary>
		/// Returns false when the document is null or the script call throws; the exception is
		/// dropped.
		/// </summary>
		private bool TryInvokeScriptAction(out object result, string scriptName, object[] args = null) {
			try {
				var doc = _nativeHost.WebBrowser.Document;
				if (doc != null) {
					result = doc.InvokeScript(scriptName, args);
					return true;
				}
			} catch {
			}

			result = null;
			return false;
		}
	}
}
