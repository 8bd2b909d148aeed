/*
 * Do-nothing IResourceCache: every method returns at once, so callers see every lookup as a miss
 * and readers are never invoked.
 */
using System;
using System.IO;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Services.Cache
{
    public class NullCache : IResourceCache
    {
        #region Implementation of IResourceCache

        public void PurgeBefore(DateTime before)
        {
        }

        public void Purge()
        {
        }

        public void Remove(string sourceId, string childId)
        {
        }

        /// <summary>
        /// False reports that nothing was stored.
        /// </summary>
        public bool Put(string sourceId, string childId, Action<Stream> writer, string sourceTag)
        {
            return false;
        }

        public void Get(string sourceId, string childId, Action<Stream> reader, string sourceTag, DateTime modificationDate)
        {
        }

        public Stream OpenRead(string sourceId, string childId, string sourceTag, DateTime modificationDate)
        {
            return null;
        }

        #endregion
    }
}
