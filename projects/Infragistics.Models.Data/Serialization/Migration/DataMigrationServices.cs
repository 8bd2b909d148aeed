/*
 * Bundles what a delegate-based migration step needs: the namespaces declared on the document
 * root, keyed by the short form from GetNamespaceKey, the default namespace, and access to other
 * documents through the wrapped provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Infragistics.Models.Data.Serialization.Migration
{
    public class DataMigrationServices : IDataDocumentProvider
    {
        private readonly IDataDocumentProvider _provider;
        private readonly Dictionary<string, XNamespace> _namespaces;
        private readonly XNamespace _defaultNamespace;

        public DataMigrationServices(IDataDocumentProvider provider, Dictionary<string, XNamespace> namespaces, XNamespace defaultNamespace)
        {
            _provider = provider;
            _namespaces = namespaces;
            _defaultNamespace = defaultNamespace;
        }

        /// <summary>
        /// Null when the root element declares no unprefixed namespace.
        /// </summary>
        public XNamespace DefaultNamespace
        {
            get
            {
                return _defaultNamespace;
            }
        }

        /// <summary>
        /// Keys are the shortened names built during the namespace scan, not the full URIs or
        /// prefixes; an unknown key raises KeyNotFoundException from the dictionary.
        /// </summary>
        public XNamespace this[string namespaceName]
        {
            get
            {
                return _namespaces[namespaceName];
            }
        }

        public Stream GetDocument(Guid id, string version)
        {
            return _provider.GetDocument(id, version);   
        }
    }
}
