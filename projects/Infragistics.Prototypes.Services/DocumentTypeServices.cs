/*
 * Keeps a registry that maps each DocumentType to the IDocumentServices that handles it, and
 * answers queries over it: file-dialog filters, known extensions, the type for an extension, and
 * new documents or editors. RegisterService fills two tables together, _documentTypes keyed by
 * type and _filters keyed by the service's NewFilePrefix. Every other member reads those tables.
 * GetDocumentServices is the common lookup, and it throws for an unregistered type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
    public class DocumentTypeServices : IDocumentTypeServices
    {
        /// <summary>
        /// These import formats appear in FileFilter only. They are never added to _documentTypes,
        /// so DocumentExtensions and IsDocumentFile do not recognise them.
        /// </summary>
        private readonly Dictionary<string, string> _importFilters = new Dictionary<string, string>
            {
                { "Balsamiq Files", ".bmml" },
            };

        private readonly Dictionary<string, string> _filters;
        private readonly Dictionary<DocumentType, IDocumentServices> _documentTypes;
        /// <summary>
        /// Caches the filter string built by FileFilter. An empty value means it has not been built
        /// yet.
        /// </summary>
        private string _fileFilters;

        public DocumentTypeServices() 
        {
            _documentTypes = new Dictionary<DocumentType, IDocumentServices>();
            _fileFilters = string.Empty;
            _filters = new Dictionary<string, string> { { "Project", Project.FileExtension } };
        }

        #region IImportServices Members

        public string FileFilter
        {
            get
            {
                // The string is built on the first read and then reused. A service registered
                // after that first read does not show up in it.
                if (string.IsNullOrEmpty(_fileFilters))
                {
                    string allFilters = string.Empty;
                    // _filters entries come before the import entries. Union drops a pair only
                    // when both its name and its extension repeat. With just the import entry, the
                    // loop gives "Balsamiq Files (*.bmml)|*.bmml" and allFilters "*.bmml".
                    foreach (var filter in _filters.Union(_importFilters))
                    {
                        if (!string.IsNullOrEmpty(_fileFilters))
                        {
                            _fileFilters += "|";
                        }

                        string name = filter.Key;
                        string ext = filter.Value;
                        _fileFilters += (name + " (*" + ext + ")|*" + ext);

                        if (!string.IsNullOrEmpty(allFilters))
                        {
                            allFilters += ";";
                        }

                        allFilters += "*" + ext;
                    }

                    // The combined entry goes first, so the dialog's default choice matches every
                    // listed extension, for example "All Suported Types|*.bmml|Balsamiq Files
                    // (*.bmml)|*.bmml".
                    _fileFilters = "All Suported Types|" + allFilters + "|" + _fileFilters;
                }

                return _fileFilters;
                
            }
        }

        public IEnumerable<DocumentType> DocumentTypes
        {
            get { return _documentTypes.Keys; }
        }

        public IList<string> DocumentSearchPattern
        {
            get
            {
                return DocumentExtensions.Select(x => "*" + x).ToList();
            }
        }

        public IEnumerable<string> DocumentExtensions
        {
            get
            {
                // The list is rebuilt from the registered services on every read. Its values are
                // the lowercased extensions that FileExtension stores.
                return DocumentTypes.Select(x => GetDocumentServices(x).FileExtension.Extension).ToList();
            }
        }

        public bool IsDocumentFile(string fullName)
        {
            try
            {
                string extension = Path.GetExtension(fullName);

                // Path.GetExtension keeps the leading dot, so the stored extensions must include
                // the dot to match. The value is lowercased because FileExtension stores its
                // extension in lowercase. An invalid path makes GetExtension throw, and that is
                // reported as false.
                return !string.IsNullOrEmpty(extension) && DocumentExtensions.Contains(extension.ToLowerInvariant());
            }
            catch 
            {
                return false;
            }
        }

        public bool GetDocumentType(string extension, out DocumentType documentType)
        {
            // Returns the first service, in dictionary order, whose extension matches without
            // regard to case. When none match, it returns false and the default DocumentType.
            foreach (var importer in _documentTypes.Values)
            {
                if (importer.FileExtension.Matches(extension))
                {
                    documentType = importer.DocumentType;
                    return true;
                }
            }

            documentType = default(DocumentType);
            return false;
        }

        public void RegisterService(IDocumentServices service)
        {
            var documentType = service.DocumentType;
            if (_documentTypes.ContainsKey(documentType))
            {
                // A second registration for the same type is rejected before either table changes.
                throw new ArgumentException(EX.DocumentTypeServiceAlreadyRegistered(documentType));
            }

            // Dictionary.Add throws if another entry already uses this NewFilePrefix, including
            // the built-in "Project" key. The throw happens before _documentTypes is updated, so
            // the service is not registered.
            _filters.Add(service.FileExtension.NewFilePrefix, service.FileExtension.Extension);
            _documentTypes[documentType] = service;
        }

        #endregion

        #region IDocumentTypeServices Members

        public IDocument CreateNewDocument(DocumentType documentType)
        {
            IDocumentServices documentServices = GetDocumentServices(documentType);

            return documentServices.CreateNewContent(null, null);
        }

        public IDocumentEditor CreateEditor(OpenItem item, FrameworkElement renderOwner)
        {
            IDocumentServices documentServices = GetDocumentServices(item.DocumentType);

            return documentServices.CreateEditor(item, renderOwner);
        }

        /// <summary>
        /// Gets the services for this document type, or throws an exception if it is not registered.
        /// </summary>
        /// <param name="documentType"></param>
        /// <returns></returns>
        public IDocumentServices GetDocumentServices(DocumentType documentType)
        {
            IDocumentServices result;
            if (_documentTypes.TryGetValue(documentType, out result))
            {
                return result;
            }

            // Throws for any type that RegisterService never added.
            throw new ArgumentException(EX.DocumentTypeIsNotSupported);
        }

        #endregion
    }
}
