/*
 * Option types for document creation. The screen-part variant adds the initial data objects for
 * the new document and an optional size.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services
{
    public class CreateDocumentOptions
    {
    }

    public class CreateScreenPartDocumentOptions : CreateDocumentOptions
    {
        public IEnumerable<DataObject> InitialContent { get; set; }
        public OptionalDimensions Size { get; set; }
    }
}
