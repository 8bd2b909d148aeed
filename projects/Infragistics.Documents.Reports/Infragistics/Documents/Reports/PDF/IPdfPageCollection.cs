/*
 * The public face of a PDF document. It adds pages, bookmarks and file attachments. It carries
 * cipher, owner and user settings, permissions, display mode, viewer preferences and information,
 * and it can sign with an X509Certificate2. Output is produced either as a MemoryStream or written
 * to a named file. Pages can be enumerated and indexed by position.
 */
using Infragistics.Documents.Reports.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;

namespace Infragistics.Documents.Reports.PDF
{
	public interface IPdfPageCollection : System.Collections.Generic.IEnumerable<IPdfPage>
	{
		IBookmark AddBookmark(int pageIndex, float x, float y, string title, bool opened);
		IPdfPage AddPage();
		IPdfPage AddPage(float width, float height);
		void AttachFile(string fileName, string name, string mimeType, string description);
		MemoryStream Generate();
		void Generate(string fileName);
		void Sign(X509Certificate2 certificate, string reason, string location, string contactInfo);
		CipherType Cipher { get; set; }
		DisplayMode DisplayMode { get; set; }
		FileBuffer FileBuffer { get; set; }
		IPdfInfo Info { get; }
		string Owner { get; set; }
		IPermissions Permissions { get; }
		string User { get; set; }
		IViewerPreferences ViewerPreferences { get; }
		int Count { get; }
		IPdfPage this[int index] { get; }
	}
}
