using System;
using Infragistics.Prototypes.Activation;
using System.Threading.Tasks;
using System.Net;
using System.IO;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// An asynchronous Task style extension method for giving us another
	/// method we can await.
	/// </summary>
	public static class TrialExtenderExtensions
	{
		/// <summary>
		/// Extends the trial.
		/// </summary>
		public static Task<TrialExtenderResult> ExtendTrialAsyncTask(this ITrialExtender trialExtender, string key)
		{
			// The task completes only when ExtendTrial invokes the callback; if it never does,
			// awaiting this task never returns.
			var tcs = new TaskCompletionSource<TrialExtenderResult>();

			Action<TrialExtenderResult> action = (result) =>
			{
				try
				{
					tcs.SetResult(result);
				}
				catch (Exception e)
				{
					tcs.SetException(e);
				}
			};

			trialExtender.ExtendTrial(key, action);

			return tcs.Task;
		}
	}

	/// <summary>
	/// A service proxy to the trial extender server.
	/// </summary>
	public class TrialExtenderServiceClient : ITrialExtenderServiceClient
	{
		private readonly string _uri;
		public TrialExtenderServiceClient(string uri)
		{
			_uri = uri;
		}

		/// <summary>
		/// Returns an empty response without contacting the server.
		/// </summary>
		public string ExtendTrialSync(string extensionKey)
		{
			return string.Empty;
		}

		/// <summary>
		/// Sends a POST to the trial extender server and gets back a response.
		/// </summary>
		public async Task<string> ExtendTrialAsync(string extensionKey)
		{
			// The key is appended to the query string unencoded, so it must already be URL-safe.
			WebRequest request = WebRequest.Create(_uri + "?key=" + extensionKey);
			request.Method = "POST";
			// If the request fails, reading t.Result throws inside the continuation, so awaiting
			// faults with an AggregateException wrapping the original error.
			var response = await request.GetResponseAsync().ContinueWith(t => new StreamReader(t.Result.GetResponseStream()).ReadToEnd());
			return response;
		}
	}
}
