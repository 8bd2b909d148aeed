/*
 * Tracks which document references succeeded and which failed during an export. Each Mark call
 * appends to one of two lists, and duplicates are kept.
 */
using System.Collections.ObjectModel;
using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Impl
{
    public class ExportServiceResult 
    {
        public ExportServiceResult()
        {
            SucceededFiles = new Collection<DocRef>();
            FailedFiles = new Collection<DocRef>();
        }

        public Collection<DocRef> SucceededFiles { get; set; }

        public Collection<DocRef> FailedFiles { get; set; }

        public bool Succeeded
        {
            get
            {
                // Success means only that nothing failed. An export that recorded no files at all
                // also counts as succeeded.
                return FailedFiles.Count == 0;
            }
        }

        public void MarkSuccess(DocRef reference)
        {
            SucceededFiles.Add(reference);
        }

        public void MarkFailure(DocRef reference)
        {
            FailedFiles.Add(reference);
        }
    }
}
