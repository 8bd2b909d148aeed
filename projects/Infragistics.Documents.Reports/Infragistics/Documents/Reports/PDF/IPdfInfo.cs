/*
 * Document information: author, creator, keywords, producer, subject and title strings, created
 * and modified times, extra properties through AddProperty, and document membership.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Reports.PDF
{
	public interface IPdfInfo
	{
		string Author { get; set; }
		DateTime Created { get; set; }
		string Creator { get; set; }
		string Keywords { get; set; }
		DateTime Modified { get; set; }
		string Producer { get; set; }
		string Subject { get; set; }
		string Title { get; set; }
		void AddProperty(string name, string value);
		PdfDocument Document { get; set; }
		int Id { get; set; }
		void AddNotify();
	}
}
