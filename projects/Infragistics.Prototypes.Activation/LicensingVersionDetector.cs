/*
 * Picks the installation key store for a major version and hands out the one writer shared by all
 * versions. The constructor registers the detector with that writer as its reader resolver, so the
 * writer is initialized as soon as the detector exists.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Activation
{
    public class LicensingVersionDetector : IInstallationKeyReaderResolver
    {
        private readonly IList<IInstallationKeyReader> _readers;
        private readonly IInstallationKeyReader _defaultReader;
        private readonly IInstallationKeyWriter _defaultWriter;

        public LicensingVersionDetector(IList<IInstallationKeyReader> readers, IInstallationKeyReader defaultReader, IInstallationKeyWriter defaultWriter)
        {
            _readers = readers;
            _defaultReader = defaultReader;
            _defaultWriter = defaultWriter;
            _defaultWriter.InitializeWriter(this);
        }

        public IInstallationKeyWriter Writer
        {
            get
            {
                return _defaultWriter;
            }
        }

        /// <summary>
        /// Returns the first reader in list order that matches, so list order decides among several
        /// matches. The default reader covers any version that no reader matches.
        /// </summary>
        public IInstallationKeyReader GetReader(int indigoMajorVersion)
        {
            return _readers.Where(reader => reader.MatchesVersion(indigoMajorVersion)).FirstOrDefault() ?? _defaultReader;
        }
    }
}
