using System;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// Provides extension methods for <see cref="IRepositoryServices"/> interface.
	/// </summary>
	public static class RepositoryServicesExtensions
	{
		/// <summary>
		/// Determines if the document reference refers to something that currently exists,
		/// e.g. we have some locally cached data for the document reference but it may no longer be available remotely i.e. on Azure.
		/// The document reference may also refer to a document which has no cached data because it has not yet been loaded -
		/// we only retrieve the cached data when the user has opened the file/document.
		/// </summary>
		/// <param name="service">Instance of <see cref="IRepositoryServices"/>.</param>
		/// <param name="docRef">Document reference.</param>
		/// <returns>True if any cached data exists/available or false if there is no corresponding data</returns>
		public static bool Exists(this IRepositoryServices service, DocRef docRef)
		{
			// DateTime.MinValue is treated as the "nothing cached" marker, so any other timestamp,
			// however old, counts as existing. The check is local only and does not consult the
			// remote store.
			return service.GetLocalModificationTime(docRef) != DateTime.MinValue;
		}

		/// <summary>
		/// Asynchronously load the document based on a document reference.
		/// </summary>
		/// <param name="service">Instance of <see cref="IRepositoryServices"/>.</param>
		/// <param name="reference">Serializable document reference that identifies a unique document in the repository.</param>
		/// <param name="options">Options for the load - the combination of the supported <see cref="PropertyLoadFlags"/>, e.g. <see cref="PropertyLoadFlags.StreamsOnly"/>.</param>
		/// <returns>Instance of <see cref="Task&lt;LoadResult&gt;"/> encapsulating the result of the load (the loaded DataObject and Save As data).</returns>
		public static Task<LoadResult> LoadAsync(this IRepositoryServices service, DocRef reference, RepositoryOptions options)
		{
			// Adapts the callback-style Load into a Task: the callback handed to Load completes
			// the task, so the task finishes only when the repository invokes it.
			return AsyncCallbackExtensions.Adapt<LoadResult>(
				(AsyncCallback<LoadResult> m) => service.Load(reference, options, m)).Task;
		}

		/// <summary>
		/// Asynchronously load the document based on a <see cref="File"/> instance.
		/// </summary>
		/// <param name="service">Instance of <see cref="IRepositoryServices"/>.</param>
		/// <param name="file">Instance of <see cref="File"/> that refers to the document to load.</param>
		/// <param name="options">Options for the load - the combination of the supported <see cref="PropertyLoadFlags"/>, e.g. <see cref="PropertyLoadFlags.StreamsOnly"/>.</param>
		/// <returns>Instance of <see cref="Task&lt;LoadResult&gt;"/> encapsulating the result of the load (the loaded DataObject and Save As data).</returns>
		public static Task<LoadResult> LoadAsync(this IRepositoryServices service, File file, RepositoryOptions options)
		{
			// Same adaptation as the DocRef overload, but keyed by a File instance; both overloads
			// complete through the same callback bridge.
			return AsyncCallbackExtensions.Adapt<LoadResult>(
				(AsyncCallback<LoadResult> m) => service.Load(file, options, m)).Task;
		}
	}
}
