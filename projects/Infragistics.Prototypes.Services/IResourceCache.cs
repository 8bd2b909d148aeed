/*
 * Stores streams keyed by a source id and a child id, written and read through stream callbacks,
 * and purges entries either all at once or before a given time.
 */
using System;
using System.IO;

namespace Infragistics.Prototypes.Services
{
    public interface IResourceCache
    {
        void PurgeBefore(DateTime before);

        void Purge();

        void Remove(string sourceId, string childId);

        bool Put(string sourceId, string childId, Action<Stream> writer, string sourceTag);

        /// <summary>
        /// Get and OpenRead also take a source tag and a modification date along with both ids.
        /// </summary>
        void Get(string sourceId, string childId, Action<Stream> reader, string sourceTag, DateTime modificationDate);

        Stream OpenRead(string sourceId, string childId, string sourceTag, DateTime modificationDate);
    }
}
