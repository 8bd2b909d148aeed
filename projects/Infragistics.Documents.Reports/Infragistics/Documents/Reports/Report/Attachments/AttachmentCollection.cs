/*
 * A plain list of Attachment objects that adds no behaviour beyond giving the list its own type.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Attachments
{
	// class AttachmentCollection
	internal class AttachmentCollection : List<Attachment>
	{
		#region Constructor

		public AttachmentCollection() : base()
		{
		}

		#endregion Constructor
	}
}
