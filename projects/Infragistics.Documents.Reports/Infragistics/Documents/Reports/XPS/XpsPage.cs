/*
 * Collects one XPS page: its markup stream, which Graphics writes into, and the fonts, images,
 * link targets and hyperlinks it uses. Fonts, images and targets are obtained from the document,
 * which shares them across pages; each page keeps its own set of the ones it uses. Attach moves
 * the markup into the document's file buffer and drops the in-memory stream, and Detach reads it
 * back. FixContent splices link targets and hyperlink areas into the markup, so it needs the
 * stream to be present. Cleanup releases everything.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Infragistics.Documents.Reports;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.XPS
{
	internal class XpsPage : IXpsPage
	{
		private XpsDocument _document;
		private float _width;
		private float _height;

		/// <summary>
		/// Holds the page markup while the page is detached. It is null between Attach and Detach
		/// and after Cleanup.
		/// </summary>
		private MemoryStream _stream;
		private Graphics _graphics;
		private Infragistics.Documents.Reports.Graphics.Image _thumbnail;

		/// <summary>
		/// These sets keep each font, image or target once per page, however often it is requested.
		/// </summary>
		private Utils.HashSet<Font> _fonts;
		private Utils.HashSet<Image> _images;
		private Utils.HashSet<Target> _targets;
		private List<Hyperlink> _hyperlinks;

		/// <summary>
		/// The most recently created hyperlink, which is the only one a new link area may merge
		/// into.
		/// </summary>
		private Hyperlink _hyperlink;
		/// <summary>
		/// Non-null exactly while the page content lives in the document's file buffer.
		/// </summary>
		private IMarker _marker;

		public XpsPage(XpsDocument document, float width, float height)
		{
			this._document = document;
			this._width = width;
			this._height = height;

			this._stream = new MemoryStream();

			this._fonts = new Utils.HashSet<Font>();
			this._images = new Utils.HashSet<Image>();
			this._targets = new Utils.HashSet<Target>();
			this._hyperlinks = new List<Hyperlink>();
			
			this._graphics = new Graphics(this);
		}

		public XpsDocument Document
		{
			get
			{
				return this._document;
			}
		}

		public List<Font> Fonts
		{
			get
			{
				return this._fonts.Items;
			}
		}

		public IXpsGraphics Graphics
		{
			get
			{
				return this._graphics;
			}
		}

		public float Height
		{
			get
			{
				return this._height;
			}
		}

		public List<Image> Images
		{
			get
			{
				return this._images.Items;
			}
		}

		public MemoryStream Stream
		{
			get
			{
				return this._stream;
			}
		}

		public List<Target> Targets
		{
			get
			{
				return this._targets.Items;
			}
		}

		public Infragistics.Documents.Reports.Graphics.Image Thumbnail
		{
			get
			{
				return this._thumbnail;
			}
		}

		public float Width
		{
			get
			{
				return this._width;
			}
		}

		public void Attach()
		{
			// Runs only when the document buffers pages and the page is not already attached. The
			// content is written as a length followed by the bytes, and the returned marker
			// locates it for Detach.
			if (this._document.FileBuffer != null && this._marker == null)
			{
				IWriter writer = this._document.FileBuffer.GetWriter();
				byte[] bytes = this._stream.ToArray();
				
				writer.WriteInt(bytes.Length);
				writer.WriteBlock(bytes);

				this._stream = null;

				this._marker = writer.Close();
			}
		}

		public void AttachThumbnail(Infragistics.Documents.Reports.Graphics.Image image)
		{
			this._thumbnail = image;
		}

		public void AddHyperlink(Rectangle rectangle, Action action)
		{
			// Only the last hyperlink is tried for merging. A non-mergeable area starts a new
			// hyperlink, and later areas then merge into that one instead.
			if (this._hyperlink == null || !this._hyperlink.TryMerge(rectangle, action))
			{
				this._hyperlink = new Hyperlink(rectangle, action);
				this._hyperlinks.Add(this._hyperlink);
			}
		}

		/// <summary>
		/// Drops all references, so the page can no longer be drawn on, attached or fixed
		/// afterwards.
		/// </summary>
		public void Cleanup()
		{
			this._stream = null;
			this._graphics = null;
			this._thumbnail = null;

			this._fonts = null;
			this._images = null;
			this._targets = null;
			this._hyperlinks = null;
		}

		public void Detach()
		{
			if (this._marker != null)
			{
				// Reads the length first and then the block, matching the order Attach wrote them.
				IReader reader = this._marker.FileBuffer.GetReader(this._marker);
			
				int length = reader.ReadInt();
				byte[] bytes = reader.ReadBlock(length);

				this._stream = new MemoryStream();
				this._stream.Write(bytes, 0, bytes.Length);
				this._marker = null;
			}
		}
		
		public void FixContent()
		{
			// With no targets and no links the markup stays unchanged.
			if (this._targets.Count == 0 && this._hyperlinks.Count == 0)
				return;

			MemoryStream stream = new MemoryStream();
			Writer writer = WriterFactory.CreateWriter(stream);

			// The generated elements are wrapped in two outer elements. The copy below skips the
			// wrapper's bytes at both ends.
			writer.StartElement("A");
			writer.StartElement("B");

			Infragistics.Documents.Reports.Graphics.Path path;

			// Each target becomes a named 1-by-1 square with a transparent stroke, which Goto
			// links can address by that name.
			foreach (Target element in this._targets.Items)
			{
				path = new Infragistics.Documents.Reports.Graphics.Path();
				path.MoveTo(element.X, element.Y);
				path.LineTo(element.X + 1, element.Y);
				path.LineTo(element.X + 1, element.Y + 1);
				path.LineTo(element.X, element.Y + 1);
				path.ClosePath();

				writer.StartElement("Path");
				writer.SetAttribute("Name", element.ResourceName());
				writer.SetAttribute("Data", Converter.ToString(path));
				writer.SetAttribute("Stroke", "#00000000");
				writer.SetAttribute("StrokeThickness", "1");
				writer.EndElement();
			}

			Rectangle rectangle;
			Action action;

			foreach (Hyperlink element in this._hyperlinks)
			{
				path = new Infragistics.Documents.Reports.Graphics.Path();
				rectangle = element.Rectangle;
				action = element.Action;

				path.MoveTo(rectangle.X, rectangle.Y);
				path.LineTo(rectangle.X + rectangle.Width, rectangle.Y);
                path.LineTo(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
				path.LineTo(rectangle.X, rectangle.Y + rectangle.Height);
				path.ClosePath();

				writer.StartElement("Path");

				// Goto links point to the target's name inside the fixed document. Any other
				// action type is cast to URIAction and uses its URI directly.
				if (action.Type == ActionType.Goto)
					writer.SetAttribute("FixedPage.NavigateUri", "../FixedDocument.fdoc#" + ((GotoAction)element.Action).Target.ResourceName());

				else
					writer.SetAttribute("FixedPage.NavigateUri", ((URIAction)element.Action).URI);

				writer.SetAttribute("Data", Converter.ToString(path));
				writer.SetAttribute("Fill", "#00000000");
				
				writer.EndElement();
			}

			writer.EndElement();
			writer.EndElement();

			writer.Flush();

			// The page's last 26 bytes are saved and then written again after the new elements, so
			// those elements land just before that tail.
			int length = 26;
			int position = (int)this._stream.Length - length;
			byte[] bytes = new byte[length];

			this._stream.Position = position;
			this._stream.Read(bytes, 0, length);

			this._stream.Position = position;
			// The copy starts at byte 12 and stops 13 bytes before the end of the generated
			// markup, so 500 generated bytes give 475 bytes copied.
			this._stream.Write(stream.ToArray(), 12, (int)stream.Length - 25);
			this._stream.Write(bytes, 0, length);
		}

		public Font GetFont(Infragistics.Documents.Reports.Graphics.Font font)
		{
			// The document returns its shared instance, so the same font object can appear in
			// several pages' sets.
			Font result = this._document.GetFont(font);

			if (!this._fonts.Contains(result))
				this._fonts.Add(result);

			return result;
		}

		public Image GetImage(Infragistics.Documents.Reports.Graphics.Image image, Color transparentColor)
		{
			Image result = this._document.GetImage(image, transparentColor);

			if (!this._images.Contains(result))
				this._images.Add(result);

			return result;
		}

		public Target GetTarget(float x, float y)
		{
			Target result = this._document.GetTarget(this, x, y);

			if (!this._targets.Contains(result))
				this._targets.Add(result);

			return result;
		}
	}
}
