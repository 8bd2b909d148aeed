/*
 * Describes a document as read-only DataObject content plus a DocumentType value.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model
{
	public interface IDocument
	{
		
		DataObject Content {
			get;
		}

		DocumentType DocumentType {
			get;
		}
	}
}
