/*
 * Upgrades serialized XML for one type from a source version to a target version by chaining
 * registered migrators, each of which moves the data from its SourceVersion to its TargetVersion.
 * Migrators are filed first by TypeName and then by SourceVersion, so the chain is found one step
 * at a time by looking up the version just reached. A step either rewrites a streaming XmlReader
 * or edits a loaded XDocument. Migrate switches between the two forms only when the next step
 * needs the other one, and it hands back the result as a reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Infragistics.Models.Data.Serialization.Migration
{
    public class DataMigrationManager
    {
        public const string LastVersion = "";
        public const string AnyType = "";

        /// <summary>
        /// Maps a type name to the migrators registered for that type; Migrate falls back to the
        /// AnyType entry when the type has none of its own.
        /// </summary>
        private readonly IDictionary<string, RegistryEntry> _mappers;

        public DataMigrationManager()
        {
            _mappers = new Dictionary<string, RegistryEntry>();
        }

        public XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string typeName,  string fromVersion)
        {
            return Migrate(reader, provider, typeName, fromVersion, LastVersion);
        }

        /// <summary>
        /// With LastVersion as the target, a missing next step ends the chain at the version
        /// reached so far. With any other target, a missing step throws MigrationException.
        /// </summary>
        public XmlReader Migrate(XmlReader reader, IDataDocumentProvider provider, string typeName, string fromVersion, string toVersion)
        {
            DataContract.NotNull(reader, "reader");
            DataContract.NotNull(typeName, "typeName");
            DataContract.NotNull(fromVersion, "fromVersion");

            RegistryEntry entry;
            // Any migrator registered under the exact type name takes precedence over the AnyType
            // entry; the two entries are never merged.
            if (!_mappers.TryGetValue(typeName, out entry) && !_mappers.TryGetValue(AnyType, out entry))
            {
                throw new MigrationException(MigrationError.NoAvailableMigrationPath, SR.NoAvailableMigrationPathFromTo(fromVersion, toVersion, fromVersion));
            }


            string version = fromVersion;
            XmlReader currentReader = reader;
            XDocument currentDom = null;

            // Each pass looks up the migrator whose SourceVersion equals the current version and
            // advances to its TargetVersion. For example, with steps 1→2 and 2→3 and a target of
            // 3, the loop runs twice.
            while (version != toVersion)
            {
                IDataXmlMigrator mapper;
                if (!entry.TryGet(version, out mapper))
                {
                    if (toVersion == LastVersion)
                    {
                        break;
                    }
                    throw new MigrationException(MigrationError.NoAvailableMigrationPath, SR.NoAvailableMigrationPathFromTo(version, toVersion, fromVersion));
                }

                // At most one of currentReader and currentDom is live at a time. The reader is
                // loaded into a document only when a DOM step follows a reader step, so
                // consecutive DOM steps share one load.
                var domMapper = mapper as IDataXmlDomMigrator;
                if (domMapper != null)
                {
                    if (currentDom == null)
                    {
                        currentDom = XDocument.Load(currentReader);
                        currentReader = null;
                    }
                    currentDom = domMapper.Migrate(currentDom, provider);
                }
                else
                {
                    var readerMapper = mapper as IDataXmlReaderMigrator;
                    if (currentReader == null)
                    {
                        // The document is turned back into a reader for a streaming step, and the
                        // document reference is dropped so the last form produced decides what is
                        // returned.
                        currentReader = currentDom.CreateReader();
                        currentDom = null;
                    }
                    currentReader = readerMapper.Migrate(currentReader, provider);
                }
                version = mapper.TargetVersion;
            }


            // If no step ran, the caller's own reader is returned unchanged.
            return currentReader ?? currentDom.CreateReader();
        }

        public void Register(IDataXmlReaderMigrator mapper)
        {
            Register((IDataXmlMigrator) mapper);
        }

        public void Register(IDataXmlDomMigrator mapper)
        {
            Register((IDataXmlMigrator)mapper);
        }

        /// <summary>
        /// Lets a plain delegate act as a DOM step; the delegate edits the document in place and
        /// receives the namespaces declared on its root.
        /// </summary>
        public void Register(string typeName, string fromVersion, string toVersion, Action<XDocument, DataMigrationServices> migrator)
        {
            Register(new DataXmlDomMigratorByDelegate(typeName, fromVersion, toVersion, migrator));
        }

        /// <summary>
        /// Registering a second migrator with the same type name and source version replaces the
        /// first one in that entry.
        /// </summary>
        private void Register(IDataXmlMigrator mapper)
        {
            RegistryEntry entry;
            if (!_mappers.TryGetValue(mapper.TypeName, out entry))
            {
                _mappers[mapper.TypeName] = new RegistryEntry(mapper);
            }
            else
            {
                // RegistryEntry is a struct, so TryGetValue yields a copy, but the copy shares the
                // same inner dictionary, so Add still updates the stored entry.
                entry.Add(mapper);
            }
        }

        /// <summary>
        /// Holds one type's migrators keyed by SourceVersion, which gives at most one outgoing step
        /// per version.
        /// </summary>
        private struct RegistryEntry
        {
            private readonly Dictionary<string, IDataXmlMigrator> _migrators;

            public RegistryEntry(IDataXmlMigrator migrator)
            {
                _migrators = new Dictionary<string, IDataXmlMigrator>();
                Add(migrator);
            }

            public void Add(IDataXmlMigrator migrator)
            {
                _migrators[migrator.SourceVersion] = migrator;
            }

            public bool TryGet(string sourceVersion, out IDataXmlMigrator migrator)
            {
                return _migrators.TryGetValue(sourceVersion, out migrator);
            }
        }

        private class DataXmlDomMigratorByDelegate : DataXmlDomMigrator
        {
            private readonly Action<XDocument, DataMigrationServices> _migrator;

            public DataXmlDomMigratorByDelegate(string typeName, string sourceVersion, string targetVersion, Action<XDocument, DataMigrationServices> migrator) 
                : base(typeName, sourceVersion, targetVersion)
            {
                _migrator = migrator;
            }

            /// <summary>
            /// Builds the namespace table from the xmlns declarations on the root element only. A
            /// declaration whose attribute name has no namespace is the unprefixed one and becomes
            /// the default namespace.
            /// </summary>
            public override XDocument Migrate(XDocument source, IDataDocumentProvider provider)
            {
                var namespaces = new Dictionary<string,XNamespace>();
                XNamespace defaultNamespace = null;
                foreach (var attr in source.Root.Attributes().Where(a => a.IsNamespaceDeclaration))
                {
                    var prefix = attr.Name.Namespace;
                    var ns = XNamespace.Get(attr.Value);
                    var key = GetNamespaceKey(attr);
                    // Of two declarations yielding the same key, the later one is kept.
                    namespaces[key] = ns;

                    if (prefix == XNamespace.None)
                    {
                        defaultNamespace = ns;
                    }
                }

                _migrator(source, new DataMigrationServices(provider, namespaces, defaultNamespace));

                return source;
            }

            private static string GetNamespaceKey(XAttribute attribute)
            {
                string result;
                string value = attribute.Value;
                var assemblyStart = value.LastIndexOf(";assembly=", StringComparison.Ordinal);

                if (assemblyStart == -1)
                {
                    assemblyStart = value.Length;
                }

                int prefixEnd = value.IndexOf(':');

                if (prefixEnd != -1)
                {
                    result = value.Substring(prefixEnd + 1, assemblyStart - prefixEnd - 1);
                }
                else
                {
                    result = value.Substring(0, assemblyStart);
                }
                return result;
            }
        }
    }
}
