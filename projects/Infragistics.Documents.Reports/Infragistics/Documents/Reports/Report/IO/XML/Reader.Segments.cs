/*
 * Reads report markup from XML into the report model, here for segments, segment headers and
 * footers, sites, stationery and stretchers. Each Load method first reads the current element's
 * attributes. Unless the element is empty, it then steps through child nodes with Next, maps each
 * node name to a short code through a per-context symbol table, creates the child through the
 * parent's Add method and hands it to the matching Load method, which consumes that child's
 * subtree. Alignment, borders, margins, paddings and background are gathered into a local
 * PropertyCollection from a shorthand attribute, then dotted attributes, then child elements. Only
 * at the end are they built and assigned to the target. The loop ends on the end tag whose code is
 * 1, or returns at once when Next reports no more nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Segment;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Utils;


namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;


	internal partial class Reader
	{
        /// <summary>
        /// Expects the reader on a Segment start tag. It returns with the reader on that segment's
        /// end tag, or still on the element if it is self-closing, so the caller's loop can go on
        /// with the next sibling. Nested segments recurse through this same method.
        /// </summary>
        private void LoadSegment(ISegment segment)
		{
			// Attributes must be read now, while the reader is still on the Segment element. Once
			// Next moves to a child node, the segment's own attributes can no longer be reached.
			// The current Stretch is passed as the default value.
			segment.Stretch = this.GetAttribute("Stretch", segment.Stretch);

			// Collects layout values under category-prefixed keys such as "Margins.Left". Later
			// sources write the same keys after earlier ones: first the shorthand attribute, then
			// dotted attributes such as Margins.Left, then child elements.
			PropertyCollection properties = new PropertyCollection();

			// Alignment attribute
			Reader.LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", null)));

			// Alignment element
			this.LoadAlignment("Alignment", "Alignment", properties);


			// Borders attribute
			this.LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", null)));

			// Borders element
			this.LoadBorders("Borders", "Borders", properties);


			// Margins attribute
			Reader.LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", null)));

			// Margins element
			this.LoadMargins("Margins", "Margins", properties);


			// Paddings attribute
			Reader.LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", null)));

			// Paddings element
			this.LoadPaddings("Paddings", "Paddings", properties);


			// Background attribute
			this.LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", null)));

			// Background element
			this.LoadBackground("Background", "Background", properties);


			// A self-closing element has no children and no end tag. Entering the loop would read
			// the following siblings as if they were this segment's children.
			if (!this._reader.IsEmptyElement)
			{
				// Cleared only when this segment's own end tag is met. This lets the nested switch
				// statements, whose break only leaves the switch, end the while loop.
				bool more = true;
				while (more)
				{
					// If Next reports nothing more, the method returns here and skips the final
					// assignments. Layout values gathered so far are then never applied to the
					// segment.
					if (!this.Next()) return;

                    // Nodes whose names are not keys of _segmentSymbols are passed over by this
                    // loop.
                    if (Reader._segmentSymbols.ContainsKey(this._reader.Name))
                    {
                        // The code picks the branch for both start and end tags. Code 1 stands for
                        // a nested Segment on a start tag and for this segment's close on an end
                        // tag.
                        short c = Reader._segmentSymbols[this._reader.Name];

                        // Only Element and EndElement nodes are acted on; text, comments and other
                        // node types fall through.
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (c)
                                {
                                    // The nested call reads through to the child's own end tag.
                                    // The outer loop therefore never sees that Segment end tag and
                                    // does not stop early.
                                    case 1: // Segment
                                        this.LoadSegment(segment.AddSegment());
                                        break;
                                    case 2: // SegmentHeader
                                        this.LoadSegmentHeader(segment.AddHeader());
                                        break;
                                    case 3: // SegmentFooter
                                        this.LoadSegmentFooter(segment.AddFooter());
                                        break;
                                    case 4: // Alignment
                                        // With an empty path, the attributes are read from the
                                        // Alignment child element itself rather than from dotted
                                        // names on the segment. They write into the same
                                        // properties collection as the attribute forms.
                                        this.LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 5: // Borders
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 6: // Margins
                                        // For margins, an empty path means a child element such as
                                        // <Margins Left="5" Vertical="2"/> sets Margins.Left to 5
                                        // and Margins.Top and Margins.Bottom to 2.
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 7: // Paddings
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 8: // Background
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 9: // QuickText
                                        // Content is taken from the QuickText element before it is
                                        // added. LoadQuickText then reads the rest of the element.
                                        this.LoadQuickText(segment.AddQuickText(this.GetAttribute("Content", null)));
                                        break;
                                    case 10: // QuickImage
                                        {
                                            // The image is built from Source, Converter and
                                            // Compressor before it is added, because AddQuickImage
                                            // needs the Image. LoadQuickImage then only sets the
                                            // remaining properties.
                                            string source = this.GetAttribute("Source", null);
                                            // The Converter and Compressor attribute strings are
                                            // split into parts, and each split result goes to a
                                            // static factory that builds the matching object.
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadQuickImage(segment.AddQuickImage(image));
                                        }
                                        break;
                                    case 11: // QuickList
                                        this.LoadQuickList(segment.AddQuickList());
                                        break;
                                    case 12: // QuickTable
                                        this.LoadQuickTable(segment.AddQuickTable());
                                        break;
                                    case 13: // Text
                                        this.LoadText(segment.AddText());
                                        break;
                                    case 14: // Image
                                        {
                                            // Same image construction as QuickImage, but the
                                            // result goes through AddImage and LoadImage.
                                            string source = this.GetAttribute("Source", null);
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(segment.AddImage(image));
                                        }
                                        break;
                                    case 15: // Metafile
                                        // The metafile is fetched by its Source attribute and
                                        // passed to AddMetafile before LoadMetafile reads the
                                        // element.
                                        this.LoadMetafile(segment.AddMetafile(this.GetMetafile(this.GetAttribute("Source", null))));
                                        break;
                                    case 16: // Rule
                                        this.LoadRule(segment.AddRule());
                                        break;
                                    case 17: // Gap
                                        this.LoadGap(segment.AddGap());
                                        break;
                                    case 18: // Group
                                        this.LoadGroup(segment.AddGroup());
                                        break;
                                    case 19: // Band
                                        this.LoadBand(segment.AddBand());
                                        break;
                                    case 20: // Chain
                                        this.LoadChain(segment.AddChain());
                                        break;
                                    case 21: // Table
                                        this.LoadTable(segment.AddTable());
                                        break;
                                    case 22: // Grid
                                        this.LoadGrid(segment.AddGrid());
                                        break;
                                    case 23: // Flow
                                        this.LoadFlow(segment.AddFlow());
                                        break;
                                    case 24: // List
                                        this.LoadList(segment.AddList());
                                        break;
                                    case 25: // Tree
                                        this.LoadTree(segment.AddTree());
                                        break;
                                    case 26: // Site
                                        this.LoadSite(segment.AddSite());
                                        break;
                                    case 27: // Canvas
                                        this.LoadCanvas(segment.AddCanvas());
                                        break;
                                    case 28: // Rotator
                                        this.LoadRotator(segment.AddRotator());
                                        break;
                                    case 29: // Container
                                        // The Name attribute is given to AddContainer when the
                                        // container is created.
                                        this.LoadContainer(segment.AddContainer(this.GetAttribute("Name", null)));
                                        break;
                                    case 30: // Condition
                                        // The container is looked up in _containers by the
                                        // Container attribute's value. Fit is read as a bool with
                                        // false as its default.
                                        this.LoadCondition(segment.AddCondition(this._containers[this.GetAttribute("Container", null)], this.GetAttribute("Fit", false)));
                                        break;
                                    case 31: // Stretcher
                                        // The Stretcher element has no child loop. If it has an
                                        // end tag, this loop meets it with code 31 and ignores it
                                        // on the EndElement branch.
                                        this.LoadStretcher(segment.AddStretcher());
                                        break;
                                    case 32: // Dummy
                                        // Dummy and PageBreak are added with no attributes read
                                        // and no child handling. As with Stretcher, their end tags
                                        // carry codes other than 1 and are ignored below.
                                        segment.AddDummy();
                                        break;
                                    case 33: // PageBreak
                                        segment.AddPageBreak();
                                        break;
                                    case 34: // TOC
                                        this.LoadTOC(segment.AddTOC());
                                        break;
                                    case 35: // Index
                                        this.LoadIndex(segment.AddIndex());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Only code 1 ends the loop. End tags of other listed elements
                                // reach here only when the child method leaves them unread, and
                                // they are skipped.
                                if (c == 1) // Segment
                                    more = false;
                                break;
                        }
                    }
                }
			}

			// Alignment element
			ContentAlignment al = Reader.GetContentAlignment("Alignment", properties);

			// Borders element
			Borders bo = this.GetBorders("Borders", properties);

			// Margins element
			Margins mg = Reader.GetMargins("Margins", properties);

			// Paddings element
			Paddings pd = Reader.GetPaddings("Paddings", properties);

			// Background element
			Background bg = this.GetBackground("Background", properties);


			// Each built value is assigned only when it is non-null. A null result leaves the
			// segment's existing value unchanged.
			if (al != null) segment.Alignment = al;
			if (bo != null) segment.Borders = bo;
			if (mg != null) segment.Margins = mg;
			if (pd != null) segment.Paddings = pd;
			if (bg != null) segment.Background = bg;
		}

		/// <summary>
		/// Reads a SegmentFooter element into footer. The attribute phase, the child loop and the
		/// final assignment work as in LoadSegment, but with its own symbol table and codes.
		/// </summary>
		private void LoadSegmentFooter(ISegmentFooter footer)
		{
			// The Layout attribute defaults to "Vertical" and is parsed case-sensitively, since
			// ignoreCase is false. A string that names no Layout member makes Enum.Parse throw
			// ArgumentException.
			footer.Layout = (Layout)Enum.Parse(typeof(Layout), this.GetAttribute("Layout", "Vertical"), false);
			footer.Repeat = this.GetAttribute("Repeat", footer.Repeat);
			// LoadHeight receives the footer's current Height and returns the value to store.
			footer.Height = this.LoadHeight(footer.Height);

			PropertyCollection properties = new PropertyCollection();

			// Alignment attribute
			Reader.LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", null)));

			// Alignment element
			this.LoadAlignment("Alignment", "Alignment", properties);


			// Borders attribute
			this.LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", null)));

			// Borders element
			this.LoadBorders("Borders", "Borders", properties);


			// Margins attribute
			Reader.LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", null)));

			// Margins element
			this.LoadMargins("Margins", "Margins", properties);


			// Paddings attribute
			Reader.LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", null)));

			// Paddings element
			this.LoadPaddings("Paddings", "Paddings", properties);


			// Background attribute
			this.LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", null)));

			// Background element
			this.LoadBackground("Background", "Background", properties);


			// A self-closing footer is done once its attributes are read.
			if (!this._reader.IsEmptyElement)
			{
				bool more = true;
				while (more)
				{
					// If Next reports nothing more, the method returns before the layout values
					// below are applied.
					if (!this.Next()) return;

                    // Uses _segmentFooterSymbols, so a name is recognised here only if that table
                    // holds it.
                    if (Reader._segmentFooterSymbols.ContainsKey(this._reader.Name))
                    {
                        short c = Reader._segmentFooterSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (c)
                                {
                                    // In this table code 1 is the footer's own name and is handled
                                    // only on the EndElement branch, so element codes start at 2.
                                    // This switch has no branches for nested segments, chains,
                                    // conditions, stretchers, dummies, page breaks, TOC or index.
                                    case 2: // Alignment
                                        this.LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 3: // Borders
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 4: // Margins
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 5: // Paddings
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 6: // Background
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 7: // QuickText
                                        // QuickText content is taken from the Content attribute
                                        // before the element's other settings are loaded.
                                        this.LoadQuickText(footer.AddQuickText(this.GetAttribute("Content", null)));
                                        break;
                                    case 8: // QuickImage
                                        {
                                            string source = this.GetAttribute("Source", null);
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            // Source, Converter and Compressor are read while
                                            // still on the QuickImage element, so the image exists
                                            // before AddQuickImage is called.
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadQuickImage(footer.AddQuickImage(image));
                                        }
                                        break;
                                    case 9: // QuickList
                                        this.LoadQuickList(footer.AddQuickList());
                                        break;
                                    case 10: // QuickTable
                                        this.LoadQuickTable(footer.AddQuickTable());
                                        break;
                                    case 11: // Text
                                        this.LoadText(footer.AddText());
                                        break;
                                    case 12: // Image
                                        {
                                            string source = this.GetAttribute("Source", null);
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(footer.AddImage(image));
                                        }
                                        break;
                                    case 13: // Metafile
                                        this.LoadMetafile(footer.AddMetafile(this.GetMetafile(this.GetAttribute("Source", null))));
                                        break;
                                    case 14: // Rule
                                        this.LoadRule(footer.AddRule());
                                        break;
                                    case 15: // Gap
                                        this.LoadGap(footer.AddGap());
                                        break;
                                    case 16: // Group
                                        this.LoadGroup(footer.AddGroup());
                                        break;
                                    case 17: // Band
                                        this.LoadBand(footer.AddBand());
                                        break;
                                    case 18: // Table
                                        this.LoadTable(footer.AddTable());
                                        break;
                                    case 19: // Grid
                                        this.LoadGrid(footer.AddGrid());
                                        break;
                                    case 20: // Flow
                                        this.LoadFlow(footer.AddFlow());
                                        break;
                                    case 21: // List
                                        this.LoadList(footer.AddList());
                                        break;
                                    case 22: // Tree
                                        this.LoadTree(footer.AddTree());
                                        break;
                                    case 23: // Site
                                        this.LoadSite(footer.AddSite());
                                        break;
                                    case 24: // Canvas
                                        this.LoadCanvas(footer.AddCanvas());
                                        break;
                                    case 25: // Rotator
                                        this.LoadRotator(footer.AddRotator());
                                        break;
                                    case 26: // Container
                                        this.LoadContainer(footer.AddContainer(this.GetAttribute("Name", null)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Only the footer's own end tag, code 1, stops the loop. Children
                                // handled above read through their own end tags.
                                if (c == 1) // SegmentFooter
                                    more = false;
                                break;
                        }
                    }
                }
			}

			// Alignment element
			ContentAlignment al = Reader.GetContentAlignment("Alignment", properties);

			// Borders element
			Borders bo = this.GetBorders("Borders", properties);

			// Margins element
			Margins mg = Reader.GetMargins("Margins", properties);

			// Paddings element
			Paddings pd = Reader.GetPaddings("Paddings", properties);

			// Background element
			Background bg = this.GetBackground("Background", properties);


			// As in LoadSegment, only non-null results replace the footer's values.
			if (al != null) footer.Alignment = al;
			if (bo != null) footer.Borders = bo;
			if (mg != null) footer.Margins = mg;
			if (pd != null) footer.Paddings = pd;
			if (bg != null) footer.Background = bg;
		}

		/// <summary>
		/// Reads a SegmentHeader element into header. It runs the same steps as LoadSegmentFooter,
		/// including the "Vertical" Layout default, and uses the same code numbering from
		/// _segmentHeaderSymbols.
		/// </summary>
		private void LoadSegmentHeader(ISegmentHeader header)
		{
			// This is a case-sensitive parse. A missing attribute yields "Vertical", and an
			// unknown name throws ArgumentException.
			header.Layout = (Layout)Enum.Parse(typeof(Layout), this.GetAttribute("Layout", "Vertical"), false);
			header.Repeat = this.GetAttribute("Repeat", header.Repeat);
			// LoadHeight receives the header's current Height and returns the value to store.
			header.Height = this.LoadHeight(header.Height);

			PropertyCollection properties = new PropertyCollection();

			// Alignment attribute 
			Reader.LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", null)));

			// Alignment element
			this.LoadAlignment("Alignment", "Alignment", properties);


			// Borders attribute 
			this.LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", null)));

			// Borders element
			this.LoadBorders("Borders", "Borders", properties);


			// Margins attribute 
			Reader.LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", null)));

			// Margins element
			this.LoadMargins("Margins", "Margins", properties);


			// Paddings attribute 
			Reader.LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", null)));

			// Paddings element
			this.LoadPaddings("Paddings", "Paddings", properties);


			// Background attribute 
			this.LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", null)));

			// Background element
			this.LoadBackground("Background", "Background", properties);


			// A self-closing header has no child nodes to walk.
			if (!this._reader.IsEmptyElement)
			{
				bool more = true;
				while (more)
				{
					// An early return here skips applying the gathered layout values.
					if (!this.Next()) return;

                    // Names not in _segmentHeaderSymbols are passed over.
                    if (Reader._segmentHeaderSymbols.ContainsKey(this._reader.Name))
                    {
                        short c = Reader._segmentHeaderSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (c)
                                {
                                    // Codes start at 2 because code 1 is reserved for the header's
                                    // own end tag.
                                    case 2: // Alignment
                                        this.LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 3: // Borders
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 4: // Margins
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 5: // Paddings
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 6: // Background
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 7: // QuickText
                                        // QuickText content is taken from the Content attribute
                                        // before the element's other settings are loaded.
                                        this.LoadQuickText(header.AddQuickText(this.GetAttribute("Content", null)));
                                        break;
                                    case 8: // QuickImage
                                        {
                                            string source = this.GetAttribute("Source", null);
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            // The image is built from Source, Converter and
                                            // Compressor before AddQuickImage is called.
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadQuickImage(header.AddQuickImage(image));
                                        }
                                        break;
                                    case 9: // QuickList
                                        this.LoadQuickList(header.AddQuickList());
                                        break;
                                    case 10: // QuickTable
                                        this.LoadQuickTable(header.AddQuickTable());
                                        break;
                                    case 11: // Text
                                        this.LoadText(header.AddText());
                                        break;
                                    case 12: // Image
                                        {
                                            string source = this.GetAttribute("Source", null);
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(header.AddImage(image));
                                        }
                                        break;
                                    case 13: // Metafile
                                        this.LoadMetafile(header.AddMetafile(this.GetMetafile(this.GetAttribute("Source", null))));
                                        break;
                                    case 14: // Rule
                                        this.LoadRule(header.AddRule());
                                        break;
                                    case 15: // Gap
                                        this.LoadGap(header.AddGap());
                                        break;
                                    case 16: // Group
                                        this.LoadGroup(header.AddGroup());
                                        break;
                                    case 17: // Band
                                        this.LoadBand(header.AddBand());
                                        break;
                                    case 18: // Table
                                        this.LoadTable(header.AddTable());
                                        break;
                                    case 19: // Grid
                                        this.LoadGrid(header.AddGrid());
                                        break;
                                    case 20: // Flow
                                        this.LoadFlow(header.AddFlow());
                                        break;
                                    case 21: // List
                                        this.LoadList(header.AddList());
                                        break;
                                    case 22: // Tree
                                        this.LoadTree(header.AddTree());
                                        break;
                                    case 23: // Site
                                        this.LoadSite(header.AddSite());
                                        break;
                                    case 24: // Canvas
                                        this.LoadCanvas(header.AddCanvas());
                                        break;
                                    case 25: // Rotator
                                        this.LoadRotator(header.AddRotator());
                                        break;
                                    case 26: // Container
                                        this.LoadContainer(header.AddContainer(this.GetAttribute("Name", null)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Only the header's own end tag, code 1, stops the loop.
                                if (c == 1) // SegmentHeader
                                    more = false;
                                break;
                        }
                    }
				}
			}

			// Alignment element
			ContentAlignment al = Reader.GetContentAlignment("Alignment", properties);

			// Borders element
			Borders bo = this.GetBorders("Borders", properties);

			// Margins element
			Margins mg = Reader.GetMargins("Margins", properties);

			// Paddings element
			Paddings pd = Reader.GetPaddings("Paddings", properties);

			// Background element
			Background bg = this.GetBackground("Background", properties);


			// Only non-null results replace the header's values.
			if (al != null) header.Alignment = al;
			if (bo != null) header.Borders = bo;
			if (mg != null) header.Margins = mg;
			if (pd != null) header.Paddings = pd;
			if (bg != null) header.Background = bg;
		}

		/// <summary>
		/// Reads a Site element into site. Unlike segments, it reads Width and Height and has no
		/// alignment. Each content child is placed by its Left, Top and Angle attributes.
		/// </summary>
		private void LoadSite(ISite site)
		{
			// Width and Height are read first, while the reader is on the Site element, with the
			// current values passed in.
			site.Width = this.LoadWidth(site.Width);
			site.Height = this.LoadHeight(site.Height);

			// Same gathering as in LoadSegment, but without an Alignment category.
			PropertyCollection properties = new PropertyCollection();

			// Borders attribute
			this.LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", null)));

			// Borders element
			this.LoadBorders("Borders", "Borders", properties);


			// Margins attribute
			Reader.LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", null)));

			// Margins element
			this.LoadMargins("Margins", "Margins", properties);


			// Paddings attribute
			Reader.LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", null)));

			// Paddings element
			this.LoadPaddings("Paddings", "Paddings", properties);


			// Background attribute
			this.LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", null)));

			// Background element
			this.LoadBackground("Background", "Background", properties);


			// A self-closing Site has no children and no end tag to wait for.
			if (!this._reader.IsEmptyElement)
			{
				bool more = true;
				while (more)
				{
					// An early return here skips the border, margin, padding and background
					// assignments below.
					if (!this.Next()) return;

                    // Names not in _siteSymbols are passed over.
                    if (Reader._siteSymbols.ContainsKey(this._reader.Name))
                    {
                        short c = Reader._siteSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (c)
                                {
                                    case 1: // Site
                                        // A nested Site is placed at Left, Top and Angle, each
                                        // defaulting to 0f. So <Site Left="10"/> goes at (10, 0)
                                        // with no rotation. The recursive call consumes its end
                                        // tag.
                                        this.LoadSite(site.AddSite(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 2: // Borders
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 3: // Margins
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 4: // Paddings
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 5: // Background
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 6: // Text
                                        // Content added to a site gets explicit coordinates and an
                                        // angle instead of flowing in sequence as in a segment.
                                        this.LoadText(site.AddText(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 7: // Image
                                        {
                                            string source = this.GetAttribute("Source", null);
                                            ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                            ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            // The image is built from Source, Converter and
                                            // Compressor first, and then placed with the same
                                            // Left, Top and Angle defaults.
                                            this.LoadImage(site.AddImage(image, this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        }
                                        break;
                                    case 8: // Metafile
                                        // The metafile from Source is placed at Left, Top and
                                        // Angle, each defaulting to 0f.
                                        this.LoadMetafile(site.AddMetafile(this.GetMetafile(this.GetAttribute("Source", null)), this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 9: // Rule
                                        this.LoadRule(site.AddRule(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 10: // Group
                                        this.LoadGroup(site.AddGroup(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 11: // Band
                                        this.LoadBand(site.AddBand(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 12: // Table
                                        this.LoadTable(site.AddTable(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 13: // Grid
                                        this.LoadGrid(site.AddGrid(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 14: // Flow
                                        this.LoadFlow(site.AddFlow(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 15: // List
                                        this.LoadList(site.AddList(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 16: // Tree
                                        this.LoadTree(site.AddTree(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                    case 17: // Label
                                        // Shapes go through site.Shapes and are created without
                                        // any position arguments here. Their own Load methods read
                                        // the element afterwards.
                                        this.LoadLabel(site.Shapes.AddLabel());
                                        break;
                                    case 18: // Line
                                        this.LoadLine(site.Shapes.AddLine());
                                        break;
                                    case 19: // Polyline
                                        this.LoadPolyline(site.Shapes.AddPolyline());
                                        break;
                                    case 20: // Polygon
                                        this.LoadPolygon(site.Shapes.AddPolygon());
                                        break;
                                    case 21: // Rectangle
                                        this.LoadRectangle(site.Shapes.AddRectangle());
                                        break;
                                    case 22: // Ellipse
                                        this.LoadEllipse(site.Shapes.AddEllipse());
                                        break;
                                    case 23: // Arc
                                        this.LoadArc(site.Shapes.AddArc());
                                        break;
                                    case 24: // Pie
                                        this.LoadPie(site.Shapes.AddPie());
                                        break;
                                    case 25: // Path
                                        this.LoadPath(site.Shapes.AddPath());
                                        break;
                                    case 26: // Canvas
                                        // A Canvas is placed like the other content children, with
                                        // Left, Top and Angle defaulting to 0f.
                                        this.LoadCanvas(site.AddCanvas(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Code 1 on an end tag means this site is closed. Nested sites'
                                // end tags were already read by their own calls.
                                if (c == 1) // Site
                                    more = false;
                                break;
                        }
                    }
                }
			}


			// Borders element
			Borders bo = this.GetBorders("Borders", properties);

			// Margins element
			Margins mg = Reader.GetMargins("Margins", properties);

			// Paddings element
			Paddings pd = Reader.GetPaddings("Paddings", properties);

			// Background element
			Background bg = this.GetBackground("Background", properties);


			// Only non-null results replace the site's values.
			if (bo != null) site.Borders = bo;
			if (mg != null) site.Margins = mg;
			if (pd != null) site.Paddings = pd;
			if (bg != null) site.Background = bg;
		}

		/// <summary>
		/// Writes the text content of a SmallCaps element into text one character at a time.
		/// Lowercase letters are upper-cased and drawn in a smaller font, and all other characters
		/// keep the given style. The same hyperlink is attached to every character.
		/// </summary>
		private void LoadSmallCapsText(IText text, Style style, Hyperlink hyperlink)
		{
			Font smallFont = style.Font;
			Brush db = style.Brush;
			// The small style uses the same font name and style at three quarters of the size,
			// with the original brush. A 12-point font gives 12 × 0.75 = 9 points for the small
			// capitals.
			Style smallStyle = this.GetStyle(this.GetFont(smallFont.Name, smallFont.Size * 0.75f, smallFont.Style, null), db); 

			// The small style is built before this check. A self-closing SmallCaps adds no
			// content.
			if (this._reader.IsEmptyElement) return;

			// Reads nodes until the SmallCaps end tag or the end of input.
			for (; ; )
			{
				// If EOF is reached before the end tag, the method returns with whatever
				// characters were already added.
				if (this._reader.EOF) return;

				// Advances the underlying XmlReader directly, one node at a time, and acts on the
				// node types in the switch below.
				this._reader.Read();

				switch (this._reader.NodeType)
				{
					case XmlNodeType.Text:
					// Whitespace nodes are handled like text, so the spaces between words stay in
					// the content.
					case XmlNodeType.Whitespace:
						string value = this._reader.Value;

						for (int i = 0; i < value.Length; i++) 
						{
							char c = value[i];

							// For "Mac", 'M' is added in the normal style, and 'a' and 'c' are
							// added as 'A' and 'C' in the small style. Digits, spaces and
							// punctuation are not lowercase, so they keep the normal style.
							if (Char.IsLower(c)) 
								text.AddContent(Char.ToUpper(c), smallStyle, hyperlink);
							else
								text.AddContent(c, style, hyperlink);
						}
						break;
					case XmlNodeType.EndElement:
						// Only an end tag named SmallCaps ends the loop. Other end tags, and the
						// start tags this switch does not list, are skipped.
						if (this._reader.Name == "SmallCaps") return;
						break;
					// Entity references add nothing to the text.
					case XmlNodeType.EntityReference:
						break;
				}
			}
		}

		/// <summary>
		/// Expands a split shorthand margin attribute into the four side keys under category. Each
		/// part goes through Converter.ToPoints.
		/// </summary>
		private static void LoadMargins(string category, PropertyCollection properties, string[] values)
		{
			// An absent attribute gives a null or empty array, and nothing is written.
			if (values == null || values.Length == 0) return;

			// The dot builds keys such as "Margins.Left".
			category = category + ".";

			// Only 1, 2 or 4 parts are recognised. Any other count, such as 3 or 5, writes
			// nothing.
			switch (values.Length)
			{
				case 1:
					// One part sets all four sides to the same converted value.
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Top", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Bottom", Converter.ToPoints(values[0]));
					break;
				case 2:
					// With two parts, the first gives left and right and the second gives top and
					// bottom. For "10 20", left and right come from "10" and top and bottom from
					// "20".
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Top", Converter.ToPoints(values[1]));
					properties.SetValue(category + "Bottom", Converter.ToPoints(values[1]));
					break;
				case 4:
					// With four parts the order is left, right, top, bottom.
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[1]));
					properties.SetValue(category + "Top", Converter.ToPoints(values[2]));
					properties.SetValue(category + "Bottom", Converter.ToPoints(values[3]));
					break;
			}
		}

		/// <summary>
		/// Reads margin attributes named under path into properties. Horizontal and Vertical fill
		/// pairs of sides, and Left, Right, Top and Bottom set single sides. Values come from
		/// GetAttribute as floats, with no ToPoints conversion.
		/// </summary>
		private void LoadMargins(string category, string path, PropertyCollection properties)
		{
			category = category + ".";

			// A non-empty path such as "Margins" makes the names "Margins.Horizontal" and so on on
			// the parent element. An empty path reads the plain names, as on a child Margins
			// element.
			if (path.Length > 0) path += ".";

			// Horizontal covers both left and right. ContainsAttribute is checked first, so an
			// absent attribute leaves any value from the shorthand form in place.
			if (this.ContainsAttribute(path + "Horizontal"))
			{
				float a = this.GetAttribute(path + "Horizontal", 0f);
				properties.SetValue(category + "Left", a);
				properties.SetValue(category + "Right", a);
			}

			// Vertical covers both top and bottom.
			if (this.ContainsAttribute(path + "Vertical"))
			{
				float a = this.GetAttribute(path + "Vertical", 0f);
				properties.SetValue(category + "Top", a);
				properties.SetValue(category + "Bottom", a);
			}

			// Single sides are written after the paired forms, so they are the last value set for
			// that side. With Horizontal="4" and Left="1", left gets 1 and right gets 4.
			if (this.ContainsAttribute(path + "Left")) properties.SetValue(category + "Left", this.GetAttribute(path + "Left", 0f));
			if (this.ContainsAttribute(path + "Right")) properties.SetValue(category + "Right", this.GetAttribute(path + "Right", 0f));
			if (this.ContainsAttribute(path + "Top")) properties.SetValue(category + "Top", this.GetAttribute(path + "Top", 0f));
			if (this.ContainsAttribute(path + "Bottom")) properties.SetValue(category + "Bottom", this.GetAttribute(path + "Bottom", 0f));
		}

		/// <summary>
		/// Reads a Stationery element, placing each content child at Left, Top and Angle like a
		/// site. It has no layout properties, so it returns straight from the loop with nothing to
		/// apply afterwards.
		/// </summary>
		private void LoadStationery(IStationery stationery)
		{
			// Repeat is read before moving off the element, with the current value passed in.
			stationery.Repeat = this.GetAttribute("Repeat", stationery.Repeat);

			// A self-closing Stationery has no children to read.
			if (this._reader.IsEmptyElement) return;

            while (true)
            {
				// Returns when Next reports no more nodes.
				if (!this.Next()) return;

                // Names not in _stationerySymbols are passed over.
                if (Reader._stationerySymbols.ContainsKey(this._reader.Name))
                {
                    short c = Reader._stationerySymbols[this._reader.Name];
                    switch (this._reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (c)
                            {
                                // Code 1 is the Stationery's own end tag, so element codes start
                                // at 2 with Text.
                                case 2: // Text
                                    // Left, Top and Angle each default to 0f, so content with no
                                    // position attributes lands at the origin unrotated.
                                    this.LoadText(stationery.AddText(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 3: // Image
                                    {
                                        string source = this.GetAttribute("Source", null);
                                        ImageConverter converter = Reader.LoadImageConverter(Converter.Split(this.GetAttribute("Converter", null)));
                                        ImageCompressor compressor = Reader.LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", null)));
                                        // The image is built from Source, Converter and Compressor
                                        // first, and then placed at Left, Top and Angle.
                                        Image image = this.GetImage(source, converter, compressor);
                                        this.LoadImage(stationery.AddImage(image, this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    }
                                    break;
                                case 4: // Metafile
                                    this.LoadMetafile(stationery.AddMetafile(this.GetMetafile(this.GetAttribute("Source", null)), this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 5: // Rule
                                    this.LoadRule(stationery.AddRule(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 6: // Group
                                    this.LoadGroup(stationery.AddGroup(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 7: // Band
                                    this.LoadBand(stationery.AddBand(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 8: // Table
                                    this.LoadTable(stationery.AddTable(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 9: // Grid
                                    this.LoadGrid(stationery.AddGrid(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 10: // Flow
                                    this.LoadFlow(stationery.AddFlow(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 11: // List
                                    this.LoadList(stationery.AddList(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 12: // Tree
                                    this.LoadTree(stationery.AddTree(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 13: // Site
                                    // A Site inside stationery is placed like the other content
                                    // and then filled by LoadSite, which reads through its end
                                    // tag.
                                    this.LoadSite(stationery.AddSite(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                                case 14: // Label
                                    // Shapes go through stationery.Shapes with no position read
                                    // here.
                                    this.LoadLabel(stationery.Shapes.AddLabel());
                                    break;
                                case 15: // Line
                                    this.LoadLine(stationery.Shapes.AddLine());
                                    break;
                                case 16: // Polyline
                                    this.LoadPolyline(stationery.Shapes.AddPolyline());
                                    break;
                                case 17: // Polygon
                                    this.LoadPolygon(stationery.Shapes.AddPolygon());
                                    break;
                                case 18: // Rectangle
                                    this.LoadRectangle(stationery.Shapes.AddRectangle());
                                    break;
                                case 19: // Ellipse
                                    this.LoadEllipse(stationery.Shapes.AddEllipse());
                                    break;
                                case 20: // Arc
                                    this.LoadArc(stationery.Shapes.AddArc());
                                    break;
                                case 21: // Pie
                                    this.LoadPie(stationery.Shapes.AddPie());
                                    break;
                                case 22: // Path
                                    this.LoadPath(stationery.Shapes.AddPath());
                                    break;
                                case 23: // Canvas
                                    this.LoadCanvas(stationery.AddCanvas(this.GetAttribute("Left", 0f), this.GetAttribute("Top", 0f), this.GetAttribute("Angle", 0f)));
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // The Stationery's own end tag ends the method directly.
                            if (c == 1) // Stationery
                                return;
                            break;
                    }
                }
			}
		}

		/// <summary>
		/// Reads only the Clearance attribute and does not advance the reader. Any end tag of the
		/// element is left for the caller's loop, which ignores it.
		/// </summary>
		private void LoadStretcher(IStretcher stretcher)
		{
			stretcher.Clearance = this.GetAttribute("Clearance", stretcher.Clearance);
		}
	}
}
