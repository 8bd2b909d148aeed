/*
 * Tallies the document references an export wrote or failed on. Success is judged only by the
 * failure list.
 */
namespace Infragistics.Prototypes.Services.Impl
{
    using System.Collections.ObjectModel;
    using System.Windows;

    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Flows;


    public class ExportServiceResult
    {
        public ExportServiceResult()
        {
            this.SucceededFiles     = new Collection<DocRef>();
            this.FailedFiles        = new Collection<DocRef>();
        }


        /// <summary>
        /// Both collections have public setters; assigning null makes Succeeded and the Mark
        /// methods throw.
        /// </summary>
        public Collection<DocRef>           SucceededFiles                  { get; set; }

        public Collection<DocRef>           FailedFiles                     { get; set; }

        /// <summary>
        /// An export with no files at all also reports success.
        /// </summary>
        public bool                         Succeeded                       { get { return FailedFiles.Count == 0; } }


        public void                         MarkSuccess(DocRef reference)   { this.SucceededFiles.Add(reference); }

        public void                         MarkFailure(DocRef reference)   { this.FailedFiles.Add(reference); }

    }
}
