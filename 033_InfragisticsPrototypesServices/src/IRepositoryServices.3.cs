using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Content;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Exposes the operation for working with persistent media.
    /// </summary>
    /// <remarks>
    /// This service instance can be obtained by calling the <strong>Resolve</strong> method
    /// on the <see cref="ObjectFactory&lt;T&gt;"/> class with the <em>initialized</em>
    /// logical type of <see cref="IRepositoryServices"/>.
    /// </remarks>
    public interface IRepositoryServices
    {
        /// <summary>
        /// Loads the referenced <see cref="DataObject"/> with <paramref name="loadOptions"/>.
        /// </summary>
        /// <param name="reference">The resource containing the DataObject.</param>
        /// <param name="loadOptions">Describes how the data will be loaded.</param>
        /// <param name="callback">Called with <see cref="IAsyncResult{T}"/> when complete.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="reference"/> or <paramref name="callback"/> is <strong>null</strong>.
        /// </exception>
        void Load(
            DocRef reference, 
            RepositoryOptions loadOptions, 
            AsyncCallback<LoadResult> callback);

        /// <summary>
        /// Saves <paramref name="obj"/> using <paramref name="saveOptions"/>
        /// and returns a <see cref="DocRef"/> that matches where the data
        /// was stored, if successful.
        /// </summary>
        /// <param name="obj">The data to save.</param>
        /// <param name="saveOptions">Specifies where and how the data is saved.</param>
        /// <param name="callback">Called with <see cref="IAsyncResult{T}"/> with the <see cref="DocRef"/> where the data is saved if successful, or <strong>InvalidDocumentReference</strong> if the save failed.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="obj"/> or <paramref name="callback"/> is <strong>null</strong>.
        /// </exception>
        void Save(DataObject obj, SaveOptions saveOptions, AsyncCallback<DocRef> callback);

        /// <summary>
        /// Updates the title or name of a document or content item
        /// specified by <paramref name="docMeta"/> and the <paramref name="containerId"/>.
        /// </summary>
        /// <param name="docMeta">The document to update.</param>
        /// <param name="containerId">The the id for the document container/package.</param>
        /// <param name="newName">The new name for the content item.</param>
        /// <param name="callback">Called with <see cref="IAsyncResult"/> when the operation is complete.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="docMeta"/> or <paramref name="callback"/> is <strong>null</strong>.
        /// </exception>
        void UpdateName(DocRef docMeta, Guid containerId, string newName, AsyncCallback callback);

        /// <summary>
        /// Deletes the referenced document from the store.
        /// </summary>
        /// <param name="reference">the reference to the document including the full store URI.</param>
        /// <param name="callback">Called with <see cref="IAsyncResult"/> when the operation is complete.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="reference"/> or <paramref name="callback"/> is <strong>null</strong>.
        /// </exception>
        void Delete(DocRef reference, AsyncCallback callback);

        /// <summary>
        /// Returns an <see cref="IAsyncResult{T}"/> where T is a sequence of available
        /// <see cref="IRepository"/> services. If an error occurs
        /// the error details will be in <see cref="IAsyncResult{T}.Error"/> and the
        /// <see cref="IAsyncResult{T}.Data"/> will be null.
        /// </summary>
        /// <param name="callback">Called with the result when complete.</param>
        /// <exception cref="ArgumentNullException"><paramref name="callback"/> is <strong>null</strong>.</exception>
        void GetCurrentRepositories(AsyncCallback<IEnumerable<IRepository>> callback);
    }
}
