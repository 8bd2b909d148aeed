/*
 * Groups linking documents under each referenced document. Each call finds or creates the detail
 * for the source reference, then adds the linking document unless an equal one by == is already
 * listed, so neither references nor links repeat. Success reflects only the unhandled exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    public class ReferenceCountResult
    {
        public ReferenceCountResult()
        {
            Result = new List<ReferenceCountDetail>();
        }

        public List<ReferenceCountDetail> Result { get; set; }

        public Exception UnhandledException { get; set; }

        public bool Succeeded
        {
            get { return UnhandledException == null; }
        }

        public void AddDocumentWithLinksToReference(DocRef documentReference, DocRef sourceReference)
        {
            var detail = Result.FirstOrDefault(x => x.Reference == sourceReference);
            if (detail == null)
            {
                // A new detail is appended to Result, so later calls with the same source
                // reference find and reuse it.
                detail = new ReferenceCountDetail()
                {
                    Reference = sourceReference,
                    LinkedDocuments = new List<DocRef>()
                };
                Result.Add(detail);
            }

            if (detail.LinkedDocuments.FirstOrDefault(x => x == documentReference) == null)
            {
                detail.LinkedDocuments.Add(documentReference);
            }
        }
    }

    public class ReferenceCountDetail
    {

        public DocRef Reference { get; set; }

        public List<DocRef> LinkedDocuments { get; set; }

    }
}
