using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Documents.Reports.XPS
{
	/// <summary>
	/// Declares an XPS page with its document, graphics, size and content stream, and an optional
	/// thumbnail. It also has Attach, Detach, Cleanup and FixContent steps.
	/// </summary>
	public interface IXpsPage
	{
		XpsDocument Document { get; }
		IXpsGraphics Graphics { get; }
		float Height { get; }
		MemoryStream Stream { get; }
		Infragistics.Documents.Reports.Graphics.Image Thumbnail { get; }
		float Width { get; }
		void Attach();
		void AttachThumbnail(Infragistics.Documents.Reports.Graphics.Image image);
		void Cleanup();
		void Detach();
		void FixContent();
	}
}
