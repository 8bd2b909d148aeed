
/*
 * A PDF object with a document and Id that can add its dependents and write itself.
 */
namespace Infragistics.Documents.Reports.PDF
{
	internal interface IObject
	{
		PdfDocument Document { get; set; }
		int Id { get; set; }
		void AddNotify();
		void Write(Writer writer);
	}
}
