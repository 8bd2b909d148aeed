/*
 * Keeps a registry from each DocumentType to the IDocumentServices that handles it, and derives
 * file-dialog filters from the registered extensions. RegisterService stores the service and adds
 * its prefix/extension pair to the filter table. FileFilter later joins that table with the fixed
 * import entries. Creation, editor and lookup calls resolve the type through GetDocumentServices,
 * which throws ArgumentException for an unregistered type.
 */
namespace Infragistics.Prototypes.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Models;
    using Infragistics.Prototypes.Model.Ide;

    public class DocumentTypeServices : IDocumentTypeServices
    {
        /// <summary>
        /// Maps a display name to an extension. It starts with the project entry, and
        /// RegisterService adds one pair per service, keyed by its new-file prefix.
        /// </summary>
        private readonly Dictionary<string, string> _filters;
        /// <summary>
        /// Fixed entries that are added to the filter string alongside the registered ones; they
        /// are not part of AllowedTypesSearchPattern.
        /// </summary>
        private readonly Dictionary<string, string> _importFilters = new Dictionary<string, string>{
            { 
                "Balsamiq Files", ".bmml" 
            },
        };
        private readonly Dictionary<DocumentType, IDocumentServices> _documentTypes;
        /// <summary>
        /// Cached filter string; empty means it has not been built yet.
        /// </summary>
        private string _fileFilters;
        
        
        public DocumentTypeServices()
        {
            this._documentTypes = new Dictionary<DocumentType, IDocumentServices>();
            this._fileFilters = string.Empty;
            this._filters = new Dictionary<string, string> {
                { "Project", Project.FileExtension}
            };
        }

        public string FileFilter
        {
            get
            {
                // The string is built only on a read that finds the cache empty. RegisterService
                // does not reset it, so services registered after the first read are not in it.
                if (string.IsNullOrEmpty(this._fileFilters))
                {
                    StringBuilder imports = new StringBuilder();

                    // Union drops only pairs that are equal in both key and value. With one entry
                    // "A" -> ".a", this loop yields "A (*.a)|*.a", and each further entry is
                    // appended after a "|".
                    foreach (KeyValuePair<string, string> filter in _filters.Union(_importFilters))
                    {

                        // Add a separator char to the filter if this is not the first filter in the list.
                        if (!string.IsNullOrEmpty(this._fileFilters))
                        {
                            this._fileFilters += "|";
                        }

                        this._fileFilters += filter.Key + " (*" + filter.Value + ")|*" + filter.Value;
                    }

                    // Collects the same extensions as ";"-joined patterns for the combined first
                    // entry, e.g. "*.a;*.bmml".
                    foreach (KeyValuePair<string, string> filter in _filters.Union(_importFilters))
                    {
                        if (imports.Length > 0)
                            imports.Append(";");
                        imports.Append("*" + filter.Value );
                    }

                    _fileFilters = "All Suported Types|" + imports.ToString() + "|" + this._fileFilters;
                }

                return this._fileFilters;
            }
        }

        public IEnumerable<DocumentType> DocumentTypes
        {
            get { return this._documentTypes.Keys; }
        }

        public string[] AllowedTypesSearchPattern
        {
            get
            {
                // Covers only the registered services plus the project extension; import filters
                // are left out.
                var filters = this.DocumentTypes.Select(x => "*" + this.GetDocumentServices(x).FileExtension.Extension).ToList();
                filters.Add("*" + Project.FileExtension);
                return filters.ToArray();
            }
        }


        public void RegisterService(IDocumentServices service)
        {
            DocumentType documentType = service.DocumentType;

            // The check runs before any change, so a duplicate type leaves both tables unchanged.
            if (_documentTypes.ContainsKey(documentType))
            {
                throw new ArgumentException(EX.DocumentTypeServiceAlreadyRegistered(documentType));
            }

            // Dictionary.Add throws on a repeated prefix before _documentTypes is updated, so in
            // that case the service is not registered.
            _filters.Add(service.FileExtension.NewFilePrefix, service.FileExtension.Extension);
            
            _documentTypes[documentType] = service;
        }

        public IDocument CreateNewDocument(DocumentType documentType)
        {
            IDocumentServices docServices = this.GetDocumentServices(documentType);
            IDocument result = docServices.CreateNewContent(null, null);
            return result;
        }

        public IDocumentEditor CreateEditor(OpenItem item, FrameworkElement renderOwner)
        {
            IDocumentServices docServices = this.GetDocumentServices(item.DocumentType);
            return docServices.CreateEditor(item, renderOwner);
        }

        public IDocumentServices GetDocumentServices(DocumentType documentType)
        {
            IDocumentServices result;
            if (this._documentTypes.TryGetValue(documentType, out result))
            {
                return result;
            }

            throw new ArgumentException(EX.DocumentTypeIsNotSupported);
        }

        public bool GetDocumentType(string extension, out DocumentType documentType)
        {
            // Linear scan: the first service whose extension matches case-insensitively wins, and
            // no match yields false with the default type.
            foreach (IDocumentServices documentServices in _documentTypes.Values)
            {
                if (documentServices.FileExtension.Matches(extension))
                {
                    documentType = documentServices.DocumentType;
                    return true;
                }
            }

            documentType = default(DocumentType);
            return false;
        }
}
}
