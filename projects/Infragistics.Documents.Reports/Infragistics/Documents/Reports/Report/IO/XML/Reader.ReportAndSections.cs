/*
 * Builds report objects from an XML document by walking a shared forward-only reader node by node.
 * LoadReport dispatches on the root's children, LoadSections and LoadSection create sections and
 * their content, and per-element loaders such as LoadRotator, LoadQuickTableRow and LoadRectangle
 * each fill in one object. A loader reads scalar attributes first, then gathers styling values
 * from shorthand attributes and child elements into a PropertyCollection, and converts and applies
 * them once its end tag is reached. Element names map to short codes through per-element symbol
 * tables, where code 1 is the element's own name. A child loader stops at its own end tag, or
 * leaves an empty element untouched, so the caller's loop resumes from there. LoadResource also
 * fills the shared _resources table with decoded payloads keyed by Id.
 */
namespace Infragistics.Documents.Reports.Report.IO.XML 
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
	using System;
	using System.IO;
	using System.Xml;
    using Infragistics.Documents.Reports.Graphics;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Flow;
    using Infragistics.Documents.Reports.Report.Grid;
    using Infragistics.Documents.Reports.Report.List;
    using Infragistics.Documents.Reports.Report.QuickTable;
    using Infragistics.Documents.Reports.Report.QuickText;
    using Infragistics.Documents.Reports.Report.Section;
    using Infragistics.Documents.Reports.Report.Shapes;
	using Infragistics.Documents.Reports.Report.Text;
	using Infragistics.Documents.Reports.Report.Tree;
	using Infragistics.Documents.Reports.Utils;

	internal partial class Reader 
	{
        #region QuickTableImageCell

        /// <summary>
        /// Fills an image cell of a quick table. ColSpan, an optional transparent color and Alpha
        /// come straight from attributes, while alignment, borders, margins, paddings and
        /// background are gathered into a PropertyCollection and applied at the end.
        /// </summary>
        private void LoadQuickTableImageCell(IImageCell cell) {
			cell.ColSpan = GetAttribute("ColSpan", cell.ColSpan);

			// TransparentColor is set only when the attribute exists, so with a null fallback an
			// absent attribute leaves the cell's color alone and null is never passed to
			// SetTransparentColor.
			string transparentColor = GetAttribute("TransparentColor", (string)null);
			if (transparentColor != null) cell.SetTransparentColor(transparentColor);

			cell.Alpha = GetAttribute("Alpha", cell.Alpha);

			// Each style is seeded twice before any child is read: first from the shorthand
			// attribute, split into parts by Converter.Split, then by the overload that takes the
			// name as its second argument. Child elements later call that same overload with an
			// empty second argument, so attributes and nested elements all feed the same
			// collection.
			PropertyCollection properties = new PropertyCollection();
			LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", (string)null)));
			LoadAlignment("Alignment", "Alignment", properties);
			LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", (string)null)));
			LoadBorders("Borders", "Borders", properties);
			LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", (string)null)));
			LoadMargins("Margins", "Margins", properties);
			LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", (string)null)));
			LoadPaddings("Paddings", "Paddings", properties);
			LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", (string)null)));
			LoadBackground("Background", "Background", properties);

			// An empty element has no children and no separate end tag, so the loop is skipped and
			// the reader is not moved onto the next sibling.
			if (!_reader.IsEmptyElement) {
				bool inside = true;
				while (inside) {
					// When Next reports no further nodes, the method returns at once, before the
					// step that applies the gathered properties.
					if (!Next()) return;
					// Names not in the symbol table are ignored. Known names map to codes, where 1
					// is this element's own name and 2 to 6 select a style child.
					if (_quickTableImageCellSymbols.ContainsKey(_reader.Name)) {
						short s = _quickTableImageCellSymbols[_reader.Name];
						switch (_reader.NodeType) {
							case XmlNodeType.Element: {
								switch (s) {
									case 2: LoadAlignment("Alignment", "", properties); break;
									case 3: LoadBorders("Borders", "", properties); break;
									case 4: LoadMargins("Margins", "", properties); break;
									case 5: LoadPaddings("Paddings", "", properties); break;
									case 6: LoadBackground("Background", "", properties); break;
								}
								break;
							}
							case XmlNodeType.EndElement: {
								// Only the end tag with code 1 ends the loop. End tags of style
								// children carry other codes and change nothing.
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}

			// Each collected style is converted into its object here. The null checks below apply
			// a result only when it is non-null, so the cell keeps its current value otherwise.
			ContentAlignment alignment = GetContentAlignment("Alignment", properties);
			Borders borders = GetBorders("Borders", properties);
			Margins margins = GetMargins("Margins", properties);
			Paddings paddings = GetPaddings("Paddings", properties);
			Background background = GetBackground("Background", properties);

			if (alignment != null) cell.Alignment = alignment;
			if (borders != null) cell.Borders = borders;
			if (margins != null) cell.Margins = margins;
			if (paddings != null) cell.Paddings = paddings;
			if (background != null) cell.Background = background;
		}

		#endregion

        #region QuickTableRow

		/// <summary>
		/// Reads a quick table row: the height and keep flags come from attributes, then one child
		/// element per cell. Each cell is created on the row first, and its own loader reads the
		/// rest of that child element.
		/// </summary>
		private void LoadQuickTableRow(IQuickTableRow row) {
			// LoadHeight receives the row's current height.
			row.Height = LoadHeight(row.Height);
			row.KeepSolid = GetAttribute("KeepSolid", row.KeepSolid);
			row.KeepWithNext = GetAttribute("KeepWithNext", row.KeepWithNext);

			if (!_reader.IsEmptyElement) {
				bool inside = true;
				while (inside) {
					if (!Next()) return;
					if (_quickTableRowSymbols.ContainsKey(_reader.Name)) {
						short s = _quickTableRowSymbols[_reader.Name];
						switch (_reader.NodeType) {
							case XmlNodeType.Element: {
								switch (s) {
									// Code 2 creates a text cell from the Content attribute, code
									// 3 an image cell and code 4 a container cell. Cells are added
									// in the order their elements appear.
									case 2: LoadQuickTableTextCell(row.AddCell(GetAttribute("Content", (string)null))); break;
									case 3:
										// The image is built from the Source attribute plus a
										// converter and a compressor, each parsed from a split
										// attribute string. This happens before the cell exists,
										// because AddCell takes the finished image.
										string source = GetAttribute("Source", (string)null);
										ImageConverter converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", (string)null)));
										ImageCompressor compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", (string)null)));
										Image image = GetImage(source, converter, compressor);
										LoadQuickTableImageCell(row.AddCell(image));
										break;
									case 4: LoadQuickTableContainerCell(row.AddCell()); break;
								}
								break;
							}
							case XmlNodeType.EndElement: {
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}
		}

		#endregion
		#region QuickTableTextCell

		/// <summary>
		/// Fills a quick table text cell. Besides the box styles of an image cell, it also collects
		/// Font and Brush, giving seven style entries with child codes 2 to 8.
		/// </summary>
		private void LoadQuickTableTextCell(ITextCell cell) 
		{
			PropertyCollection properties = new PropertyCollection();

            // ColSpan, Indent and Interval each pass the cell's current value to GetAttribute as
            // the fallback.
            cell.ColSpan = GetAttribute("ColSpan", cell.ColSpan);
            cell.Indent = GetAttribute("Indent", cell.Indent);
            cell.Interval = GetAttribute("Interval", cell.Interval);

            LoadFont("Font", properties, Converter.Split(GetAttribute("Font", (string)null)));
            LoadFont("Font", "Font", properties);
            LoadBrush("Brush", properties, Converter.Split(GetAttribute("Brush", (string)null)));
            LoadBrush("Brush", "Brush", properties);
            LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", (string)null)));
            LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", (string)null)));
            LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", (string)null)));
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", (string)null)));
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", (string)null)));
            LoadBackground("Background", "Background", properties);

			if (!_reader.IsEmptyElement) 
			{
				bool inside = true;
				while (inside) 
				{
					if (!Next()) return;
					if (_quickTableTextCellSymbols.ContainsKey(_reader.Name)) 
					{
						short s = _quickTableTextCellSymbols[_reader.Name];
						switch (_reader.NodeType) 
						{
							case XmlNodeType.Element: 
							{
								switch (s) 
								{
									case 2: LoadFont("Font", "", properties); break;
									case 3: LoadBrush("Brush", "", properties); break;
									case 4: LoadAlignment("Alignment", "", properties); break;
									case 5: LoadBorders("Borders", "", properties); break;
									case 6: LoadMargins("Margins", "", properties); break;
                                    case 7: LoadPaddings("Paddings", "", properties); break;
									case 8: LoadBackground("Background", "", properties); break;
								}
								break;
							}
							case XmlNodeType.EndElement: 
							{
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}

            // After the end tag, each collected style is converted and assigned only when the
            // result is non-null, so styles that yield null leave the cell's current values in
            // place.
            Font font = GetFont("Font", properties);
            Brush brush = GetBrush("Brush", properties);
			ContentAlignment alignment = GetContentAlignment("Alignment", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (font != null) cell.Font = font;
            if (brush != null) cell.Brush = brush;
			if (alignment != null) cell.Alignment = alignment;
            if (borders != null) cell.Borders = borders;
            if (margins != null) cell.Margins = margins;
            if (paddings != null) cell.Paddings = paddings;
            if (background != null) cell.Background = background;
		}

		#endregion

        #region QuickText

		/// <summary>
		/// Fills a quick text. Indent, Interval and KeepSolid come from attributes, and Font,
		/// Brush, Alignment and Margins are gathered from attributes and from child elements with
		/// codes 2 to 5.
		/// </summary>
		private void LoadQuickText(IQuickText text) 
		{
			PropertyCollection properties = new PropertyCollection();

			text.Indent = GetAttribute("Indent", text.Indent);
			text.Interval = GetAttribute("Interval", text.Interval);
			text.KeepSolid = GetAttribute("KeepSolid", text.KeepSolid);

			LoadFont("Font", properties, Converter.Split(GetAttribute("Font", (string)null)));
			LoadFont("Font", "Font", properties);
			LoadBrush("Brush", properties, Converter.Split(GetAttribute("Brush", (string)null)));
			LoadBrush("Brush", "Brush", properties);
			LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", (string)null)));
			LoadAlignment("Alignment", "Alignment", properties);
			LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", (string)null)));
			LoadMargins("Margins", "Margins", properties);

			if (!_reader.IsEmptyElement) 
			{
				bool inside = true;
				while (inside) 
				{
					if (!Next()) return;
					if (_quickTextSymbols.ContainsKey(_reader.Name)) 
					{
						short s = _quickTextSymbols[_reader.Name];
						switch (_reader.NodeType) 
						{
							case XmlNodeType.Element: 
							{
								switch (s) 
								{
									case 2: LoadFont("Font", "", properties); break;
									case 3: LoadBrush("Brush", "", properties); break;
									case 4: LoadAlignment("Alignment", "", properties); break;
									case 5: LoadMargins("Margins", "", properties); break;
								}
								break;
							}
							case XmlNodeType.EndElement: 
							{
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}
            Font font = GetFont("Font", properties);
            Brush brush = GetBrush("Brush", properties);
            // Quick text alignment is read with GetTextAlignment and yields a TextAlignment, not
            // the ContentAlignment that cells and rotators use.
            TextAlignment alignment = GetTextAlignment("Alignment", properties);
            Margins margins = GetMargins("Margins", properties);
            
            if (font != null) text.Font = font;
            if (brush != null) text.Brush = brush;
            if (alignment != null) text.Alignment = alignment;
            if (margins != null) text.Margins = margins;
		}

		#endregion

        #region Range

		/// <summary>
		/// Start falls back to 1 and End to -1, not to the range's current values. For example, an
		/// element with only End="5" gives Start 1 and End 5.
		/// </summary>
		private void LoadRange(IRange range) {
			range.Start = GetAttribute("Start", 1);
			range.End = GetAttribute("End", -1);
		}

		#endregion

        #region Rectangle

        /// <summary>
        /// X, Y, Width, Height, Radius and Angle each fall back to 0 rather than to the rectangle's
        /// current values. An element with only Width="10" therefore sets the other five to 0.
        /// </summary>
        private void LoadRectangle(IRectangle rectangle) {
			rectangle.X = GetAttribute("X", 0F);
			rectangle.Y = GetAttribute("Y", 0F);
			rectangle.Width = GetAttribute("Width", 0F);
			rectangle.Height = GetAttribute("Height", 0F);
			rectangle.Radius = GetAttribute("Radius", 0F);
			rectangle.Angle = GetAttribute("Angle", 0F);

			PropertyCollection properties = new PropertyCollection();
			// Pen and Brush are the only collected styles here, read from attributes and from
			// child codes 2 and 3.
			LoadPen("Pen", properties, Converter.Split(GetAttribute("Pen", (string)null)));
			LoadPen("Pen", "Pen", properties);
			LoadBrush("Brush", properties, Converter.Split(GetAttribute("Brush", (string)null)));
			LoadBrush("Brush", "Brush", properties);

			if (!_reader.IsEmptyElement) {
				bool inside = true;
				while (inside) {
					if (!Next()) return;
					if (_rectangleSymbols.ContainsKey(_reader.Name)) {
						short s = _rectangleSymbols[_reader.Name];
						switch (_reader.NodeType) {
							case XmlNodeType.Element: {
								switch (s) {
									case 2: LoadPen("Pen", "", properties); break;
									case 3: LoadBrush("Brush", "", properties); break;
								}
								break;
							}
							case XmlNodeType.EndElement: {
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}

			// Unlike the other loaders here, Pen and Brush are assigned without a null check.
			// Whatever GetPen and GetBrush return replaces the rectangle's current values.
			rectangle.Pen = GetPen("Pen", properties);
			rectangle.Brush = GetBrush("Brush", properties);
		}
		#endregion

        #region Report

        /// <summary>
        /// Reads the report root. Codes 2 to 13 are each handed to a dedicated loader, and the loop
        /// ends only by returning, either at the root's end tag (code 1) or when Next finds no more
        /// nodes.
        /// </summary>
        private void LoadReport() {
			if (_reader.IsEmptyElement) return;

			while (true) {
				if (!Next()) return;
				if (_reportSymbols.ContainsKey(_reader.Name)) {
					short name = _reportSymbols[_reader.Name];
					switch (_reader.NodeType) {
						case XmlNodeType.Element: {
							switch (name) {
								case 2: LoadInfo(_report.Info); break;
								case 3: LoadPreferences(_report.Preferences); break;
								case 4: LoadAttachments(); break;
								case 5: LoadResources(); break;
								case 6: LoadColors(); break;
								case 7: LoadPens(); break;
								case 8: LoadBrushes(); break;
								case 9: LoadFonts(); break;
								case 10: LoadStyles(); break;
								case 11: LoadPatterns() ; break;
								case 12: LoadBookmarks(); break;
								case 13: LoadSections(); break;
							}
							break;
						}
						case XmlNodeType.EndElement: {
							if (name == 1) return;
							break;
						}
					}
				}
			}
        }
		#endregion

		/// <summary>
		/// Reads one resource element and stores its payload in _resources under its Id. An empty
		/// element returns before the Id check and registers nothing.
		/// </summary>
		private void LoadResource(ResourceType type) 
		{
			if (_reader.IsEmptyElement) return;
			string id = GetAttribute("Id", (string)null);
			// The Id must be present, non-empty and not already used by an earlier resource.
			// Otherwise an ArgumentException naming Id stops the load.
			if (String.IsNullOrEmpty(id) || _resources.ContainsKey(id)) throw new ArgumentException("Id");
			MemoryStream deflated = new MemoryStream();
			// The Base64 text is decoded in chunks of up to 100000 bytes. A 250000-byte payload
			// takes reads of 100000, 100000 and 50000 bytes, and a read returning 0 writes
			// nothing.
			byte[] buf = new byte[100000];
			string name = type.ToString();
			// The loop runs while the reader stays on an element named like the ResourceType value
			// (Font, Image or Metafile), so the element name has to match that enum name for its
			// payload to be read.
			while (!_reader.EOF && _reader.Name == name) 
			{
				int count = _reader.ReadBase64(buf, 0, buf.Length);
				if (count > 0) deflated.Write(buf, 0, count);
			}
            // Font and metafile payloads are inflated here, and image payloads are kept as read.
            // The stream is rewound first because the writes above leave it at its end.
            if (type != ResourceType.Image) {
                deflated.Position = 0L;
                deflated = Utils.FlateCompressor.Inflate(deflated);
            }
			// ToArray copies the whole stream content, whatever its Position.
			_resources.Add(id, deflated.ToArray());
		}

        #region Resources
        /// <summary>
        /// Dispatches resource children: code 2 loads a font, 3 an image and 4 a metafile, all
        /// through LoadResource. It returns at its own end tag or when the input runs out.
        /// </summary>
        private void LoadResources() {
			if (_reader.IsEmptyElement) return;

			while (true) {
				if (!Next()) return;
				if (_resourcesSymbols.ContainsKey(_reader.Name)) {
					short name = _resourcesSymbols[_reader.Name];
					switch (_reader.NodeType) {
						case XmlNodeType.Element: {
							switch (name) {
								case 2: LoadResource(ResourceType.Font); break;
								case 3: LoadResource(ResourceType.Image); break;
								case 4: LoadResource(ResourceType.Metafile); break;
							}
							break;
						}
						case XmlNodeType.EndElement: {
							if (name == 1) return;
							break;
						}
					}
				}
			}
        }
		#endregion

        #region Rotator

        /// <summary>
        /// Reads a rotator: size and Backward from attributes, box styles collected as in the
        /// cells, and any mix of content children. Each content child is created on the rotator and
        /// then passed to its own loader, in the order the elements appear.
        /// </summary>
        private void LoadRotator(IRotator rotator) {
			PropertyCollection properties = new PropertyCollection();

			// Width and height go through LoadWidth and LoadHeight with the rotator's current
			// values passed in, like the row height in LoadQuickTableRow.
			rotator.Width = LoadWidth(rotator.Width);
			rotator.Height = LoadHeight(rotator.Height);
			rotator.Backward = GetAttribute("Backward", rotator.Backward);

			LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", (string)null)));
			LoadAlignment("Alignment", "Alignment", properties);
			LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", (string)null)));
			LoadBorders("Borders", "Borders", properties);
			LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", (string)null)));
			LoadMargins("Margins", "Margins", properties);
			LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", (string)null)));
			LoadPaddings("Paddings", "Paddings", properties);
			LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", (string)null)));
			LoadBackground("Background", "Background", properties);

			if (!_reader.IsEmptyElement) {
				bool inside = true;
				while (inside) {
					if (!Next()) return;
					if (_rotatorSymbols.ContainsKey(_reader.Name)) {
						short s = _rotatorSymbols[_reader.Name];
						switch (_reader.NodeType) {
							case XmlNodeType.Element: {
								switch (s) {
									case 2: LoadAlignment("Alignment", "", properties); break;
									case 3: LoadBorders("Borders", "", properties); break;
									case 4: LoadMargins("Margins", "", properties); break;
									case 5: LoadPaddings("Paddings", "", properties); break;

									case 6: LoadBackground("Background", "", properties); break;
									// Codes 7 to 26 add content. Quick text, images and metafiles
									// are built from attributes before their loaders run, because
									// the Add methods take that content as an argument.
									case 7: LoadQuickText(rotator.AddQuickText(GetAttribute("Content", (string)null))); break;
									case 8:
										string source = GetAttribute("Source", (string)null);
										ImageConverter converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", (string)null)));
										ImageCompressor compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", (string)null)));
										Image image = GetImage(source, converter, compressor);
										LoadQuickImage(rotator.AddQuickImage(image));
										break;
									case 9: LoadQuickList(rotator.AddQuickList()); break;
									case 10: LoadQuickTable(rotator.AddQuickTable()); break;
									case 11: LoadText(rotator.AddText()); break;
									case 12:
										source = GetAttribute("Source", (string)null);
										converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", (string)null)));
										compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", (string)null)));
										image = GetImage(source, converter, compressor);
										LoadImage(rotator.AddImage(image));
										break;
									case 13: LoadMetafile(rotator.AddMetafile(GetMetafile(GetAttribute("Source", (string)null)))); break;
									case 14: LoadRule(rotator.AddRule()); break;
									case 15: LoadGap(rotator.AddGap()); break;
									case 16: LoadBand(rotator.AddBand()); break;
									case 17: LoadTable(rotator.AddTable()); break;
									case 18: LoadGrid(rotator.AddGrid()); break;
									case 19: LoadFlow(rotator.AddFlow()); break;
									case 20: LoadList(rotator.AddList()); break;
									case 21: LoadTree(rotator.AddTree()); break;
									case 22: LoadSite(rotator.AddSite()); break;
									case 23: LoadCanvas(rotator.AddCanvas()); break;

									case 24: LoadContainer(rotator.AddContainer(GetAttribute("Name", (string)null))); break;
									// A condition refers to a container by name, looked up in
									// _containers, so that name must be present there when this
									// element is read. Fit falls back to false.
									case 25: LoadCondition(rotator.AddCondition(_containers[GetAttribute("Container", (string)null)],
										GetAttribute("Fit", false))); break;
									case 26: LoadStretcher(rotator.AddStretcher()); break;
								}
								break;
							}
							case XmlNodeType.EndElement: {
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}

			// Box styles are applied only after all content children are read, and each only when
			// it is non-null.
			ContentAlignment alignment = GetContentAlignment("Alignment", properties);
			Borders borders = GetBorders("Borders", properties);
			Margins margins = GetMargins("Margins", properties);
			Paddings paddings = GetPaddings("Paddings", properties);
			Background background = GetBackground("Background", properties);

			if (alignment != null) rotator.Alignment = alignment;
			if (borders != null) rotator.Borders = borders;
			if (margins != null) rotator.Margins = margins;
			if (paddings != null) rotator.Paddings = paddings;
			if (background != null) rotator.Background = background;
		}
		#endregion

        #region Rule

        /// <summary>
        /// Reads a rule: a pen and vertical margins. Only the margins can also come from a child
        /// element (code 2).
        /// </summary>
        private void LoadRule(IRule rule) {
			PropertyCollection properties = new PropertyCollection();

            // The pen goes through the overload with an empty second argument, once. No Pen
            // attribute is split and no child element adds to it.
            LoadPen("Pen", "", properties);
			LoadVerticalMargins("Margins", properties, Converter.Split(GetAttribute("Margins", (string)null)));
			LoadVerticalMargins("Margins", "Margins", properties);

			if (!_reader.IsEmptyElement) {
				bool inside = true;
				while (inside) {
					if (!Next()) return;
					if (_ruleSymbols.ContainsKey(_reader.Name)) {
						short s = _ruleSymbols[_reader.Name];
						switch (_reader.NodeType) {
							case XmlNodeType.Element: {
								if (s == 2) LoadVerticalMargins("Margins", "", properties);
								break;
							}
							case XmlNodeType.EndElement: {
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}

            Pen pen = GetPen("Pen", properties);
            VerticalMargins margins = GetVerticalMargins("Margins", properties);

			if (pen != null) rule.Pen = pen;
			if (margins != null) rule.Margins = margins;
		}
		#endregion

        #region Section

        /// <summary>
        /// Adds a new section to the report, then reads it: flip and orientation, page styles,
        /// numbering, headers, footers, stationery, decorations, pages, segments and content. Each
        /// part is added to the section in the order its child appears.
        /// </summary>
        private void LoadSection() {
			ISection section = _report.AddSection();
			section.Flip = GetAttribute("Flip", false);
			// PageOrientation is parsed case-sensitively by Enum.Parse, with "Portrait" as the
			// fallback text. A value that is not exactly a member name throws ArgumentException.
			section.PageOrientation = (PageOrientation)Enum.Parse(typeof(PageOrientation),
				GetAttribute("PageOrientation", "Portrait"), false);

			PropertyCollection properties = new PropertyCollection();

			// Page styles are stored under Page-prefixed keys. Spacings go through LoadMargins
			// under the PageSpacings key.
			LoadPageSize("PageSize", properties, Converter.Split(GetAttribute("PageSize", (string)null)));
			LoadPageSize("PageSize", "PageSize", properties);
			LoadAlignment("PageAlignment", properties, Converter.Split(GetAttribute("PageAlignment", (string)null)));
			LoadAlignment("PageAlignment", "PageAlignment", properties);
			LoadBorders("PageBorders", properties, Converter.Split(GetAttribute("PageBorders", (string)null)));
			LoadBorders("PageBorders", "PageBorders", properties);
			LoadMargins("PageSpacings", properties, Converter.Split(GetAttribute("PageSpacings", (string)null)));
			LoadMargins("PageSpacings", "PageSpacings", properties);
			LoadPaddings("PagePaddings", properties, Converter.Split(GetAttribute("PagePaddings", (string)null)));
			LoadPaddings("PagePaddings", "PagePaddings", properties);
			LoadBackground("PageBackground", properties, Converter.Split(GetAttribute("PageBackground", (string)null)));
			LoadBackground("PageBackground", "PageBackground", properties);

            if (!_reader.IsEmptyElement) {
				bool inside = true;
				while (inside) {
					if (!Next()) return;
					if (_sectionSymbols.ContainsKey(_reader.Name)) {
						short s = _sectionSymbols[_reader.Name];
						switch (_reader.NodeType) {
							case XmlNodeType.Element: {
								switch (s) {
									case 2: LoadPageSize("PageSize", "", properties); break;
									case 3: LoadAlignment("PageAlignment", "", properties); break;
									case 4: LoadBorders("PageBorders", "", properties); break;
									case 5: LoadMargins("PageSpacings", "", properties); break;
									case 6: LoadPaddings("PagePaddings", "", properties); break;
									case 7: LoadBackground("PageBackground", "", properties); break;

                                    // Numbering children replace the section's numbering with what
                                    // their loaders return, so a later one overrides an earlier
                                    // one.
                                    case 8: section.PageNumbering = LoadPageNumbering(); break;
									case 9: section.LineNumbering = LoadLineNumbering(); break;
									case 10: LoadHeader(section.AddHeader()); break;
									case 11: LoadFooter(section.AddFooter()); break;
									case 12: LoadStationery(section.AddStationery()); break;
									case 13: LoadDecoration(section.AddDecoration()); break;
									// The page styles collected so far are pushed to the section
									// before each page is added, so they are on the section when
									// AddPage runs.
									case 14: UpdateProperties(section, properties); LoadPage(section.AddPage()); break;
									case 15: LoadSegment(section.AddSegment()); break;

									case 16: LoadQuickText(section.AddQuickText(GetAttribute("Content", (string)null))); break;
									case 17: 
										string source = GetAttribute("Source", (string)null);
										ImageConverter converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", (string)null)));
										ImageCompressor compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", (string)null)));
										Image image = GetImage(source, converter, compressor);
										LoadQuickImage(section.AddQuickImage(image));
										break;
									case 18: LoadQuickList(section.AddQuickList()); break;
									case 19: LoadQuickTable(section.AddQuickTable()); break;
									case 20: LoadText(section.AddText()); break;
									case 21:
										source = GetAttribute("Source", (string)null);
										converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", (string)null)));
										compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", (string)null)));
										image = GetImage(source, converter, compressor);
										LoadImage(section.AddImage(image));
										break;
									case 22: LoadMetafile(section.AddMetafile(GetMetafile(GetAttribute("Source", (string)null)))); break;
									case 23: LoadRule(section.AddRule()); break;
									case 24: LoadGap(section.AddGap()); break;
									case 25: LoadGroup(section.AddGroup()); break;
									case 26: LoadChain(section.AddChain()); break;
									case 27: LoadBand(section.AddBand()); break;
									case 28: LoadTable(section.AddTable()); break;
									case 29: LoadGrid(section.AddGrid()); break;
									case 30: LoadFlow(section.AddFlow()); break;
									case 31: LoadList(section.AddList()); break;
									case 32: LoadTree(section.AddTree()); break;
									case 33: LoadSite(section.AddSite()); break;
									case 34: LoadCanvas(section.AddCanvas()); break;

									case 35: LoadRotator(section.AddRotator()); break;
									case 36: LoadContainer(section.AddContainer(GetAttribute("Name", (string)null))); break;
									case 37: LoadCondition(section.AddCondition(_containers[GetAttribute("Container", (string)null)],
										GetAttribute("Fit", false))); break;
									case 38: LoadStretcher(section.AddStretcher()); break;
									// A page break has no content of its own, so nothing more is
									// read for it.
									case 39: section.AddPageBreak(); break;

									case 40: LoadTOC(section.AddTOC()); break;
									case 41: LoadIndex(section.AddIndex()); break;
								}
								break;
							}
							case XmlNodeType.EndElement: {
								if (s == 1) inside = false;
								break;
							}
						}
					}
				}
			}

			// A final update applies style children that follow the last page, or all of them when
			// the section has no page child.
			UpdateProperties(section, properties);
		}
		#endregion

        #region Sections

        /// <summary>
        /// Reads the sections list and calls LoadSection once for each child with code 2. Each call
        /// adds one section to the report.
        /// </summary>
        private void LoadSections() {
			if (_reader.IsEmptyElement) return;

			while (true) {
				if (!Next()) return;
				if (_sectionsSymbols.ContainsKey(_reader.Name)) {
					short name = _sectionsSymbols[_reader.Name];
					switch (_reader.NodeType) {
						case XmlNodeType.Element: {
							// LoadSection returns at the section's end tag, so this loop resumes
							// with the next sibling.
							if (name == 2) LoadSection();
							break;
						}
						case XmlNodeType.EndElement: {
							if (name == 1) return;
							break;
						}
					}
				}
			}
        }
		#endregion
	}
}
