namespace Infragistics.Prototypes.Services
{
    using System;
    using System.IO;

    /// <summary>
    /// Provides interface which broadly defines how media (or any resource referenced by a source ID and
    /// child ID with optional tags) is cached, retreived and purged on a per session, or background, or
    /// on-demand basis
    /// </summary>
    public interface IResourceCache
    {
        /// <summary>
        /// Purges the resources everseen before the specified DateTime
        /// </summary>
        /// <param name="before">The before.</param>
        void PurgeBefore(DateTime before);

        /// <summary>
        /// Purges all stale media from the cache
        /// </summary>
        void Purge();

        /// <summary>
        /// Removes the specified source id.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="childId">The child id.</param>
        void Remove(string sourceId, string childId);

        /// <summary>
        /// Puts the specified resource in the cache using the tag and stream writer action provided
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="childId">The child id.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="sourceTag">The source tag.</param>
        bool Put(string sourceId, string childId, Action<Stream> writer, string sourceTag);

        /// <summary>
        /// Gets a resource cached with the specified source id, child id, and tag from the cache and passes
        /// it to the reader action provided
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="childId">The child id.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="sourceTag">The source tag.</param>
        /// <param name="modificationDate">The modification date.</param>
        void Get(string sourceId, string childId, Action<Stream> reader, string sourceTag, DateTime modificationDate);

        /// <summary>
        /// Opens the read.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="childId">The child id.</param>
        /// <param name="sourceTag">The source tag.</param>
        /// <param name="modificationDate">The modification date.</param>
        /// <returns></returns>
        Stream OpenRead(string sourceId, string childId, string sourceTag, DateTime modificationDate);
    }
}
