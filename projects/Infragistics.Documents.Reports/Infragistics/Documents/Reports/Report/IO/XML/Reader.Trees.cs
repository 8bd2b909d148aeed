/*
 * Reads the tree, tree-node and tree-caption elements of a report XML document, and their reusable
 * patterns, into report objects. It also holds helpers for widths, vertical margins and borders,
 * underlined text runs, viewer preferences and section page properties. Each Load method reads the
 * current element's attributes into a PropertyCollection, then walks its child elements with Next
 * and dispatches each one through a name-to-number symbol table until the element's own end tag
 * appears. Afterwards it builds Borders, Margins and similar objects from the collection and
 * assigns only those that were specified. Patterns stored by Id in _treePatterns are applied by
 * LoadTree when its Pattern attribute names one, so a pattern must be read before any tree that
 * uses it. All methods move the one shared _reader, and each one stops on its own end tag, or on
 * the start tag when the element is empty.
 */
namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    using System;
    using System.Globalization;
    using System.Xml;
    using System.Collections;
    using System.Collections.Generic;
    using Infragistics.Documents.Reports.Utils;
    using Infragistics.Documents.Reports.Report.Table;
    using Infragistics.Documents.Reports.Graphics;
    using Infragistics.Documents.Reports;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.List;
    using Infragistics.Documents.Reports.Report.Tree;
    using Infragistics.Documents.Reports.Report.Text;
    using Infragistics.Documents.Reports.Report.Section;
    using Infragistics.Documents.Reports.Report.Band;
    using Infragistics.Documents.Reports.Report.TOC;
    using Infragistics.Documents.Reports.Report.Index;
    using Infragistics.Documents.Reports.Report.Preferences.PDF;
    using Infragistics.Documents.Reports.Report.Grid;

    internal partial class Reader
    {
        /// <summary>
        /// Tree patterns keyed by their Id attribute. LoadTreePattern adds to it and LoadTree reads
        /// from it. It is used without a null check, so it must exist before either method runs.
        /// </summary>
        private Dictionary<string, TreePattern> _treePatterns;

        //
        // Load
        //
        #region Tree

        private void LoadTree(ITree tree)
        {
            // The pattern is applied before any other attribute is read, so the Width, Borders and
            // other values set below override what the pattern supplied. A Pattern name that is
            // not in the dictionary is silently ignored.
            string pattern = GetAttribute("Pattern", null);
            if (pattern != null && _treePatterns.ContainsKey(pattern))
                tree.ApplyPattern(_treePatterns[pattern]);

            // The current values are passed as fallbacks, so an absent attribute keeps whatever
            // the pattern or the constructor set.
            tree.Width     = LoadWidth(tree.Width);
            tree.Height    = LoadHeight(tree.Height);
            tree.KeepSolid = GetAttribute("KeepSolid", tree.KeepSolid);

            // Collects border, margin, padding and background values from three sources in a fixed
            // order: the shorthand attribute, then dotted attributes such as Borders.Left, then
            // child elements. The objects are built from it only after the whole element has been
            // read.
            PropertyCollection properties = new PropertyCollection();

            // Only Borders is reset to a fresh Borders object for "Default". For Margins, Paddings
            // and Background, "Default" only skips parsing the shorthand attribute, and the dotted
            // attributes and child elements below are still read.
            if (this.ContainsAttribute("Borders", "Default"))
                tree.Borders = new Borders();
            else
                LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", null)));
            if (!this.ContainsAttribute("Margins", "Default"))
                LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", null)));
            if (!this.ContainsAttribute("Paddings", "Default"))
                LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", null)));
            if (!this.ContainsAttribute("Background", "Default"))
                LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", null)));

            // With path "Borders", the helpers look for attributes named with that prefix on this
            // same element, for example Borders.Left. This is separate from the space-split
            // shorthand read above.
            LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", "Background", properties);  

            // A self-closing element produces no EndElement node, so the loop is skipped entirely.
            // Otherwise it would read past the element into its siblings.
            if (!_reader.IsEmptyElement)
            {
                bool loop = true;

                while (loop)
                {
                    // If the document ends before the closing tag, the method returns without
                    // applying the collected borders, margins, paddings or background.
                    if (!Next())
                        return;

                    // Elements and end tags whose names are not in the tree symbol table are
                    // skipped. Their attributes are never read, but the loop keeps going.
                    if (!_treeSymbols.ContainsKey(_reader.Name))
                        continue;

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (_treeSymbols[_reader.Name]) 
                            {
                                case 2:
                                    // Every Node child loads into the same tree.Root, so a second
                                    // top-level Node updates the root again instead of adding a
                                    // sibling.
                                    LoadTreeNode(tree.Root);
                                    break;
                                case 3:
                                    // An empty path means the values are read from attributes on
                                    // the child element itself, for example <Borders Left="..."/>.
                                    LoadBorders("Borders", "", properties);
                                    break;
                                case 4:
                                    LoadMargins("Margins", "", properties);
                                    break;
                                case 5:
                                    LoadPaddings("Paddings", "", properties);
                                    break;
                                case 6:
                                    LoadBackground("Background", "", properties);
                                    break;
                            }

                            break;
                        case XmlNodeType.EndElement:

                            switch (_treeSymbols[_reader.Name])
                            {
                                // Symbol 1 is the tree's own closing tag. A nested Tree is
                                // consumed entirely by its own LoadTree call, so the only end tag
                                // with this symbol that reaches here is this element's.
                                case 1:
                                    loop = false;
                                    break;
                            }

                            break;
                    }
                }
            }

            //
            // Update the tree's properties.
            //

            Borders borders = GetBorders("Borders", properties);
            Margins margins  = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);
           
            // A null result means no source supplied that property, so the tree keeps its current
            // value, which may come from the pattern.
            if (borders != null) tree.Borders = borders;
            if (margins != null) tree.Margins = margins;
            if (paddings != null) tree.Paddings = paddings;
            if (background != null) tree.Background = background;
        }

        private void LoadTreeCaption(ICaption caption)
        {
            // Enum.Parse is case-sensitive here and throws on any name that is not a Layout
            // member. The current Layout, as a string, is the fallback.
            caption.Layout = (Layout) Enum.Parse(typeof(Layout), GetAttribute("Layout", caption.Layout.ToString()), false);
            caption.Width     = LoadWidth(caption.Width);
            caption.Height    = LoadHeight(caption.Height);
            caption.KeepSolid = GetAttribute("KeepSolid", caption.KeepSolid);

            PropertyCollection properties = new PropertyCollection();
            // Captions add Alignment to the set of properties that trees use. It follows the same
            // attribute, dotted-attribute and child-element order.
            LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", null)));
            // As in LoadTree, "Default" resets only Borders to a new object. The other three
            // properties just skip their shorthand attribute.
            if (this.ContainsAttribute("Borders", "Default"))
                caption.Borders = new Borders();
            else
                LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", null)));
            if (!this.ContainsAttribute("Margins", "Default"))
                LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", null)));
            if (!this.ContainsAttribute("Paddings", "Default"))
                LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", null)));
            if (!this.ContainsAttribute("Background", "Default"))
                LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", null)));

            LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", "Background", properties);

            if (!_reader.IsEmptyElement) 
            {
                bool loop = true;

                while (loop)
                {
                    if (!Next())
                        return;

                    // The caption symbol table covers both its property elements (2 to 6) and
                    // every kind of content it can hold (7 to 33). Unknown names are skipped.
                    if (!_treeCaptionSymbols.ContainsKey(_reader.Name))
                        continue;

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (_treeCaptionSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadAlignment("Alignment", "", properties);
                                    break;
                                case 3:
                                    LoadBorders("Borders", "", properties);
                                    break;
                                case 4:
                                    LoadMargins("Margins", "", properties);
                                    break;
                                case 5:
                                    LoadPaddings("Paddings", "", properties);
                                    break;
                                case 6:
                                    LoadBackground("Background", "", properties);
                                    break;
                                case 7:
                                    // The Content attribute becomes the quick text. LoadQuickText
                                    // then reads the rest of that element.
                                    LoadQuickText(caption.AddQuickText(GetAttribute("Content", null)));
                                    break;
                                case 8:
                                {
                                    // The image is built from the Source attribute together with
                                    // an optional converter and compressor, each parsed from its
                                    // space-split attribute, and is added as a quick image. Case
                                    // 12 builds the image the same way but adds a full image
                                    // element.
                                    string              source    = GetAttribute("Source", null);
                                    Reports.Graphics.ImageConverter   converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                    Reports.Graphics.ImageCompressor  compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                    Reports.Graphics.Image       image     = GetImage(source, converter, compressor);
                                    IQuickImage quickImage = caption.AddQuickImage(image);

                                    LoadQuickImage(quickImage);
                                    break;
                                }
                                case 9:
                                    LoadQuickList(caption.AddQuickList());
                                    break;
                                case 10:
                                    LoadQuickTable(caption.AddQuickTable());
                                    break;
                                case 11:
                                    LoadText(caption.AddText());
                                    break;
                                case 12:
                                {
                                    string              source    = GetAttribute("Source", null);
                                    Reports.Graphics.ImageConverter   converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                    Reports.Graphics.ImageCompressor  compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                    Reports.Graphics.Image       image     = GetImage(source, converter, compressor);
                                    IImage          reportImage      = caption.AddImage(image);
                                    
                                    LoadImage(reportImage);
                                    break;
                                }
                                case 13:
                                    // Only the Source attribute is passed to GetMetafile.
                                    // LoadMetafile then reads the remaining attributes of the
                                    // element.
                                    LoadMetafile(caption.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                    break;
                                case 14:
                                    LoadRule(caption.AddRule());
                                    break;
                                case 15:
                                    LoadGap(caption.AddGap());
                                    break;
                                case 16:
                                    LoadGroup(caption.AddGroup());
                                    break;
                                case 17:
                                    LoadChain(caption.AddChain());
                                    break;
                                case 18:
                                    LoadBand(caption.AddBand());
                                    break;
                                case 19:
                                    LoadTable(caption.AddTable());
                                    break;
                                case 20:
                                    LoadGrid(caption.AddGrid());
                                    break;
                                case 21:
                                    LoadFlow(caption.AddFlow());
                                    break;
                                case 22:
                                    LoadList(caption.AddList());
                                    break;
                                case 23:
                                    // A caption can contain a whole nested tree. The recursive
                                    // LoadTree reads up to that inner tree's end tag, so this loop
                                    // resumes right after it.
                                    LoadTree(caption.AddTree());
                                    break;
                                case 24:
                                    LoadSite(caption.AddSite());
                                    break;
                                case 25:
                                    LoadCanvas(caption.AddCanvas());
                                    break;
                                case 26:
                                    LoadRotator(caption.AddRotator());
                                    break;
                                case 27:
                                    LoadContainer(caption.AddContainer(GetAttribute("Name", null)));
                                    break;
                                case 28:
                                    // The condition's container is looked up in _containers by the
                                    // Container attribute, so it relies on an entry stored under
                                    // that name before this point. Fit defaults to false.
                                    LoadCondition(caption.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                    break;
                                case 29:
                                    LoadStretcher(caption.AddStretcher());
                                    break;
                                case 30:
                                    // Dummy and page break entries take no attributes or children
                                    // from the XML. They are added and nothing more is read.
                                    caption.AddDummy();
                                    break;
                                case 31:
                                    caption.AddPageBreak();
                                    break;
                                case 32:
                                    LoadTOC(caption.AddTOC());
                                    break;
                                case 33:
                                    LoadIndex(caption.AddIndex());
                                    break;
                            }

                            break;
                        case XmlNodeType.EndElement:
                            // XmlNodeType.EndElement isn't always raised (for example: "<Alignment Horizontal="Left" Vertical="Top"/>")
                            switch (_treeCaptionSymbols[_reader.Name])
                            {
                                case 1:
                                    loop = false;
                                    break;
                            }

                            break;
                    }
                }
            }

            //
            // Update the tree caption's properties.
            //

            ContentAlignment contentAlignment = GetContentAlignment("Alignment", properties);
            Borders         borders           = GetBorders("Borders", properties);
            Margins         margins           = GetMargins("Margins", properties);
            Paddings        paddings          = GetPaddings("Paddings", properties); 
            Background      background        = GetBackground("Background", properties);

            // Only the properties that some source supplied replace the caption's current values.
            if (contentAlignment != null) caption.Alignment  = contentAlignment;
            if (borders != null)          caption.Borders    = borders;
            if (margins != null)          caption.Margins    = margins;
            if (paddings != null)         caption.Paddings   = paddings;
            if (background != null)       caption.Background = background;  
        }

        private void LoadTreeCaptionPattern(TreeCaptionPattern caption)
        {
            // Unlike LoadTreeCaption, the fallback is the fixed string "Vertical", because a
            // pattern has no earlier value to keep.
            caption.Layout = (Layout)Enum.Parse(typeof(Layout), GetAttribute("Layout", "Vertical"), false);

            PropertyCollection properties = new PropertyCollection();
            // Patterns do not treat "Default" specially, so every shorthand attribute is parsed as
            // given.
            LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", null)));
            LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", null)));
            LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", null)));
            LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", null)));
            LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", null)));
            LoadAlignment("Alignment", "Alignment", properties);
            LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", "Background", properties);

            if (!_reader.IsEmptyElement)
            {
                bool loop = true;
                
                while (loop)
                {
                    if (!Next())
                        return;

                    // Caption patterns accept only the property child elements. Content elements
                    // such as text or images are not in this table and are skipped.
                    if (!_treeCaptionPatternSymbols.ContainsKey(_reader.Name))
                        continue;

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (_treeCaptionPatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadAlignment("Alignment", "", properties);
                                    break;
                                case 3:
                                    LoadBorders("Borders", "", properties);
                                    break;
                                case 4:
                                    LoadMargins("Margins", "", properties);
                                    break;
                                case 5:
                                    LoadPaddings("Paddings", "", properties);
                                    break;
                                case 6:
                                    LoadBackground("Background", "", properties);
                                    break;
                            }

                            break;
                        case XmlNodeType.EndElement:

                            switch (_treeCaptionPatternSymbols[_reader.Name])
                            {
                                case 1:
                                    loop = false;
                                    break;
                            }

                            break;
                    }
                }
            }

            //
            // Update the tree caption pattern's properties.
            //

            ContentAlignment contentAlignment = GetContentAlignment("Alignment", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (contentAlignment != null) caption.Alignment  = contentAlignment;
            if (borders != null)          caption.Borders    = borders;
            if (margins != null)          caption.Margins    = margins;
            if (paddings != null)         caption.Paddings   = paddings;
            if (background != null)       caption.Background = background;
        }

        /// <summary>
        /// Tree lines are stored in the collection exactly like a pen under the given category.
        /// GetTreeLines later turns those values into a Lines object.
        /// </summary>
        private void LoadTreeLines(string category, PropertyCollection properties, string[] values)
        {
            LoadPen(category, properties, values);
        }

        /// <summary>
        /// This path-based overload reads dotted attributes, or the attributes of a Lines child
        /// element when path is empty, through LoadPen.
        /// </summary>
        private void LoadTreeLines(string category, string path, PropertyCollection properties)
        {
            LoadPen(category, path, properties);
        }

        private void LoadTreeNode(INode node)
        {
            //
            // Read the node's attributes. Each attribute are optional and will be
            // set to their default values unless explicitly specified.
            //

            node.Indent    = GetAttribute("Indent", node.Indent);
            // Indent and KeepSolid are read just above Interval. All three use the node's current
            // value as the fallback, so values applied from a tree pattern survive when the
            // attribute is absent.
            node.Interval  = GetAttribute("Interval", node.Interval);
            node.KeepSolid = GetAttribute("KeepSolid", node.KeepSolid);

            PropertyCollection properties = new PropertyCollection();
            // "Default" replaces the lines with a new Lines object and skips the shorthand. A
            // dotted Lines.* attribute or a Lines child element can still override it afterwards.
            if (this.ContainsAttribute("Lines", "Default"))
                node.Lines = new Lines();
            else
                LoadTreeLines("Lines", properties, Converter.Split(GetAttribute("Lines", null)));

            LoadTreeLines("Lines", "Lines", properties);

            if (!_reader.IsEmptyElement)
            {
                bool loop = true;

                while (loop)
                {
                    if (!Next())
                        return;

                    if (!_treeNodeSymbols.ContainsKey(_reader.Name))
                        continue;

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (_treeNodeSymbols[_reader.Name])
                            {
                                // Symbol 1 has two roles. As a start tag it is a child Node,
                                // loaded recursively into a new node from AddNode. As an end tag
                                // it is this node's own closing tag, because nested nodes consume
                                // their own end tags.
                                case 1:
                                    LoadTreeNode(node.AddNode());
                                    break;
                                case 2:
                                    // The Caption element fills the caption object the node
                                    // already has. Repeating it updates the same caption again.
                                    LoadTreeCaption(node.Caption);
                                    break;
                                case 3:
                                    LoadTreeLines("Lines", "", properties);
                                    break;
                            }

                            break;
                        case XmlNodeType.EndElement:

                            switch (_treeNodeSymbols[_reader.Name])
                            {
                                case 1:
                                    loop = false;
                                    break;
                            }

                            break;
                    }
                }
            }

            // Lines are assigned only when at least one source specified them. Otherwise the
            // current or default lines stay.
            Lines lines = GetTreeLines("Lines", properties);
            if (lines != null) 
                node.Lines = lines;
        }

        private void LoadTreeNodePattern(TreeNodePattern node)
        {
            //
            // Read the pattern's attributes.
            //

            node.Indent    = GetAttribute("Indent", 10F);
            // Node patterns fall back to fixed defaults, Indent 10 and Interval 5, rather than to
            // existing values, because a new pattern has nothing to inherit.
            node.Interval  = GetAttribute("Interval", 5F);

            PropertyCollection properties = new PropertyCollection();
            LoadTreeLines("Lines", properties, Converter.Split(GetAttribute("Lines", null)));
            LoadTreeLines("Lines", "Lines", properties);

            if (!_reader.IsEmptyElement)
            {
                bool loop = true;

                while (loop)
                {
                    if (!Next())
                        return;

                    if (!_treeNodePatternSymbols.ContainsKey(_reader.Name))
                        continue;

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (_treeNodePatternSymbols[_reader.Name])
                            {
                                case 2:
                                    // The caption pattern is filled in place on the node pattern's
                                    // own Caption object.
                                    LoadTreeCaptionPattern(node.Caption);
                                    break;
                                case 3:
                                    LoadTreeLines("Lines", "", properties);
                                    break;
                            }

                            break;
                        case XmlNodeType.EndElement:

                            switch (_treeNodePatternSymbols[_reader.Name])
                            {
                                case 1:
                                    loop = false;
                                    break;
                            }

                            break;
                    }
                }
            }

            Lines lines = GetTreeLines("Lines", properties);
            if (lines != null)
                node.Lines = lines;
        }

        private void LoadTreePattern()
        {           
            // The Id is the key that LoadTree's Pattern attribute must match later.
            string      id      = GetAttribute("Id", null);
            TreePattern pattern = new TreePattern();

            PropertyCollection properties = new PropertyCollection();
            LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", null)));
            LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", null)));
            LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", null)));
            LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", null)));
            LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", "Background", properties);

            if (!_reader.IsEmptyElement)
            {
                bool loop = true;

                while (loop)
                {
                    if (!Next())
                        return;

                    if (!_treePatternSymbols.ContainsKey(_reader.Name))
                        continue;

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            switch (_treePatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadBorders("Borders", "", properties);
                                    break;
                                case 3:
                                    LoadMargins("Margins", "", properties);
                                    break;
                                case 4:
                                    LoadPaddings("Paddings", "", properties);
                                    break;
                                case 5:
                                    LoadBackground("Background", "", properties);
                                    break;
                                case 6:
                                    // The node pattern fills pattern.Node in place. Repeated Node
                                    // elements load into that same object.
                                    LoadTreeNodePattern(pattern.Node);
                                    break;
                            }

                            break;
                        case XmlNodeType.EndElement:

                            switch (_treePatternSymbols[_reader.Name])
                            {
                                case 1:
                                    loop = false;
                                    break;
                            }

                            break;
                    }
                }
            }

            // If EOF was reached before the closing tag, the method returned earlier and the
            // pattern was never registered.
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (borders != null) pattern.Borders = borders;
            if (margins != null) pattern.Margins = margins;
            if (paddings != null) pattern.Paddings = paddings;
            if (background != null) pattern.Background = background;

            // Dictionary.Add throws when the Id is already present or missing (null), so each
            // pattern needs a distinct Id. Registration happens only after the whole element has
            // been read.
            _treePatterns.Add(id, pattern);
        }
        #endregion Tree

        #region UnderlinedText

        /// <summary>
        /// Appends the text inside an underline element to text. It uses the incoming font with
        /// Underline added to its style bits and keeps the incoming brush and hyperlink.
        /// </summary>
        private void LoadUnderlinedText(IText text, Infragistics.Documents.Reports.Report.Text.Style style, Infragistics.Documents.Reports.Report.Text.Hyperlink hyperlink)
        {
            Reports.Graphics.Font          font  = style.Font;
            Brush            brush = style.Brush;

            // Nested bold, italic, caps and injector elements receive this underlined style, so
            // formatting accumulates. For example, bold inside underline yields a bold and
            // underlined run.
            style = GetStyle(GetFont(font.Name, font.Size, font.Style | FontStyle.Underline, null), brush);

            // A self-closing underline element contains no text and has no end tag, so there is
            // nothing to read.
            if (_reader.IsEmptyElement) return;

            while (true)
            {
                // This loop reads raw nodes instead of calling Next, because Next would skip the
                // text and whitespace nodes that carry the content.
                if (_reader.EOF) return;

                _reader.Read();

                switch (_reader.NodeType)
                {
                    // Whitespace nodes are appended too, so the spaces between nested runs are
                    // kept in the output text.
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:
                        text.AddContent(_reader.Value, style, hyperlink);
                        break;

                    case XmlNodeType.Element:

                        // Unknown child elements are ignored, but their text content is still
                        // appended by later iterations, using the underlined style.
                        if (_underlinedTextSymbols.ContainsKey(_reader.Name))
                        {
                            switch (_underlinedTextSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadBoldText(text, style, hyperlink);
                                    break;
                                case 3:
                                    LoadItalicText(text, style, hyperlink);
                                    break;
                                case 4:
                                    LoadAllCapsText(text, style, hyperlink);
                                    break;
                                case 5:
                                    LoadSmallCapsText(text, style, hyperlink);
                                    break;
                                case 6:
                                    LoadTextInjector(text, style, hyperlink);
                                    break;
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:

                        // Symbol 1 marks the closing underline tag. End tags of nested formatting
                        // elements are consumed by their own loaders, so they do not stop this
                        // loop.
                        if (_underlinedTextSymbols.ContainsKey(_reader.Name) && _underlinedTextSymbols[_reader.Name] == 1)
                            return;

                        break;

                    case XmlNodeType.Attribute:
                    case XmlNodeType.SignificantWhitespace:
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion UnderlinedText

        #region VerticalBorders

        /// <summary>
        /// Top and bottom borders both receive the same value list, so a single shorthand sets the
        /// two edges alike. An empty or missing list leaves the collection untouched.
        /// </summary>
        private void LoadVerticalBorders(string category, PropertyCollection properties, string[] values)
        {
            if (values == null || values.Length == 0) return;

            // The category and edge are joined without a separator. For example, category
            // "Borders" gives the keys "BordersTop" and "BordersBottom".
            LoadBorder(category + "Top", properties, values);
            LoadBorder(category + "Bottom", properties, values);
        }

        private void LoadVerticalBorders(string category, string path, PropertyCollection properties)
        {
            LoadBorder(category + "Top", path, properties);
            LoadBorder(category + "Bottom", path, properties);
        }
        #endregion VerticalBorders

        #region VerticalMargins

        /// <summary>
        /// Fills only the Top and Bottom keys under the category, converting each value to points
        /// with Converter.ToPoints.
        /// </summary>
        private static void LoadVerticalMargins(string category, PropertyCollection properties, string[] values)
        {
            if (values == null || values.Length == 0) return;

            category = category + ".";

            // One value sets both edges, and two values set top then bottom. Any other count sets
            // nothing. For example, ["5"] stores the same converted value under both Margins.Top
            // and Margins.Bottom.
            switch (values.Length)
            {
                case 1:
                    properties.SetValue(category + "Top",    Converter.ToPoints(values[0]));
                    properties.SetValue(category + "Bottom", Converter.ToPoints(values[0]));
                    break;

                case 2:
                    properties.SetValue(category + "Top", Converter.ToPoints(values[0]));
                    properties.SetValue(category + "Bottom",  Converter.ToPoints(values[1]));
                    break;
            }
        }

        /// <summary>
        /// Reads the Top and Bottom attributes under path and stores only those that are present,
        /// so missing edges keep any value set earlier.
        /// </summary>
        private void LoadVerticalMargins(string category, string path, PropertyCollection properties)
        {
            category = category + ".";
            // An empty path means the bare attribute names Top and Bottom on the current element.
            // Path "Margins" instead looks for Margins.Top and Margins.Bottom.
            if (path.Length > 0) path += ".";

            if (ContainsAttribute(path + "Top"))     properties.SetValue(category + "Top",     GetAttribute(path + "Top",     0F));
            if (ContainsAttribute(path + "Bottom"))  properties.SetValue(category + "Bottom",  GetAttribute(path + "Bottom",  0F));
        }
        #endregion VerticalMargins

        //
        // Preferences
        //
        #region Viewer

        private void LoadViewer(IViewer viewer)
        {
            // Each of the five flags keeps the viewer's current value when its attribute is
            // absent.
            viewer.HideToolbar   = GetAttribute("HideToolbar",   viewer.HideToolbar);
            viewer.HideMenubar   = GetAttribute("HideMenubar",   viewer.HideMenubar);
            viewer.HideWindowUI  = GetAttribute("HideWindowUI",  viewer.HideWindowUI);
            viewer.FitWindow     = GetAttribute("FitWindow",     viewer.FitWindow);
            viewer.CenterWindow  = GetAttribute("CenterWindow",  viewer.CenterWindow);
        }
        #endregion Viewer

        //
        // Tools
        //

        #region Width

        private Width LoadWidth(Width defaultValue)
        {
            // The raw XmlReader lookup returns null when Width is absent, and in that case the
            // supplied default is returned.
            string widthS = _reader.GetAttribute("Width");

            if (widthS != null)
            {
                // The keywords are matched exactly and case-sensitively. Any other spelling falls
                // through to the numeric forms.
                if (widthS.Equals("Auto"))
                    return AutoWidth.Instance;

                if (widthS.Equals("Max"))
                    return MaxWidth.Instance;

                // The bracketed form is tested before the plain percent form, because it also
                // contains '%' but does not end with it.
                if (widthS.EndsWith("]"))
                {
                    int        perc = widthS.IndexOf('%');
                    int        opn  = widthS.IndexOf('[');
                    string     width  = widthS.Substring(0, perc).Trim();
                    // The text between the brackets is extracted and split, and its first two
                    // entries become the extra point values. For "50%[1,2]" (length 8, '[' at
                    // index 3), Substring(4, 3) gives "1,2" and the width part is "50".
                    string     values = widthS.Substring(opn + 1, widthS.Length - opn - 2).Trim();
                    string[]   value  = Converter.Split(values);

                    return new RelativeWidth(Convert.ToSingle(width, Converter.NumberFormatInfo),
                                             Converter.ToPoints(value[0]),
                                             Converter.ToPoints(value[1]));
                }

                // A plain percent such as "25 %" is trimmed to "25" and becomes a RelativeWidth
                // with no bracketed values.
                if (widthS.EndsWith("%"))
                {
                    widthS = widthS.Substring(0, widthS.Length - 1);
                    widthS = widthS.Trim();

                    return new RelativeWidth(Convert.ToSingle(widthS, Converter.NumberFormatInfo));
                }

                // Anything else is treated as an absolute length and converted to points.
                return new FixedWidth(Converter.ToPoints(widthS));
            }

            return defaultValue;
        }
        #endregion Width

        #region IEnumerator

        /// <summary>
        /// Advances the shared reader to the next start or end tag and skips text, comments and
        /// whitespace. It returns false only when the document ends first, which every element loop
        /// treats as the signal to stop.
        /// </summary>
        private bool Next()
        {
            while (!_reader.EOF)
            {
                _reader.Read();

                // Only element boundaries matter to the dispatch loops. Text nodes are read
                // separately, by LoadUnderlinedText, which uses its own read loop.
                if (_reader.NodeType == XmlNodeType.Element ||
                    _reader.NodeType == XmlNodeType.EndElement)
                    return true;
            }

            return false;
        }
        #endregion IEnumerator

        //
        // Utils
        //
        
        #region Point

        private static void SetPoint(string category, PropertyCollection properties, float x, float y)
        {
            // Stores x and y under "category.X" and "category.Y" only when those keys are not
            // already set. For example, if "Pos.X" already holds 3, calling with x = 5 keeps 3.
            category = category + ".";

            properties.SetValue(category + "X", properties.GetValue(category + "X", x));
            properties.SetValue(category + "Y", properties.GetValue(category + "Y", y));
        }
        #endregion Point

        #region Section

        private void UpdateProperties(Infragistics.Documents.Reports.Report.Section.ISection section, PropertyCollection properties)
        {
            // Builds each page property from the keys collected for a section and assigns only the
            // non-null ones, so unspecified page settings are left as they were.
            PageSize        pageSize    = GetPageSize("PageSize", properties);
            ContentAlignment  alignment = GetContentAlignment("PageAlignment", properties);
            Borders         borders     = GetBorders("PageBorders", properties);
            // The margins are read from the "PageSpacings" keys but are assigned to the section's
            // PageMargins.
            Margins         margins     = GetMargins("PageSpacings", properties);
            Paddings        paddings    = GetPaddings("PagePaddings", properties);
            Background      background  = GetBackground("PageBackground", properties);

            if (pageSize != null) section.PageSize = pageSize;
            if (alignment != null) section.PageAlignment = alignment;
            if (borders != null) section.PageBorders = borders;
            if (margins != null) section.PageMargins = margins;
            if (paddings != null) section.PagePaddings = paddings;
            if (background != null) section.PageBackground = background;
        }
        #endregion Section
    }
}
