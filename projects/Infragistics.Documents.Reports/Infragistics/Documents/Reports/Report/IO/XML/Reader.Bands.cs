/*
 * Reads the band-level part of the report XML: bands with their headers, footers and dividers,
 * body content, attachments, arcs, colour blends and all-caps text runs. Small helpers turn flat
 * property keys into indents, tabs, tree lines and vertical margins. Each band-like loader sets
 * its scalar attributes first, then gathers style values into a fresh PropertyCollection from
 * three sources in order: a compact attribute split by Converter.Split, dotted attributes such as
 * Alignment.Horizontal, and child elements, with later sources overwriting the same keys. It then
 * walks child nodes with Next, maps each element name to a number through a per-element symbol
 * table, and dispatches to an Add call on the target followed by that child's Load method. All
 * loaders share the _reader cursor, so a child loader has to read through its own end tag for the
 * caller's loop to stay in step.
 */
using System;
using System.IO;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Shapes;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Utils;

using Image = Infragistics.Documents.Reports.Graphics.Image;
using Indents = Infragistics.Documents.Reports.Report.Text.Indents;
using Pen = Infragistics.Documents.Reports.Graphics.Pen;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Indents = Infragistics.Documents.Reports.Report.Text.Indents;
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    internal partial class Reader
    {
        /// <summary>
        /// Builds an Indents from the First, Left and Right keys under category. With category
        /// "Indents" it checks "Indents.First", "Indents.Left" and "Indents.Right". If any one of
        /// them is present, the missing ones default to 0, so a lone Left of 10 gives Indents(0,
        /// 10, 0). If none is present, the result is null.
        /// </summary>
        private static Indents GetTextIndents(string category, PropertyCollection properties)
        {
            // Appended once so that every key built below reads category.Suffix.
            category += ".";

            if (properties.ContainsKey(category + "First") || properties.ContainsKey(category + "Left") || properties.ContainsKey(category + "Right"))
            {
                float first = properties.GetValue(category + "First", 0f);
                float left = properties.GetValue(category + "Left", 0f);
                float right = properties.GetValue(category + "Right", 0f);

                return new Indents(first, left, right);
            }

            return null;
        }

        /// <summary>
        /// Returns the object stored under the bare category key, cast to Tabs, with null as the
        /// fallback. The cast throws InvalidCastException if a value of another type was stored
        /// under that key.
        /// </summary>
        private static Tabs GetTextTabs(string category, PropertyCollection properties)
        {
            return (Tabs) properties.GetValue(category, (object)null);
        }

        /// <summary>
        /// Wraps the pen that GetPen builds from keys under category in a Lines object. When GetPen
        /// yields null, the result is null rather than a Lines around nothing.
        /// </summary>
        private Lines GetTreeLines(string category, PropertyCollection properties)
        {
            Pen lines = this.GetPen(category, properties);

            if (lines != null)
            {
                return new Lines(lines);
            }

            return null;
        }

        /// <summary>
        /// Follows the same pattern as GetTextIndents with two keys. Either category.Top or
        /// category.Bottom being present is enough, and the other defaults to 0, so only Bottom=5
        /// gives VerticalMargins(0, 5). With neither present the result is null.
        /// </summary>
        private static VerticalMargins GetVerticalMargins(string category, PropertyCollection properties)
        {
            category += ".";

            if (properties.ContainsKey(category + "Top") || properties.ContainsKey(category + "Bottom"))
            {
                float top = properties.GetValue(category + "Top", 0f);
                float bottom = properties.GetValue(category + "Bottom", 0f);

                return new VerticalMargins(top, bottom);
            }

            return null;
        }

        /// <summary>
        /// Parses the compact alignment attribute after Converter.Split has broken it into parts.
        /// The first part counts as vertical when it is Top, Middle or Bottom, and as horizontal
        /// otherwise. A second part is always stored as vertical, and further parts are ignored.
        /// For example, "Center Bottom" gives Horizontal=Center and Vertical=Bottom, and "Middle"
        /// alone sets only Vertical=Middle. Null or empty input leaves properties untouched.
        /// </summary>
        private static void LoadAlignment(string category, PropertyCollection properties, string[] values)
        {
            if (values == null)
            {
                return;
            }

            int length = values.Length;

            if (length == 0)
            {
                return;
            }

            category += ".";

            string alignment = values[0];

            // The comparison is exact and case-sensitive, so "top" would be stored as a horizontal
            // value.
            if (alignment == "Top" || alignment == "Middle" || alignment == "Bottom")
            {
                properties.SetValue(category + "Vertical", alignment);
            }
            else
            {
                // Any other first part is stored as horizontal without validation; turning the
                // string into an alignment happens later, when GetContentAlignment reads the key.
                properties.SetValue(category + "Horizontal", alignment);
            }

            if (length == 1)
            {
                return;
            }

            // The second part is not checked. It overwrites any vertical value set from the first
            // part, so "Top Bottom" ends with Vertical=Bottom and no horizontal key.
            properties.SetValue(category + "Vertical", values[1]);
        }

        /// <summary>
        /// Reads alignment from attributes of the element the reader is on. With path "Alignment"
        /// it looks for dotted attributes such as Alignment.Horizontal on the owning element. With
        /// an empty path it reads plain Horizontal and Vertical attributes, which is how it is
        /// called while the reader sits on an Alignment child element. A key is written only when
        /// its attribute exists, so values stored earlier from the compact attribute survive unless
        /// overridden.
        /// </summary>
        private void LoadAlignment(string category, string path, PropertyCollection properties)
        {
            category += ".";

            // An empty path gets no dot; otherwise the attribute names would start with ".".
            if (path.Length > 0)
            {
                path += ".";
            }

            if (this.ContainsAttribute(path + "Horizontal"))
            {
                properties.SetValue(category + "Horizontal", this.GetAttribute(path + "Horizontal", "Left"));
            }

            if (this.ContainsAttribute(path + "Vertical"))
            {
                properties.SetValue(category + "Vertical", this.GetAttribute(path + "Vertical", "Top"));
            }
        }

        /// <summary>
        /// Appends the text of an AllCaps element to text, with the given style and hyperlink. Each
        /// Text and Whitespace node is upper-cased using the current culture's rules. Every other
        /// node type, including nested start tags and end tags with other names, is skipped, so
        /// text inside nested elements is upper-cased and appended as well. Reading stops at the
        /// first end tag named AllCaps or at end of file.
        /// </summary>
        private void LoadAllCapsText(IText text, Style style, Hyperlink hyperlink)
        {
            // An empty element has no content and no separate end tag, so reading on would run
            // into the parent's nodes.
            if (this._reader.IsEmptyElement)
                return;

            while (true)
            {
                // EOF is checked before each Read. Once the reader is at end of file, Read makes
                // no progress, so without this check the loop would never end.
                if (this._reader.EOF)
                    return;

                this._reader.Read();

                switch (this._reader.NodeType)
                {
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:
                        // Whitespace is kept and upper-cased along with text, so spacing between
                        // runs inside the element is preserved in the output.
                        text.AddContent(this._reader.Value.ToUpper(), style, hyperlink);

                        break;
                    case XmlNodeType.EndElement:
                        if (this._reader.Name == "AllCaps")
                            return;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Loads an arc's bounding box, its start and end angles and its Angle from attributes,
        /// then builds its pen. Each attribute defaults to 0 when absent, so the arc's previous
        /// values are not kept. Pen settings come in order from the compact Pen attribute, from
        /// dotted Pen.* attributes, and from a child element with symbol 2. That child is read with
        /// an empty path, from its own attributes, and each source can overwrite keys set before
        /// it.
        /// </summary>
        private void LoadArc(IArc arc)
        {
            arc.X = this.GetAttribute("X", 0f);
            arc.Y = this.GetAttribute("Y", 0f);
            arc.Width = this.GetAttribute("Width", 0f);
            arc.Height = this.GetAttribute("Height", 0f);

            arc.StartAngle = this.GetAttribute("StartAngle", 0f);
            arc.EndAngle = this.GetAttribute("EndAngle", 0f);

            arc.Angle = this.GetAttribute("Angle", 0f);

            // A collection local to this call, so pen keys from one arc never leak into another.
            PropertyCollection properties = new PropertyCollection();
            this.LoadPen("Pen", properties, Converter.Split(this.GetAttribute("Pen", (string)null)));

            this.LoadPen("Pen", "Pen", properties);

            // Only a non-empty element has children and an end tag to wait for.
            if (!this._reader.IsEmptyElement)
            {
                bool inside = true;

                while (inside)
                {
                    // If the input ends before the closing tag, the method returns here and
                    // arc.Pen is not assigned.
                    if (!this.Next())
                        return;

                    // Names missing from _arcSymbols are passed over. Symbol 1 on an end tag
                    // closes the arc, and symbol 2 on a start tag is a pen element.
                    if (_arcSymbols.ContainsKey(this._reader.Name))
                    {
                        short symbol = _arcSymbols[this._reader.Name];

                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (symbol == 2)
                                    this.LoadPen("Pen", "", properties);

                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1)
                                    inside = false;

                                break;
                        }
                    }
                }
            }

            // Assigned only after every source has been merged into properties. GetPen may give
            // null when nothing described a pen.
            arc.Pen = this.GetPen("Pen", properties);
        }

        /// <summary>
        /// Reads one Attachment element. The metadata comes from its attributes, then the base64
        /// content is read in chunks into a MemoryStream. That stream is rewound, inflated with
        /// FlateCompressor and handed to the report's AttachFile. An empty Attachment element
        /// returns at once and attaches nothing.
        /// </summary>
        private void LoadAttachment()
        {
            if (this._reader.IsEmptyElement) return;

            // The attributes are read while the reader is still on the start tag, because
            // ReadBase64 moves it into the content. Each one falls back to null when absent.
            string name = this.GetAttribute("Name", (string)null);
            string mime_type = this.GetAttribute("MimeType", (string)null);
            string description = this.GetAttribute("Description", (string)null);

            MemoryStream stream = new MemoryStream();
            // The buffer size sets only the chunk size; content of any length accumulates in the
            // stream across iterations.
            byte[] buffer = new byte[100000];

            // ReadBase64 is repeated while the reader is not at end of file and is on a node named
            // Attachment. Each call decodes up to buffer.Length bytes.
            while (!this._reader.EOF && this._reader.Name == "Attachment")
            {
                // count is the number of decoded bytes placed in the buffer by this call; a count
                // of 0 writes nothing.
                int count = this._reader.ReadBase64(buffer, 0, buffer.Length);

                if (count > 0)
                {
                    stream.Write(buffer, 0, count);
                }
            }
            // Rewound so that Inflate reads the compressed bytes from the start. The stream
            // Inflate returns replaces the compressed one in the variable.
            stream.Position = 0;
            stream = Utils.FlateCompressor.Inflate(stream);

            this._report.AttachFile(stream, name, mime_type, description);
        }

        /// <summary>
        /// Walks the children of an Attachments element. Each start tag with symbol 2 is loaded as
        /// one attachment. The method returns at the end tag with symbol 1, or when Next reports no
        /// more input. An empty element returns at once.
        /// </summary>
        private void LoadAttachments()
        {
            if (this._reader.IsEmptyElement) return;

            while (true)
            {
                if (!this.Next()) return;

                if (_attachmentsSymbols.ContainsKey(this._reader.Name))
                {
                    short symbol = _attachmentsSymbols[this._reader.Name];

                    switch (this._reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (symbol == 2) this.LoadAttachment();

                            break;
                        case XmlNodeType.EndElement:
                            if (symbol == 1) return;

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A background uses the brush format. The compact attribute parts are parsed by LoadBrush
        /// and stored under the given category, so GetBackground later reads brush keys.
        /// </summary>
        private void LoadBackground(string category, PropertyCollection properties, string[] values)
        {
            this.LoadBrush(category, properties, values);
        }

        /// <summary>
        /// The path form delegates to LoadBrush in the same way. An empty path reads the current
        /// element's own attributes.
        /// </summary>
        private void LoadBackground(string category, string path, PropertyCollection properties)
        {
            this.LoadBrush(category, path, properties);
        }

        /// <summary>
        /// Fills a band from its element. Width, Height, KeepSolid and Stretch fall back to the
        /// band's current values, so absent attributes leave them unchanged. Style values are
        /// gathered into properties before children are read, so that Alignment, Borders, Margins,
        /// Paddings or Background child elements can still override them. The style objects are
        /// built only after the loop, because such a child may appear after content elements.
        /// </summary>
        private void LoadBand(IBand band)
        {
            // LoadWidth and LoadHeight receive the current size as the value to keep when the
            // element specifies none.
            band.Width = this.LoadWidth(band.Width);
            band.Height = this.LoadHeight(band.Height);

            band.KeepSolid = this.GetAttribute("KeepSolid", band.KeepSolid);
            band.Stretch = this.GetAttribute("Stretch", band.Stretch);

            PropertyCollection properties = new PropertyCollection();
            // The compact form is read first, for example Alignment="Center Bottom". The dotted
            // attributes on the next line, such as Alignment.Horizontal, overwrite the same keys.
            LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", (string)null)));

            this.LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", (string)null)));

            this.LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", (string)null)));

            this.LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", (string)null)));
        
            this.LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", (string)null)));

            this.LoadBackground("Background", "Background", properties);
            // An empty element has no children and no end tag, so the loop is skipped; running it
            // would read into the parent.
            if (!this._reader.IsEmptyElement)
            {
                bool inside = true;

                while (inside)
                {
                    // If the input ends before the band's end tag, the method returns without
                    // applying the gathered style values.
                    if (!this.Next())
                        return;

                    // Symbol numbers come from _bandSymbols, and names not listed there are
                    // skipped. The number 1 marks both a nested band's start tag and this band's
                    // closing tag. This works because the recursive LoadBand call consumes the
                    // nested band's own end tag, so the end tag seen here is always this band's
                    // own.
                    if (_bandSymbols.ContainsKey(this._reader.Name))
                    {
                        short num = _bandSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (num)
                                {
                                    case 1:
                                        // Recursion: the nested band is added first, then filled
                                        // by a fresh LoadBand call with its own property
                                        // collection.
                                        this.LoadBand(band.AddBand());

                                        break;
                                    case 2:
                                        // The header, footer and divider already exist on the
                                        // band, so their loaders fill them in place instead of
                                        // adding new objects.
                                        this.LoadBandHeader(band.Header);

                                        break;
                                    case 3:
                                        this.LoadBandFooter(band.Footer);

                                        break;
                                    case 4:
                                        this.LoadBandDivider(band.Divider);

                                        break;
                                    case 5:
                                        // An Alignment child element is read from its own
                                        // attributes with an empty path. It overwrites values
                                        // taken from the band's attributes.
                                        this.LoadAlignment("Alignment", "", properties);

                                        break;
                                    case 6:
                                        this.LoadBorders("Borders", "", properties);

                                        break;
                                    case 7:
                                        this.LoadMargins("Margins", "", properties);

                                        break;
                                    case 8:
                                        this.LoadPaddings("Paddings", "", properties);

                                        break;
                                    case 9:
                                        this.LoadBackground("Background", "", properties);
   
                                        break;
                                    case 10:
                                        // The content of a quick text comes from the Content
                                        // attribute and is passed to AddQuickText. The element's
                                        // remaining settings are loaded afterwards.
                                        this.LoadQuickText(band.AddQuickText(this.GetAttribute("Content", (string)null)));

                                        break;
                                    case 11:
                                        {
                                            // An image element names a Source plus optional
                                            // Converter and Compressor specs. Both specs are split
                                            // and parsed before GetImage builds the image that
                                            // AddQuickImage receives.
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);

                                            this.LoadQuickImage(band.AddQuickImage(image));
                                            break;
                                        }
                                    case 12:
                                        this.LoadQuickList(band.AddQuickList());

                                        break;
                                    case 13:
                                        this.LoadQuickTable(band.AddQuickTable());

                                        break;
                                    case 14:
                                        this.LoadText(band.AddText());

                                        break;
                                    case 15:
                                        {
                                            // Builds the image the same way as the quick-image
                                            // case, but the result goes to AddImage and LoadImage.
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);

                                            this.LoadImage(band.AddImage(image));

                                            break;
                                        }
                                    case 16:
                                        // A metafile takes only a Source; no converter or
                                        // compressor is read for it.
                                        this.LoadMetafile(band.AddMetafile(this.GetMetafile(this.GetAttribute("Source", (string)null))));

                                        break;
                                    case 17:
                                        this.LoadRule(band.AddRule());

                                        break;
                                    case 18:
                                        this.LoadGap(band.AddGap());

                                        break;
                                    case 19:
                                        this.LoadGroup(band.AddGroup());

                                        break;
                                    case 20:
                                        this.LoadChain(band.AddChain());

                                        break;
                                    case 21:
                                        this.LoadTable(band.AddTable());

                                        break;
                                    case 22:
                                        this.LoadGrid(band.AddGrid());

                                        break;
                                    case 23:
                                        this.LoadFlow(band.AddFlow());

                                        break;
                                    case 24:
                                        this.LoadList(band.AddList());

                                        break;
                                    case 25:
                                        this.LoadTree(band.AddTree());

                                        break;
                                    case 26:
                                        this.LoadSite(band.AddSite());

                                        break;
                                    case 27:
                                        this.LoadCanvas(band.AddCanvas());

                                        break;
                                    case 28:
                                        this.LoadRotator(band.AddRotator());

                                        break;
                                    case 29:
                                        // The container's Name attribute is passed to
                                        // AddContainer. Condition elements refer to containers by
                                        // name through _containers.
                                        this.LoadContainer(band.AddContainer(this.GetAttribute("Name", (string)null)));

                                        break;
                                    case 30:
                                        // The Container attribute is used as a key into
                                        // _containers, so the named container must already be
                                        // there when the condition is read. Fit defaults to false.
                                        this.LoadCondition(band.AddCondition(this._containers[this.GetAttribute("Container", (string)null)], this.GetAttribute("Fit", false)));

                                        break;
                                    case 31:
                                        this.LoadStretcher(band.AddStretcher());

                                        break;
                                    case 32:
                                        // A dummy carries no settings, so nothing is loaded after
                                        // adding it; the same holds for the page break below.
                                        band.AddDummy();

                                        break;
                                    case 33:
                                        band.AddPageBreak();

                                        break;
                                    case 34:
                                        this.LoadTOC(band.AddTOC());

                                        break;
                                    case 35:
                                        this.LoadIndex(band.AddIndex());

                                        break;
                                    
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Only symbol 1 ends the loop. Other known end tags, such as a
                                // closing Alignment element, are ignored.
                                if (num == 1)
                                {
                                    inside = false;
                                }
                                break;
                        }
                    }
                }
            }
            // Each Get* call builds an object from the merged keys. Only non-null results are
            // assigned below, so a null result leaves the band's current value in place.
            ContentAlignment alignment = GetContentAlignment("Alignment", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (alignment != null)
            {
                band.Alignment = alignment;
            }

            if (borders != null)
            {
                band.Borders = borders;
            }

            if (margins != null)
            {
                band.Margins = margins;
            }

            if (paddings != null)
            {
                band.Paddings = paddings;
            }

            if (background != null)
            {
                band.Background = background;
            }
        }

        /// <summary>
        /// Loads a divider using the same three-stage style gathering and null-guarded assignment
        /// as LoadBand. Its children are numbered through _bandDividerSymbols, which differs from
        /// _bandSymbols. Here 2–6 are the style elements and 7–26 are content, with a nested band
        /// at 17. A start tag with symbol 1 does nothing, and the end tag with symbol 1 closes the
        /// divider. Dividers take no chain, condition, stretcher, dummy, page break, TOC or index
        /// children.
        /// </summary>
        private void LoadBandDivider(IBandDivider divider)
        {
            // Enum.Parse is case-sensitive here. A missing Layout attribute gives Vertical, while
            // an unrecognised name throws ArgumentException.
            divider.Layout = (Layout)Enum.Parse(typeof(Layout), this.GetAttribute("Layout", "Vertical"), false);
            divider.Inner = this.GetAttribute("Inner", divider.Inner);
            // Only Height is read; unlike a band, a divider reads no Width, KeepSolid or Stretch
            // here.
            divider.Height = this.LoadHeight(divider.Height);
            PropertyCollection properties = new PropertyCollection();

            LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", (string)null)));
            this.LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", (string)null)));
            this.LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", (string)null)));
            this.LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", (string)null)));
            this.LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", (string)null)));
            this.LoadBackground("Background", "Background", properties);
            // An empty divider element skips the child loop but still applies any style given in
            // attributes.
            if (!this._reader.IsEmptyElement)
            {
                bool inside = true;

                while (inside)
                {
                    // If the input runs out, the method returns before the style values are
                    // applied to the divider.
                    if (!this.Next())
                    {
                        return;
                    }
                    // Unknown names are skipped; only names present in _bandDividerSymbols take
                    // part in dispatch.
                    if (_bandDividerSymbols.ContainsKey(this._reader.Name))
                    {
                        short num = _bandDividerSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (num)
                                {
                                    case 2:
                                        this.LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 3:
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 4:
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 5:
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 6:
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 7:
                                        this.LoadQuickText(divider.AddQuickText(this.GetAttribute("Content", (string)null)));
                                        break;
                                    case 8:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadQuickImage(divider.AddQuickImage(image));
                                            break;
                                        }
                                    case 9:
                                        this.LoadQuickList(divider.AddQuickList());
                                        break;
                                    case 10:
                                        this.LoadQuickTable(divider.AddQuickTable());
                                        break;
                                    case 11:
                                        this.LoadText(divider.AddText());
                                        break;
                                    case 12:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(divider.AddImage(image));
                                            break;
                                        }
                                    case 13:
                                        this.LoadMetafile(divider.AddMetafile(this.GetMetafile(this.GetAttribute("Source", (string)null))));
                                        break;
                                    case 14:
                                        this.LoadRule(divider.AddRule());
                                        break;
                                    case 15:
                                        this.LoadGap(divider.AddGap());
                                        break;
                                    case 16:
                                        this.LoadGroup(divider.AddGroup());
                                        break;
                                    case 17:
                                        // A nested band is loaded by the recursive LoadBand, which
                                        // reads through the nested band's own end tag.
                                        this.LoadBand(divider.AddBand());
                                        break;
                                    case 18:
                                        this.LoadTable(divider.AddTable());
                                        break;
                                    case 19:
                                        this.LoadGrid(divider.AddGrid());
                                        break;
                                    case 20:
                                        this.LoadFlow(divider.AddFlow());
                                        break;
                                    case 21:
                                        this.LoadList(divider.AddList());
                                        break;
                                    case 22:
                                        this.LoadTree(divider.AddTree());
                                        break;
                                    case 23:
                                        this.LoadSite(divider.AddSite());
                                        break;
                                    case 24:
                                        this.LoadCanvas(divider.AddCanvas());
                                        break;
                                    case 25:
                                        this.LoadRotator(divider.AddRotator());
                                        break;
                                    case 26:
                                        this.LoadContainer(divider.AddContainer(this.GetAttribute("Name", (string)null)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (num == 1)
                                {
                                    inside = false;
                                }
                                break;
                        }
                    }
                }
            }
            // Style objects are assigned only when non-null, as in LoadBand.
            ContentAlignment alignment = GetContentAlignment("Alignment", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);
            if (alignment != null)
            {
                divider.Alignment = alignment;
            }
            if (borders != null)
            {
                divider.Borders = borders;
            }
            if (margins != null)
            {
                divider.Margins = margins;
            }
            if (paddings != null)
            {
                divider.Paddings = paddings;
            }
            if (background != null)
            {
                divider.Background = background;
            }
        }
        /// <summary>
        /// Loads a footer with the same structure as LoadBandDivider. It reads Repeat, falling back
        /// to the footer's current value, where the divider reads Inner. Its table
        /// _bandFooterSymbols feeds a switch whose numbers dispatch to the same Add calls as the
        /// divider's switch.
        /// </summary>
        private void LoadBandFooter(IBandFooter footer)
        {
            // The parse is case-sensitive; a missing Layout attribute yields Vertical, and an
            // unrecognised one throws.
            footer.Layout = (Layout)Enum.Parse(typeof(Layout), this.GetAttribute("Layout", "Vertical"), false);
            footer.Repeat = this.GetAttribute("Repeat", footer.Repeat);
            footer.Height = this.LoadHeight(footer.Height);
            PropertyCollection properties = new PropertyCollection();

            LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", (string)null)));
            this.LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", (string)null)));
            this.LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", (string)null)));
            this.LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", (string)null)));
            this.LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", (string)null)));
            this.LoadBackground("Background", "Background", properties);
            if (!this._reader.IsEmptyElement)
            {
                bool inside = true;

                while (inside)
                {
                    // If the input ends early, the method returns before any gathered style
                    // reaches the footer.
                    if (!this.Next())
                    {
                        return;
                    }
                    if (_bandFooterSymbols.ContainsKey(this._reader.Name))
                    {
                        short num = _bandFooterSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (num)
                                {
                                    case 2:
                                        this.LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 3:
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 4:
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 5:
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 6:
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 7:
                                        this.LoadQuickText(footer.AddQuickText(this.GetAttribute("Content", (string)null)));
                                        break;
                                    case 8:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadQuickImage(footer.AddQuickImage(image));
                                            break;
                                        }
                                    case 9:
                                        this.LoadQuickList(footer.AddQuickList());
                                        break;
                                    case 10:
                                        this.LoadQuickTable(footer.AddQuickTable());
                                        break;
                                    case 11:
                                        this.LoadText(footer.AddText());
                                        break;
                                    case 12:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(footer.AddImage(image));
                                            break;
                                        }
                                    case 13:
                                        this.LoadMetafile(footer.AddMetafile(this.GetMetafile(this.GetAttribute("Source", (string)null))));
                                        break;
                                    case 14:
                                        this.LoadRule(footer.AddRule());
                                        break;
                                    case 15:
                                        this.LoadGap(footer.AddGap());
                                        break;
                                    case 16:
                                        this.LoadGroup(footer.AddGroup());
                                        break;
                                    case 17:
                                        // A nested band inside the footer is loaded recursively
                                        // and consumes its own end tag.
                                        this.LoadBand(footer.AddBand());
                                        break;
                                    case 18:
                                        this.LoadTable(footer.AddTable());
                                        break;
                                    case 19:
                                        this.LoadGrid(footer.AddGrid());
                                        break;
                                    case 20:
                                        this.LoadFlow(footer.AddFlow());
                                        break;
                                    case 21:
                                        this.LoadList(footer.AddList());
                                        break;
                                    case 22:
                                        this.LoadTree(footer.AddTree());
                                        break;
                                    case 23:
                                        this.LoadSite(footer.AddSite());
                                        break;
                                    case 24:
                                        this.LoadCanvas(footer.AddCanvas());
                                        break;
                                    case 25:
                                        this.LoadRotator(footer.AddRotator());
                                        break;
                                    case 26:
                                        this.LoadContainer(footer.AddContainer(this.GetAttribute("Name", (string)null)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (num == 1)
                                {
                                    inside = false;
                                }
                                break;
                        }
                    }
                }
            }
            // Built after all children have been read, so child style elements win over the
            // footer's attributes.
            ContentAlignment alignment = GetContentAlignment("Alignment", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);
            if (alignment != null)
            {
                footer.Alignment = alignment;
            }
            if (borders != null)
            {
                footer.Borders = borders;
            }
            if (margins != null)
            {
                footer.Margins = margins;
            }
            if (paddings != null)
            {
                footer.Paddings = paddings;
            }
            if (background != null)
            {
                footer.Background = background;
            }
        }
        /// <summary>
        /// Loads a header with the same structure as LoadBandFooter. It reads Repeat with the
        /// header's current value as fallback, and its children come through _bandHeaderSymbols
        /// with the same case numbers and Add calls.
        /// </summary>
        private void LoadBandHeader(IBandHeader header)
        {
            // The parse is case-sensitive with Vertical as the default; an unknown layout name
            // throws ArgumentException.
            header.Layout = (Layout)Enum.Parse(typeof(Layout), this.GetAttribute("Layout", "Vertical"), false);
            header.Repeat = this.GetAttribute("Repeat", header.Repeat);
            header.Height = this.LoadHeight(header.Height);
            PropertyCollection properties = new PropertyCollection();

            LoadAlignment("Alignment", properties, Converter.Split(this.GetAttribute("Alignment", (string)null)));
            this.LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", properties, Converter.Split(this.GetAttribute("Borders", (string)null)));
            this.LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", properties, Converter.Split(this.GetAttribute("Margins", (string)null)));
            this.LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Converter.Split(this.GetAttribute("Paddings", (string)null)));
            this.LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Converter.Split(this.GetAttribute("Background", (string)null)));
            this.LoadBackground("Background", "Background", properties);
            if (!this._reader.IsEmptyElement)
            {
                bool inside = true;

                while (inside)
                {
                    // If the input ends before the header's end tag, the method returns without
                    // assigning style.
                    if (!this.Next())
                    {
                        return;
                    }
                    if (_bandHeaderSymbols.ContainsKey(this._reader.Name))
                    {
                        short num = _bandHeaderSymbols[this._reader.Name];
                        switch (this._reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (num)
                                {
                                    case 2:
                                        this.LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 3:
                                        this.LoadBorders("Borders", "", properties);
                                        break;
                                    case 4:
                                        this.LoadMargins("Margins", "", properties);
                                        break;
                                    case 5:
                                        this.LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 6:
                                        this.LoadBackground("Background", "", properties);
                                        break;
                                    case 7:
                                        this.LoadQuickText(header.AddQuickText(this.GetAttribute("Content", (string)null)));
                                        break;
                                    case 8:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadQuickImage(header.AddQuickImage(image));
                                            break;
                                        }
                                    case 9:
                                        this.LoadQuickList(header.AddQuickList());
                                        break;
                                    case 10:
                                        this.LoadQuickTable(header.AddQuickTable());
                                        break;
                                    case 11:
                                        this.LoadText(header.AddText());
                                        break;
                                    case 12:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(header.AddImage(image));
                                            break;
                                        }
                                    case 13:
                                        this.LoadMetafile(header.AddMetafile(this.GetMetafile(this.GetAttribute("Source", (string)null))));
                                        break;
                                    case 14:
                                        this.LoadRule(header.AddRule());
                                        break;
                                    case 15:
                                        this.LoadGap(header.AddGap());
                                        break;
                                    case 16:
                                        this.LoadGroup(header.AddGroup());
                                        break;
                                    case 17:
                                        // The recursive LoadBand reads the nested band through its
                                        // own end tag, so this loop next sees the following
                                        // sibling.
                                        this.LoadBand(header.AddBand());
                                        break;
                                    case 18:
                                        this.LoadTable(header.AddTable());
                                        break;
                                    case 19:
                                        this.LoadGrid(header.AddGrid());
                                        break;
                                    case 20:
                                        this.LoadFlow(header.AddFlow());
                                        break;
                                    case 21:
                                        this.LoadList(header.AddList());
                                        break;
                                    case 22:
                                        this.LoadTree(header.AddTree());
                                        break;
                                    case 23:
                                        this.LoadSite(header.AddSite());
                                        break;
                                    case 24:
                                        this.LoadCanvas(header.AddCanvas());
                                        break;
                                    case 25:
                                        this.LoadRotator(header.AddRotator());
                                        break;
                                    case 26:
                                        this.LoadContainer(header.AddContainer(this.GetAttribute("Name", (string)null)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (num == 1)
                                {
                                    inside = false;
                                }
                                break;
                        }
                    }
                }
            }
            // Null results leave the header's existing style values untouched.
            ContentAlignment alignment = GetContentAlignment("Alignment", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);
            if (alignment != null)
            {
                header.Alignment = alignment;
            }
            if (borders != null)
            {
                header.Borders = borders;
            }
            if (margins != null)
            {
                header.Margins = margins;
            }
            if (paddings != null)
            {
                header.Paddings = paddings;
            }
            if (background != null)
            {
                header.Background = background;
            }
        }
        /// <summary>
        /// Builds a ColorBlend from its child entries. Each start tag with symbol 2 adds one colour
        /// stop, and the end tag with symbol 1 returns the result. An empty element returns null
        /// rather than an empty blend. If the input runs out, the partly filled blend is still
        /// returned.
        /// </summary>
        private ColorBlend LoadBlend()
        {
            if (this._reader.IsEmptyElement)
            {
                return null;
            }
            ColorBlend colorBlend = new ColorBlend();
            while (true)
            {
                // Next returning false means no more input; the loop breaks and whatever was
                // collected is returned.
                if (!this.Next())
                {
                    break;
                }
                if (_blendSymbols.ContainsKey(this._reader.Name))
                {
                    short num = _blendSymbols[this._reader.Name];
                    switch (this._reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (num == 2)
                            {
                                // Entries are added in the order they are read.
                                this.LoadBlendEntry(colorBlend);
                            }
                            break;
                        case XmlNodeType.EndElement:
                            if (num == 1)
                            {
                                return colorBlend;
                            }
                            break;
                    }
                }
            }
            return colorBlend;
        }
        /// <summary>
        /// Reads one stop: Color defaults to black, and the Offset attribute supplies the position,
        /// defaulting to 0. An entry with no attributes therefore adds black at offset 0.
        /// </summary>
        private void LoadBlendEntry(ColorBlend blend)
        {
            Color color = this.GetAttribute("Color", Colors.Black);
            float position = this.GetAttribute("Offset", 0f);
            blend.Add(color, position);
        }
        /// <summary>
        /// Loads a body's content into the current _container. It gathers no style values and only
        /// dispatches child elements through _bodySymbols until the end tag with symbol 1 or the
        /// end of input. Unlike the band tables, its numbers start content at 2 with Text, and
        /// include chain, condition, stretcher, page break, TOC and index.
        /// </summary>
        private void LoadBody()
        {
            // With no container set, the method returns before reading any child nodes.
            if (this._container == null)
            {
                return;
            }
            if (this._reader.IsEmptyElement)
            {
                return;
            }
            while (true)
            {
                if (!this.Next())
                {
                    break;
                }
                if (_bodySymbols.ContainsKey(this._reader.Name))
                {
                    short num = _bodySymbols[this._reader.Name];
                    switch (this._reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (num)
                                {
                                    case 2:
                                        // Each content element is added to _container and then
                                        // filled by its loader, which reads through that element's
                                        // end tag.
                                        this.LoadText(this._container.AddText());
                                        break;
                                    case 3:
                                        {
                                            string source = this.GetAttribute("Source", (string)null);
                                            ImageConverter converter = LoadImageConverter(Converter.Split(this.GetAttribute("Converter", (string)null)));
                                            ImageCompressor compressor = LoadImageCompressor(Converter.Split(this.GetAttribute("Compressor", (string)null)));
                                            Image image = this.GetImage(source, converter, compressor);
                                            this.LoadImage(this._container.AddImage(image));
                                            break;
                                        }
                                    case 4:
                                        this.LoadMetafile(this._container.AddMetafile(this.GetMetafile(this.GetAttribute("Source", (string)null))));
                                        break;
                                    case 5:
                                        this.LoadRule(this._container.AddRule());
                                        break;
                                    case 6:
                                        this.LoadGap(this._container.AddGap());
                                        break;
                                    case 7:
                                        this.LoadGroup(this._container.AddGroup());
                                        break;
                                    case 8:
                                        this.LoadChain(this._container.AddChain());
                                        break;
                                    case 9:
                                        this.LoadBand(this._container.AddBand());
                                        break;
                                    case 10:
                                        this.LoadTable(this._container.AddTable());
                                        break;
                                    case 11:
                                        this.LoadGrid(this._container.AddGrid());
                                        break;
                                    case 12:
                                        this.LoadFlow(this._container.AddFlow());
                                        break;
                                    case 13:
                                        this.LoadList(this._container.AddList());
                                        break;
                                    case 14:
                                        this.LoadTree(this._container.AddTree());
                                        break;
                                    case 15:
                                        this.LoadSite(this._container.AddSite());
                                        break;
                                    case 16:
                                        this.LoadCanvas(this._container.AddCanvas());
                                        break;
                                    case 17:
                                        this.LoadRotator(this._container.AddRotator());
                                        break;
                                    case 18:
                                        this.LoadContainer(this._container.AddContainer(this.GetAttribute("Name", (string)null)));
                                        break;
                                    case 19:
                                        // The named container must already be in _containers when
                                        // the condition is read; Fit defaults to false.
                                        this.LoadCondition(this._container.AddCondition(this._containers[this.GetAttribute("Container", (string)null)], this.GetAttribute("Fit", false)));
                                        break;
                                    case 20:
                                        this.LoadStretcher(this._container.AddStretcher());
                                        break;
                                    case 21:
                                        // A page break carries no settings, so there is nothing to
                                        // load.
                                        this._container.AddPageBreak();
                                        break;
                                    case 22:
                                        this.LoadTOC(this._container.AddTOC());
                                        break;
                                    case 23:
                                        this.LoadIndex(this._container.AddIndex());
                                        break;
                                }
                                // continue returns to the while loop, which here has the same
                                // effect as leaving the switch.
                                continue;
                            }
                        case XmlNodeType.EndElement:
                            {
                                // Only symbol 1 on an end tag ends the body; other known end tags
                                // are passed over.
                                if (num == 1)
                                {
                                    return;
                                }
                                continue;
                            }
                    }
                }
            }
        }
    }
}
