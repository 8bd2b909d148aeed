/*
 * Declares the page set of an XPS document. Pages come from AddPage, with or without a width and
 * height, and are read back by index below Count. Bookmarks, attached files and a thumbnail are
 * added alongside the pages. Generate writes the result either to a returned MemoryStream or to a
 * named file, and ReportPublishing carries PublishProgressEventArgs.
 */
using Infragistics.Documents.Reports.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;

namespace Infragistics.Documents.Reports.XPS
{
	public interface IXpsPageCollection
	{
		event EventHandler<Infragistics.Documents.Reports.Report.PublishProgressEventArgs> ReportPublishing;
		int Count { get; }
		FileBuffer FileBuffer { get; set; }
		IXpsInfo Info { get; }
		IXpsPage this[int index] { get; }
		IBookmark AddBookmark(int pageIndex, float x, float y, string title);
		IXpsPage AddPage();
		IXpsPage AddPage(float width, float height);
		void AttachFile(string fileName, string name, string mimeType);
		void AttachThumbnail(Reports.Graphics.Image image);
		MemoryStream Generate();
		void Generate(string fileName);
	}
}
