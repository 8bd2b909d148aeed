/*
 * A plain list of attachments with no added behavior.
 */
using System.Collections.Generic;


namespace Infragistics.Documents.Reports.XPS
{
    internal class AttachmentCollection : List<Attachment>
    {
    }
}
