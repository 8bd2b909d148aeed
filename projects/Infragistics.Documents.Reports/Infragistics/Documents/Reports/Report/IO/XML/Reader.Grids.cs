/*
 * Reads the grid parts of a report from an XML reader: section footers, fragments, gaps, grids
 * with their headers, footers, dividers, columns, rows and cells, and the grid patterns that grids
 * can apply. Each loader reads the current element's attributes first. Unless the element is
 * empty, it then advances with Next() and dispatches on a symbol table that maps tag names to
 * small integers. It stops at an end tag whose name maps to 1, or when Next() reports no more
 * input. Style values are merged into a PropertyCollection and applied only after the element
 * ends. Patterns are stored in _gridPatterns by Id, so a grid can only use a pattern that was read
 * earlier.
 */
using System;
using System.Xml;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    partial class Reader
    {
        /// <summary>
        /// Fills a section footer from the current element. Height and Repeat come from attributes,
        /// and each recognised child element adds one item to the footer. Height falls back to 0
        /// rather than to the footer's present height, while Repeat keeps its present value when
        /// the attribute is absent. The method returns at an end tag whose name maps to 1, or when
        /// Next() returns false and the while loop ends.
        /// </summary>
        private void LoadFooter(ISectionFooter footer)
        {
            footer.Height = GetAttribute("Height", 0f);
            footer.Repeat = GetAttribute("Repeat", footer.Repeat);
            // A self-closing element has no children and no separate end tag, so reading on would
            // walk into the elements that follow it. Returning here leaves the reader where it is
            // and keeps only the two attribute values.
            if (_reader.IsEmptyElement)
                return;
            // Next() advances the shared _reader, and its false result ends the loop. That means
            // input ending before the closing tag simply stops the read without any error raised
            // here.
            while (Next())
            {
                // Names missing from _footerSymbols are skipped without effect, so unrecognised
                // markup between the footer's children does not stop the read. It also means the
                // indexer on the next line never sees an unknown key.
                if (!_footerSymbols.ContainsKey(_reader.Name))
                    continue;
                switch (_footerSymbols[_reader.Name])
                {
                    #region Footer

                    // Only the closing tag ends the footer. An opening tag whose name maps to 1
                    // reaches break and is ignored, so the loop keeps going.
                    case 1: // Atom_Footer
                        if (_reader.NodeType == XmlNodeType.EndElement)
                            return;
                        break;

                    #endregion

                    #region Shapes

                    case 2: // Atom_Text
                        // Every child case acts only on the opening tag. A closing tag with the
                        // same name reaches this switch too, and the NodeType check passes it
                        // over.
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Text
                            {
                                // Positioned items take Left, Top and Angle from the child's own
                                // attributes, each defaulting to 0. These values go to the Add
                                // call before the matching loader reads the rest of the element.
                                // For example, Left="10" with no Top or Angle passes 10, 0 and 0
                                // to AddText.
                                var itext = footer.AddText(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadText(itext);
                            }
                            #endregion
                        }
                        break;

                    case 3: // Atom_Image
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Image
                            {
                                // The image is built from three attributes. Source is read as a
                                // string, and the Converter and Compressor values are split by
                                // Converter.Split and turned into a converter and a compressor.
                                // GetImage combines all three before the image is added at its
                                // Left, Top and Angle.
                                var source = GetAttribute("Source", (string)null);
                                var imageConverter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                var imageCompressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                var image = GetImage(source, imageConverter, imageCompressor);
                                var iimage = footer.AddImage(image, GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadImage(iimage);
                            }
                            #endregion
                        }
                        break;

                    case 4: // Atom_Metafile
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Metafile
                            {
                                // A metafile reads only Source. No converter or compressor is
                                // read, unlike the image case, and the position attributes default
                                // to 0 as for the other positioned items.
                                var imetafile = footer.AddMetafile(GetMetafile(GetAttribute("Source", (string)null)), GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadMetafile(imetafile);
                            }
                            #endregion
                        }
                        break;

                    case 5: // Atom_Rule
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Rule
                            {
                                var irule = footer.AddRule(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadRule(irule);
                            }
                            #endregion
                        }
                        break;

                    case 6: // Atom_Group
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Group
                            {
                                // Groups, bands, tables, grids, flows, lists, trees and sites all
                                // follow the same two steps. The Add call takes the three position
                                // values, and then the type's own loader continues reading from
                                // the same _reader.
                                var igroup = footer.AddGroup(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadGroup(igroup);
                            }
                            #endregion
                        }
                        break;

                    case 7: // Atom_Band
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Band
                            {
                                var iband = footer.AddBand(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadBand(iband);
                            }
                            #endregion
                        }
                        break;

                    case 8: // Atom_Table
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Table
                            {
                                var itable = footer.AddTable(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadTable(itable);
                            }
                            #endregion
                        }
                        break;

                    case 9: // Atom_Grid
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Grid
                            {
                                // A grid in a footer enters LoadGrid, which reads up to the grid's
                                // own closing tag. Only after that does this loop resume with the
                                // footer's next child.
                                var igrid = footer.AddGrid(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadGrid(igrid);
                            }
                            #endregion
                        }
                        break;

                    case 10: // Atom_Flow
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Flow
                            {
                                var iflow = footer.AddFlow(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadFlow(iflow);
                            }
                            #endregion
                        }
                        break;

                    case 11: // Atom_List
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region List
                            {
                                var ilist = footer.AddList(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadList(ilist);
                            }
                            #endregion
                        }
                        break;

                    case 12: // Atom_Tree
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Tree
                            {
                                var itree = footer.AddTree(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadTree(itree);
                            }
                            #endregion
                        }
                        break;

                    case 13: // Atom_Site
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Site
                            {
                                var isite = footer.AddSite(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadSite(isite);
                            }
                            #endregion
                        }
                        break;

                    #region Shapes

                    case 14: // Atom_Label
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Label
                            {
                                // Shape cases go through footer.Shapes and pass no Left, Top or
                                // Angle. Whatever geometry a shape has is read entirely by its own
                                // loader.
                                var ilabel = footer.Shapes.AddLabel();
                                LoadLabel(ilabel);
                            }
                            #endregion
                        }
                        break;

                    case 15: // Atom_Line
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Line
                            {
                                var iline = footer.Shapes.AddLine();
                                LoadLine(iline);
                            }
                            #endregion
                        }
                        break;

                    case 16: // Atom_Polyline
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Polyline
                            {
                                var ipolyline = footer.Shapes.AddPolyline();
                                LoadPolyline(ipolyline);
                            }
                            #endregion
                        }
                        break;

                    case 17: // Atom_Polygon
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Polygon
                            {
                                var ipolygon = footer.Shapes.AddPolygon();
                                LoadPolygon(ipolygon);
                            }
                            #endregion
                        }
                        break;

                    case 18: // Atom_Rectangle
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Rectangle
                            {
                                var irectangle = footer.Shapes.AddRectangle();
                                LoadRectangle(irectangle);
                            }
                            #endregion
                        }
                        break;

                    case 19: // Atom_Ellipse
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Ellipse
                            {
                                var iellipse = footer.Shapes.AddEllipse();
                                LoadEllipse(iellipse);
                            }
                            #endregion
                        }
                        break;

                    case 20: // Atom_Arc
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Arc
                            {
                                var iarc = footer.Shapes.AddArc();
                                LoadArc(iarc);
                            }
                            #endregion
                        }
                        break;

                    case 21: // Atom_Pie
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Pie
                            {
                                var ipie = footer.Shapes.AddPie();
                                LoadPie(ipie);
                            }
                            #endregion
                        }
                        break;

                    case 22: // Atom_Path
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Path
                            {
                                var ipath = footer.Shapes.AddPath();
                                LoadPath(ipath);
                            }
                            #endregion
                        }
                        break;

                    #endregion

                    case 23: // Atom_Canvas
                        if (_reader.NodeType == XmlNodeType.Element)
                        {
                            #region Canvas
                            {
                                // The canvas is positioned like the items before the shape cases,
                                // with Left, Top and Angle each defaulting to 0, even though its
                                // symbol number comes after the shapes.
                                var icanvas = footer.AddCanvas(GetAttribute("Left", 0f), GetAttribute("Top", 0f), GetAttribute("Angle", 0f));
                                LoadCanvas(icanvas);
                            }
                            #endregion
                        }
                        break;

                    #endregion

                }
            }
        }

        /// <summary>
        /// Reads a fragment element by handing each recognised child section to its loader:
        /// resources, colors, pens, brushes, fonts, styles, patterns and body. No attributes of the
        /// fragment itself are read. The sections are processed in the order they appear in the
        /// document, each as its opening tag is met.
        /// </summary>
        private void LoadFragment()
        {
            // A self-closing fragment has no sections. Returning here keeps the loop from reading
            // the elements that follow it.
            if (_reader.IsEmptyElement)
                return;
            while (Next())
            {
                if (!_fragmentSymbols.ContainsKey(_reader.Name))
                    continue;
                // Like LoadFooter, this loop has no separate flag. It ends either by returning at
                // a closing tag mapped to 1 or when Next() returns false.
                switch (_fragmentSymbols[_reader.Name])
                {
                    case 1: // Atom_Fragment
                        if (_reader.NodeType == XmlNodeType.EndElement)
                            return;
                        break;

                    case 2: // Atom_Resources
                        // Each section loader is called only on an opening tag. The matching
                        // closing tag, if the loader leaves the reader before it, reaches this
                        // switch and is passed over.
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadResources();
                        break;

                    case 3: // Atom_Colors
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadColors();
                        break;

                    case 4: // Atom_Pens
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadPens();
                        break;

                    case 5: // Atom_Brushes
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadBrushes();
                        break;

                    case 6: // Atom_Fonts
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadFonts();
                        break;

                    case 7: // Atom_Styles
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadStyles();
                        break;

                    case 8: // Atom_Patterns
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadPatterns();
                        break;

                    case 9: // Atom_Body
                        if (_reader.NodeType == XmlNodeType.Element)
                            LoadBody();
                        break;

                }
            }
        }

        /// <summary>
        /// A gap carries only a height. The current height is handed to LoadHeight as its fallback
        /// argument, and the result is written back.
        /// </summary>
        private void LoadGap(IGap gap)
        {
            gap.Height = LoadHeight(gap.Height);
        }

        /// <summary>
        /// Fills a grid from the current element. An optional pattern is applied first, then size
        /// and flags are read, then style attributes, then child elements such as the header,
        /// footer, divider, columns, rows and style elements. Style values from every source go
        /// into one PropertyCollection and are assigned to the grid only after the closing tag.
        /// LoadGrid can re-enter itself through a cell's grid child. Each call has its own
        /// collection and inside flag, so nested grids never share style values.
        /// </summary>
        private void LoadGrid(IGrid grid)
        {
            // The pattern is applied before anything else, so the attributes and children read
            // afterwards can override what it set. A missing Pattern attribute, or a name not yet
            // stored by LoadGridPattern, is ignored without error and the grid starts from its
            // existing values.
            var gridPattern = GetAttribute("Pattern", (string)null);
            if (gridPattern != null && _gridPatterns.ContainsKey(gridPattern))
                grid.ApplyPattern(_gridPatterns[gridPattern]);
            // Width and Height pass in the current values, which may already come from the
            // pattern. LoadWidth and LoadHeight receive those as their fallback arguments.
            grid.Width = LoadWidth(grid.Width);
            grid.Height = LoadHeight(grid.Height);
            // KeepSolid and Stretch keep their current values, possibly set by the pattern, when
            // the attributes are absent.
            grid.KeepSolid = GetAttribute("KeepSolid", grid.KeepSolid);
            grid.Stretch = GetAttribute("Stretch", grid.Stretch);
            // This collection gathers every border, margin, padding and background value for this
            // grid. Attributes and child elements both write into it. Nothing from it reaches the
            // grid until after the loop, once all sources have been merged.
            var propertyCollection = new PropertyCollection();
            // When ContainsAttribute("Borders", "Default") holds, the grid's borders are replaced
            // at once with a new Borders object, discarding any set by the pattern. For Margins,
            // Paddings and Background the same value only stops the attribute from being parsed,
            // and their current values stay. A later child element can still add values to the
            // collection, and those are applied at the end.
            if (ContainsAttribute("Borders", "Default"))
                grid.Borders = new Borders();
            else
                LoadBorders("Borders", propertyCollection, Converter.Split(GetAttribute("Borders", null)));
            if (!ContainsAttribute("Margins", "Default"))
                LoadMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            if (!ContainsAttribute("Paddings", "Default"))
                LoadPaddings("Paddings", propertyCollection, Converter.Split(GetAttribute("Paddings", null)));
            if (!ContainsAttribute("Background", "Default"))
                LoadBackground("Background", propertyCollection, Converter.Split(GetAttribute("Background", null)));
            // The overloads taking a second name string run after the single-attribute parsing.
            // Child elements later call the same overloads with an empty string, and every call
            // writes into the same collection.
            LoadBorders("Borders", "Borders", propertyCollection);
            LoadMargins("Margins", "Margins", propertyCollection);
            LoadPaddings("Paddings", "Paddings", propertyCollection);
            LoadBackground("Background", "Background", propertyCollection);
            // For a self-closing grid the loop is skipped. The values gathered from attributes are
            // still applied after it.
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    // If the input ends before the grid's closing tag, the method returns here.
                    // The collected borders, margins, paddings and background are then never
                    // applied, although the pattern, size and flags set above remain.
                    if (!Next())
                        return;
                    // Unknown names are skipped, so the indexer lookups below always find their
                    // key.
                    if (!_gridSymbols.ContainsKey(_reader.Name))
                        continue;
                    // Every continue inside these nested switches resumes the while loop, because
                    // a C# switch has no continue of its own. Every path ends in continue, so
                    // control never falls out of a case.
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Header, footer and divider are objects the grid already holds,
                            // loaded in place, so two header children load into the same
                            // grid.Header one after the other. Column and row children instead
                            // call AddColumn or AddRow first, so two column children make two
                            // AddColumn calls.
                            switch (_gridSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadGridHeader(grid.Header);
                                    continue;
                                case 3:
                                    LoadGridFooter(grid.Footer);
                                    continue;
                                case 4:
                                    LoadGridDivider(grid.Divider);
                                    continue;
                                case 5:
                                    // A style child passes an empty string as the second name,
                                    // while the attribute pass above passed the property name.
                                    // Both write into the same collection under the first name.
                                    LoadBorders("Borders", "", propertyCollection);
                                    continue;
                                case 6:
                                    LoadMargins("Margins", "", propertyCollection);
                                    continue;
                                case 7:
                                    LoadPaddings("Paddings", "", propertyCollection);
                                    continue;
                                case 8:
                                    LoadBackground("Background", "", propertyCollection);
                                    continue;
                                case 9:
                                    LoadGridColumn(grid.AddColumn());
                                    continue;
                                case 10:
                                    LoadGridRow(grid.AddRow());
                                    continue;
                                default:
                                    continue;
                            }
                        // An end tag whose name maps to 1 ends the loop. An end tag mapped to any
                        // other id leaves it running, because those names are only acted on as
                        // opening tags.
                        case XmlNodeType.EndElement:
                            if (_gridSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // Each Get call builds the merged value from the collection. A null result leaves the
            // grid's current value untouched, whether that came from the pattern, the Default
            // reset or the grid's construction.
            var borders = GetBorders("Borders", propertyCollection);
            var margins = GetMargins("Margins", propertyCollection);
            var paddings = GetPaddings("Paddings", propertyCollection);
            var background = GetBackground("Background", propertyCollection);
            if (borders != null)
                grid.Borders = borders;
            if (margins != null)
                grid.Margins = margins;
            if (paddings != null)
                grid.Paddings = paddings;
            // The early return when background is null has the same effect as the checks above:
            // the grid's background is only assigned when a value was built.
            if (background == null)
                return;
            grid.Background = background;
        }

        /// <summary>
        /// Fills one grid cell from the current element. Spans and height are read first, then
        /// alignment, borders, paddings and background from attributes. The child loop then handles
        /// style elements and content children. Each content child is created on the cell, in
        /// document order, and loaded by its own loader. The merged style values are assigned only
        /// after the cell's closing tag.
        /// </summary>
        private void LoadGridCell(IGridCell cell)
        {
            // ColSpan and RowSpan default to the cell's current values. For example, ColSpan="2"
            // with no RowSpan sets ColSpan to 2 and writes the existing RowSpan back unchanged.
            cell.ColSpan = GetAttribute("ColSpan", cell.ColSpan);
            cell.RowSpan = GetAttribute("RowSpan", cell.RowSpan);
            cell.Height = LoadHeight(cell.Height);
            var propertyCollection = new PropertyCollection();
            // Alignment is parsed with no Default check, unlike the borders, paddings and
            // background below. No margins are read for a cell.
            LoadAlignment("Alignment", propertyCollection, Converter.Split(GetAttribute("Alignment", null)));
            LoadAlignment("Alignment", "Alignment", propertyCollection);
            // A Default value here only skips parsing the attribute. Unlike LoadGrid's borders,
            // the cell's borders are not reset.
            if (!ContainsAttribute("Borders", "Default"))
                LoadBorders("Borders", propertyCollection, Converter.Split(GetAttribute("Borders", null)));
            if (!ContainsAttribute("Paddings", "Default"))
                LoadPaddings("Paddings", propertyCollection, Converter.Split(GetAttribute("Paddings", null)));
            if (!ContainsAttribute("Background", "Default"))
                LoadBackground("Background", propertyCollection, Converter.Split(GetAttribute("Background", null)));
            LoadBorders("Borders", "Borders", propertyCollection);
            LoadPaddings("Paddings", "Paddings", propertyCollection);
            LoadBackground("Background", "Background", propertyCollection);
            // A self-closing cell gets no content, but the attribute values are still applied
            // after the loop.
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    // If the input ends before the cell's closing tag, the method returns and the
                    // cell's alignment, borders, paddings and background are not applied.
                    if (!Next())
                        return;
                    if (!_gridCellSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Ids 2 to 5 feed the property collection. Ids 6 to 32 each create a
                            // content item on the cell. Creating the item before its loader runs
                            // means the item exists even if its loader reads nothing more.
                            switch (_gridCellSymbols[_reader.Name])
                            {
                                #region Attribs

                                case 2: // Atom_Alignment
                                    LoadAlignment("Alignment", "", propertyCollection);
                                    continue;
                                case 3: // Atom_Borders
                                    LoadBorders("Borders", "", propertyCollection);
                                    continue;
                                case 4: // Atom_Paddings
                                    LoadPaddings("Paddings", "", propertyCollection);
                                    continue;
                                case 5: // Atom_Background
                                    LoadBackground("Background", "", propertyCollection);
                                    continue;

                                #endregion

                                #region Content Models

                                case 6: // Atom_QuickText
                                    {
                                        // Quick text takes its content from the Content attribute,
                                        // passed straight to AddQuickText. LoadQuickText then
                                        // reads the rest of the element.
                                        var iquickText = cell.AddQuickText(GetAttribute("Content", null));
                                        LoadQuickText(iquickText);
                                        continue;
                                    }
                                case 7: // Atom_QuickImage
                                    {
                                        // Same image construction as in LoadFooter: Source plus a
                                        // converter and a compressor, each split by
                                        // Converter.Split. Here the image is added with no Left,
                                        // Top or Angle.
                                        var source = GetAttribute("Source", (string)null);
                                        var imageConverter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                        var imageCompressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                        var image = GetImage(source, imageConverter, imageCompressor);
                                        var iquickImage = cell.AddQuickImage(image);
                                        LoadQuickImage(iquickImage);
                                        continue;
                                    }
                                case 8: // Atom_QuickList
                                    {
                                        var iquickList = cell.AddQuickList();
                                        LoadQuickList(iquickList);
                                        continue;
                                    }
                                case 9: // Atom_QuickTable
                                    {
                                        var iquickTable = cell.AddQuickTable();
                                        LoadQuickTable(iquickTable);
                                        continue;
                                    }

                                // Plain text, image and metafile are the full forms of the quick
                                // items above. Only the image reads attributes before creation;
                                // text and metafile pass just what their Add calls need.
                                case 10: // Atom_Text
                                    {
                                        var itext = cell.AddText();
                                        LoadText(itext);
                                        continue;
                                    }
                                case 11: // Atom_Image
                                    {
                                        var source = GetAttribute("Source", (string)null);
                                        var imageConverter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                        var imageCompressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                        var image = GetImage(source, imageConverter, imageCompressor);
                                        var iimage = cell.AddImage(image);
                                        LoadImage(iimage);
                                        continue;
                                    }
                                case 12: // Atom_Metafile
                                    {
                                        // The metafile is fetched from the Source attribute before
                                        // AddMetafile, and LoadMetafile then reads the rest of the
                                        // element.
                                        var metafile = GetMetafile(GetAttribute("Source", (string)null));
                                        var imetafile = cell.AddMetafile(metafile);
                                        LoadMetafile(imetafile);
                                        continue;
                                    }
                                // Rule and gap are created and loaded in one step, with nothing
                                // read before creation.
                                case 13: // Atom_Rule
                                    LoadRule(cell.AddRule());
                                    continue;

                                case 14: // Atom_Gap
                                    LoadGap(cell.AddGap());
                                    continue;

                                case 15: // Atom_Group
                                    {
                                        var igroup = cell.AddGroup();
                                        LoadGroup(igroup);
                                        continue;
                                    }
                                case 16: // Atom_Chain
                                    {
                                        var ichain = cell.AddChain();
                                        LoadChain(ichain);
                                        continue;
                                    }
                                case 17: // Atom_Band
                                    {
                                        var band = cell.AddBand();
                                        LoadBand(band);
                                        continue;
                                    }
                                case 18: // Atom_Table
                                    {
                                        var itable = cell.AddTable();
                                        LoadTable(itable);
                                        continue;
                                    }
                                // A nested grid re-enters LoadGrid, which reads up to its own
                                // closing tag on the shared reader. This loop resumes only after
                                // that, so the inner grid's children never reach this switch.
                                case 19: // Atom_Grid
                                    {
                                        var igrid = cell.AddGrid();
                                        LoadGrid(igrid);
                                        continue;
                                    }
                                case 20: // Atom_Flow
                                    {
                                        var flow = cell.AddFlow();
                                        LoadFlow(flow);
                                        continue;
                                    }
                                case 21: // Atom_List
                                    {
                                        var ilist = cell.AddList();
                                        LoadList(ilist);
                                        continue;
                                    }
                                case 22: // Atom_Tree
                                    {
                                        var itree = cell.AddTree();
                                        LoadTree(itree);
                                        continue;
                                    }
                                case 23: // Atom_Site
                                    {
                                        var site = cell.AddSite();
                                        LoadSite(site);
                                        continue;
                                    }
                                case 24: // Atom_Canvas
                                    {
                                        var canvas = cell.AddCanvas();
                                        LoadCanvas(canvas);
                                        continue;
                                    }
                                case 25: // Atom_Rotator
                                    {
                                        var irotator = cell.AddRotator();
                                        LoadRotator(irotator);
                                        continue;
                                    }
                                case 26: // Atom_Container
                                    {
                                        // The container's name comes from the Name attribute and
                                        // is passed to AddContainer before LoadContainer reads the
                                        // rest.
                                        var icontainer = cell.AddContainer(GetAttribute("Name", null));
                                        LoadContainer(icontainer);
                                        continue;
                                    }
                                case 27: // Atom_Condition
                                    {
                                        // The Container attribute's value is used as a key into
                                        // _containers at this point, so the condition is bound to
                                        // a container object that is already stored there. Fit
                                        // defaults to false when absent.
                                        var icondition = cell.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false));
                                        LoadCondition(icondition);
                                        continue;
                                    }
                                case 28: // Atom_Stretcher
                                    {
                                        var istretcher = cell.AddStretcher();
                                        LoadStretcher(istretcher);
                                        continue;
                                    }
                                case 29: // Atom_Dummy
                                    // Dummy and page break call no loader. Nothing more of their
                                    // elements is read by this case.
                                    cell.AddDummy();
                                    continue;

                                case 30: // Atom_PageBreak
                                    cell.AddPageBreak();
                                    continue;

                                // Table of contents and index are created empty on the cell and
                                // then filled by their loaders.
                                case 31: // Atom_TOC
                                    {
                                        var itoc = cell.AddTOC();
                                        LoadTOC(itoc);
                                        continue;
                                    }
                                case 32: // Atom_Index
                                    {
                                        var iindex = cell.AddIndex();
                                        LoadIndex(iindex);
                                        continue;
                                    }

                                #endregion

                                default:
                                    continue;
                            }
                        // The lookup is known to succeed because unknown names were skipped
                        // earlier. Only an end tag mapped to 1 ends the cell. Closing tags of
                        // content children mapped to other ids are passed over.
                        case XmlNodeType.EndElement:
                            if (_gridCellSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;

                        default:
                            continue;
                    }
                }
            }
            // Alignment, borders, paddings and background are each assigned only when the merged
            // result is not null. A cell with no such attributes or children keeps its current
            // values.
            var contentAlignment = GetContentAlignment("Alignment", propertyCollection);
            var borders = GetBorders("Borders", propertyCollection);
            var paddings = GetPaddings("Paddings", propertyCollection);
            var background = GetBackground("Background", propertyCollection);
            if (contentAlignment != null)
                cell.Alignment = contentAlignment;
            if (borders != null)
                cell.Borders = borders;
            if (paddings != null)
                cell.Paddings = paddings;
            if (background == null)
                return;
            cell.Background = background;
        }

        /// <summary>
        /// Fills the cell template of a grid pattern. It mirrors LoadGridCell's style handling but
        /// has no Default checks, no spans or height, and no content. Every style attribute is
        /// parsed unconditionally, and the template's values are replaced only where a merged
        /// result is not null.
        /// </summary>
        private void LoadGridCellPattern(GridCellPattern cell)
        {
            var propertyCollection = new PropertyCollection();
            LoadAlignment("Alignment", propertyCollection, Converter.Split(GetAttribute("Alignment", null)));
            LoadAlignment("Alignment", "Alignment", propertyCollection);
            LoadBorders("Borders", propertyCollection, Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", propertyCollection);
            LoadPaddings("Paddings", propertyCollection, Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", propertyCollection);
            LoadBackground("Background", propertyCollection, Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", propertyCollection);
            // A self-closing template still gets its attribute values applied after the loop.
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    // Running out of input here returns before any merged style value reaches the
                    // template.
                    if (!Next())
                        return;
                    if (!_gridCellPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Only the four style elements are acted on. Other known names fall to
                            // default and are passed over.
                            switch (_gridCellPatternSymbols[_reader.Name])
                            {
                                case 2: // Atom_Alignment
                                    LoadAlignment("Alignment", "", propertyCollection);
                                    continue;
                                case 3: // Atom_Borders
                                    LoadBorders("Borders", "", propertyCollection);
                                    continue;
                                case 4: // Atom_Paddings
                                    LoadPaddings("Paddings", "", propertyCollection);
                                    continue;
                                case 5: // Atom_Background
                                    LoadBackground("Background", "", propertyCollection);
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridCellPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // Because only non-null results are assigned, loading the same template twice keeps
            // earlier values wherever the second element gives none.
            var contentAlignment = GetContentAlignment("Alignment", propertyCollection);
            var borders = GetBorders("Borders", propertyCollection);
            var paddings = GetPaddings("Paddings", propertyCollection);
            var background = GetBackground("Background", propertyCollection);
            if (contentAlignment != null)
                cell.Alignment = contentAlignment;
            if (borders != null)
                cell.Borders = borders;
            if (paddings != null)
                cell.Paddings = paddings;
            if (background == null)
                return;
            cell.Background = background;
        }

        /// <summary>
        /// Fills a grid column with a width and horizontal margins only. Unlike rows, dividers,
        /// headers and footers, a Margins value of Default does not reset anything; it only skips
        /// parsing the attribute, so the column keeps its current margins unless a child element
        /// supplies some.
        /// </summary>
        private void LoadGridColumn(IGridColumn column)
        {
            // The current width is the fallback argument to LoadWidth, so a column added by
            // AddColumn keeps its starting width when LoadWidth returns it.
            column.Width = LoadWidth(column.Width);
            var propertyCollection = new PropertyCollection();
            if (!ContainsAttribute("Margins", "Default"))
                LoadHorizontalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadHorizontalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    // Returning early on end of input skips the margin assignment below.
                    if (!Next())
                        return;
                    if (!_gridColumnSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Among opening tags only id 2 matters, and it adds horizontal margins
                            // from a child element to the same collection. Other known names are
                            // passed over.
                            if (_gridColumnSymbols[_reader.Name] == 2)
                                LoadHorizontalMargins("Margins", "", propertyCollection);
                            continue;
                        case XmlNodeType.EndElement:
                            if (_gridColumnSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // A null result leaves the column's margins as they were.
            var horizontalMargins = GetHorizontalMargins("Margins", propertyCollection);
            if (horizontalMargins == null)
                return;
            column.Margins = horizontalMargins;
        }

        /// <summary>
        /// Fills a pattern's column template. It reads horizontal margins from the attribute and
        /// from child elements, with no width and no Default check, and assigns them only when the
        /// merged result is not null.
        /// </summary>
        private void LoadGridColumnPattern(GridColumnPattern column)
        {
            var propertyCollection = new PropertyCollection();
            LoadHorizontalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadHorizontalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridColumnPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // As in LoadGridColumn, only id 2 is acted on among opening tags.
                            if (_gridColumnPatternSymbols[_reader.Name] == 2)
                                LoadHorizontalMargins("Margins", "", propertyCollection);
                            continue;
                        case XmlNodeType.EndElement:
                            if (_gridColumnPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            var horizontalMargins = GetHorizontalMargins("Margins", propertyCollection);
            if (horizontalMargins == null)
                return;
            column.Margins = horizontalMargins;
        }

        /// <summary>
        /// Fills a grid divider. Inner, height and vertical margins are read from attributes, and
        /// margin elements and cells come from children. Cells are added with AddCell and loaded by
        /// LoadGridCell, so the divider gets one new cell for each cell child, in document order.
        /// Margins are assigned last, and only when the merged result is not null.
        /// </summary>
        private void LoadGridDivider(IGridDivider divider)
        {
            // Inner keeps its current value when the attribute is absent.
            divider.Inner = GetAttribute("Inner", divider.Inner);
            divider.Height = LoadHeight(divider.Height);
            var propertyCollection = new PropertyCollection();
            // A Margins value of Default replaces the divider's margins with a new VerticalMargins
            // at once. A margin child element read later can still put values in the collection,
            // and those then replace the reset margins at the end.
            if (ContainsAttribute("Margins", "Default"))
                divider.Margins = new VerticalMargins();
            else
                LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    // Ending early on lost input skips the margin assignment, but cells already
                    // added stay on the divider.
                    if (!Next())
                        return;
                    if (!_gridDividerSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridDividerSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // Each cell child calls divider.AddCell, so three cell
                                    // children give the divider three cells.
                                    LoadGridCell(divider.AddCell());
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridDividerSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            divider.Margins = verticalMargins;
        }

        /// <summary>
        /// Fills a pattern's divider template. Unlike LoadGridDivider, Inner defaults to false
        /// rather than to the current value, so a template element without Inner sets it to false.
        /// There is no height, and margins are parsed with no Default check.
        /// </summary>
        private void LoadGridDividerPattern(GridDividerPattern divider)
        {
            divider.Inner = GetAttribute("Inner", false);
            var propertyCollection = new PropertyCollection();
            LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridDividerPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridDividerPatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // The template holds a single Cell, loaded in place. A second
                                    // cell child reloads the same object, and its non-null values
                                    // replace those from the first.
                                    LoadGridCellPattern(divider.Cell);
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridDividerPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // Only a non-null merged result replaces the template's margins.
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            divider.Margins = verticalMargins;
        }

        /// <summary>
        /// Fills a grid footer. Repeat, height and vertical margins are read from attributes, and
        /// cells and margin elements come from children. Its structure matches LoadGridDivider,
        /// with Repeat in place of Inner. Each cell child adds a new cell through AddCell, and
        /// margins are assigned last when not null.
        /// </summary>
        private void LoadGridFooter(IGridFooter footer)
        {
            // Repeat keeps the footer's current value when the attribute is absent. This differs
            // from LoadGridFooterPattern, which falls back to false.
            footer.Repeat = GetAttribute("Repeat", footer.Repeat);
            footer.Height = LoadHeight(footer.Height);
            var propertyCollection = new PropertyCollection();
            // Default resets the margins at once to a new VerticalMargins. Values from margin
            // child elements can still replace them after the loop.
            if (ContainsAttribute("Margins", "Default"))
                footer.Margins = new VerticalMargins();
            else
                LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridFooterSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridFooterSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // Every cell child adds a new footer cell, in document order.
                                    LoadGridCell(footer.AddCell());
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridFooterSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // An early return on lost input skips this assignment but keeps the cells already
            // added.
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            footer.Margins = verticalMargins;
        }

        /// <summary>
        /// Fills a pattern's footer template. Repeat defaults to false, margins are parsed with no
        /// Default check, and the single template cell is loaded in place by LoadGridCellPattern.
        /// </summary>
        private void LoadGridFooterPattern(GridFooterPattern footer)
        {
            footer.Repeat = GetAttribute("Repeat", false);
            var propertyCollection = new PropertyCollection();
            LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridFooterPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridFooterPatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // Repeated cell children reload the same footer.Cell, and
                                    // later non-null values win.
                                    LoadGridCellPattern(footer.Cell);
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridFooterPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            footer.Margins = verticalMargins;
        }

        /// <summary>
        /// Fills a grid header in the same way as LoadGridFooter: Repeat, height and vertical
        /// margins from attributes, then cells and margin elements from children. Repeat falls back
        /// to the current value, and a Margins value of Default resets the margins before any child
        /// values are merged.
        /// </summary>
        private void LoadGridHeader(IGridHeader header)
        {
            header.Repeat = GetAttribute("Repeat", header.Repeat);
            header.Height = LoadHeight(header.Height);
            var propertyCollection = new PropertyCollection();
            // Default replaces the margins right away. A later margin child can still set them
            // through the collection.
            if (ContainsAttribute("Margins", "Default"))
                header.Margins = new VerticalMargins();
            else
                LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridHeaderSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridHeaderSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // Each cell child adds a new header cell through AddCell.
                                    LoadGridCell(header.AddCell());
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridHeaderSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // Margins are assigned only after the closing tag and only when the merged result is
            // not null.
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            header.Margins = verticalMargins;
        }

        /// <summary>
        /// Fills a pattern's header template. Repeat defaults to false, margins have no Default
        /// check, and the single template cell is loaded in place.
        /// </summary>
        private void LoadGridHeaderPattern(GridHeaderPattern header)
        {
            header.Repeat = GetAttribute("Repeat", false);
            var propertyCollection = new PropertyCollection();
            LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridHeaderPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridHeaderPatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // A second cell child reloads the same template cell rather
                                    // than adding another.
                                    LoadGridCellPattern(header.Cell);
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridHeaderPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            header.Margins = verticalMargins;
        }

        /// <summary>
        /// Builds a new GridPattern from the current element and stores it in _gridPatterns under
        /// its Id. It loads borders, margins, paddings and background from attributes and children,
        /// together with the header, footer, divider, column and row templates. LoadGrid later
        /// finds the pattern by the grid's Pattern attribute, so only grids read after this call
        /// can use it.
        /// </summary>
        private void LoadGridPattern()
        {
            // The Id is read before the reader moves on to children, because the attributes belong
            // to the current element. It is used as the key only at the end.
            var gridPatternKey = GetAttribute("Id", null);
            var gridPattern = new GridPattern();
            var propertyCollection = new PropertyCollection();
            // No Default checks apply to a pattern. Every style attribute is parsed into the
            // collection.
            LoadBorders("Borders", propertyCollection, Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", propertyCollection);
            LoadMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", propertyCollection);
            LoadPaddings("Paddings", propertyCollection, Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", propertyCollection);
            LoadBackground("Background", propertyCollection, Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    // If the input ends before the closing tag, the method returns and the pattern
                    // is never stored, so any later grid naming it is read without a pattern.
                    if (!Next())
                        return;
                    if (!_gridPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // The ids mirror LoadGrid's children, except that column and row ids
                            // load the pattern's single Column and Row templates in place instead
                            // of adding new ones.
                            switch (_gridPatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadGridHeaderPattern(gridPattern.Header);
                                    continue;
                                case 3:
                                    LoadGridFooterPattern(gridPattern.Footer);
                                    continue;
                                case 4:
                                    LoadGridDividerPattern(gridPattern.Divider);
                                    continue;
                                case 5:
                                    LoadBorders("Borders", "", propertyCollection);
                                    continue;
                                case 6:
                                    LoadMargins("Margins", "", propertyCollection);
                                    continue;
                                case 7:
                                    LoadPaddings("Paddings", "", propertyCollection);
                                    continue;
                                case 8:
                                    LoadBackground("Background", "", propertyCollection);
                                    continue;
                                case 9:
                                    LoadGridColumnPattern(gridPattern.Column);
                                    continue;
                                case 10:
                                    LoadGridRowPattern(gridPattern.Row);
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // Each style value is set on the pattern only when the merged result is not null.
            // ApplyPattern then carries these values to any grid that names this pattern.
            var borders = GetBorders("Borders", propertyCollection);
            var margins = GetMargins("Margins", propertyCollection);
            var paddings = GetPaddings("Paddings", propertyCollection);
            var background = GetBackground("Background", propertyCollection);
            if (borders != null)
                gridPattern.Borders = borders;
            if (margins != null)
                gridPattern.Margins = margins;
            if (paddings != null)
                gridPattern.Paddings = paddings;
            if (background != null)
                gridPattern.Background = background;
            // Storing happens after every template and style value is complete, so a grid that
            // applies this pattern sees its finished state.
            _gridPatterns.Add(gridPatternKey, gridPattern);
        }

        /// <summary>
        /// Fills a grid row. Height, KeepSolid, KeepWithNext and vertical margins are read from
        /// attributes, and cells and margin elements come from children. Each cell child adds a new
        /// cell through AddCell, in document order. The merged margins are assigned after the
        /// closing tag, and only when not null.
        /// </summary>
        private void LoadGridRow(IGridRow row)
        {
            row.Height = LoadHeight(row.Height);
            // KeepSolid and KeepWithNext keep the row's current values when their attributes are
            // absent.
            row.KeepSolid = GetAttribute("KeepSolid", row.KeepSolid);
            row.KeepWithNext = GetAttribute("KeepWithNext", row.KeepWithNext);
            var propertyCollection = new PropertyCollection();
            // Default resets the row's margins at once. A margin child element read later can
            // still replace them through the collection.
            if (ContainsAttribute("Margins", "Default"))
                row.Margins = new VerticalMargins();
            else
                LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridRowSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridRowSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // LoadGridCell reads each cell up to its closing tag before
                                    // this loop continues with the row's next child.
                                    LoadGridCell(row.AddCell());
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridRowSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // An early return on lost input skips this assignment, while cells already added stay
            // on the row.
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            row.Margins = verticalMargins;
        }

        /// <summary>
        /// Fills a pattern's row template with vertical margins from the attribute and child
        /// elements, and loads its single template cell in place. Margins are parsed with no
        /// Default check and assigned only when the merged result is not null.
        /// </summary>
        private void LoadGridRowPattern(GridRowPattern row)
        {
            var propertyCollection = new PropertyCollection();
            LoadVerticalMargins("Margins", propertyCollection, Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", propertyCollection);
            if (!_reader.IsEmptyElement)
            {
                var inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (!_gridRowPatternSymbols.ContainsKey(_reader.Name))
                        continue;
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (_gridRowPatternSymbols[_reader.Name])
                            {
                                case 2:
                                    LoadVerticalMargins("Margins", "", propertyCollection);
                                    continue;
                                case 3:
                                    // A repeated cell child reloads the same row.Cell template,
                                    // and later non-null values replace earlier ones.
                                    LoadGridCellPattern(row.Cell);
                                    continue;
                                default:
                                    continue;
                            }
                        case XmlNodeType.EndElement:
                            if (_gridRowPatternSymbols[_reader.Name] == 1)
                                inside = false;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            // A null merged result leaves the template's margins unchanged.
            var verticalMargins = GetVerticalMargins("Margins", propertyCollection);
            if (verticalMargins == null)
                return;
            row.Margins = verticalMargins;
        }
    }
}
