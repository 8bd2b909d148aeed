/*
 * Reads text styles, tables, table patterns and their parts from an XmlReader positioned on the
 * matching element, and builds report objects from them as it goes. Each loader first gathers
 * appearance settings into a fresh PropertyCollection from three sources: a compact attribute
 * split by Converter.Split, the three-argument overload called with the name twice, and child
 * elements read through the same overload with an empty second argument. It walks child nodes with
 * Next() and dispatches on a per-element symbol table, where code 1 marks the element's own
 * closing tag. Only then does it turn the gathered properties into objects, assigning each one
 * that comes back non-null. Styles and table patterns are stored by id in _styles and
 * _tablePatterns, so they must be read before anything that refers to them. Cells can hold tables
 * and many other kinds of content, so loading recurses through these loaders.
 */
using System;
using System.Xml;
using System.Resources;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Tree;
using Brush = Infragistics.Documents.Reports.Graphics.Brush;
using Font = Infragistics.Documents.Reports.Graphics.Font;
using Image = Infragistics.Documents.Reports.Graphics.Image;

namespace Infragistics.Documents.Reports.Report.IO.XML {
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    internal partial class Reader {

        /// <summary>
        /// Reads one style element and registers it in _styles under its Id. Font, Brush and
        /// Highlight each gather values in the same PropertyCollection, in order: the compact
        /// attribute, the three-argument call, then any child elements. Nothing becomes a Font or
        /// Brush until the closing tag has been reached. If Next() runs out of input first, the
        /// method returns without registering the style.
        /// </summary>
        private void LoadStyle() {
            string id = GetAttribute("Id", null);
            // A missing or empty Id, or one already in _styles, throws before any attribute is
            // read, so a document can't define the same style twice.
            if (String.IsNullOrEmpty(id) || _styles.ContainsKey(id)) throw new ArgumentException("Id");
            PropertyCollection p = new PropertyCollection();
            // The spacing values are staged in the collection with 0 as the default and read back
            // from it at the end, together with the font and brushes.
            p.SetValue("CharSpacing",GetAttribute("CharSpacing", 0F));
            p.SetValue("WordSpacing",GetAttribute("WordSpacing", 0F));
            // Each group is parsed from its compact attribute first and through the three-argument
            // call second, the same order used for every property group in this file.
            LoadFont("Font",p, Utils.Converter.Split(GetAttribute("Font", null)));
            LoadFont("Font", "Font", p);
            LoadBrush("Brush",p, Utils.Converter.Split(GetAttribute("Brush", null)));
            LoadBrush("Brush", "Brush", p);
            LoadBrush("Highlight",p, Utils.Converter.Split(GetAttribute("Highlight", null)));
            LoadBrush("Highlight", "Highlight", p);
            // A self-closing element has no end tag, so the loop is skipped; otherwise it would
            // read past this element into its siblings.
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    // Names not in _styleSymbols are passed over. Codes 2 to 4 are child elements
                    // for font, brush and highlight, and they add to the same collection.
                    if (_styleSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _styleSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadFont("Font","",p);
                                        break;
                                    case 3: 
                                        LoadBrush("Brush","",p);
                                        break;
                                    case 4: 
                                        LoadBrush("Highlight","",p);
                                        break;
                                 }
                                break;
                            // Code 1 on an end tag is this style's own closing tag and ends the
                            // loop.
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }              
                }
            }
            // The gathered properties become objects only now. A missing brush falls back to
            // Brushes.Black, while the highlight keeps whatever GetBrush returns, which may be
            // null.
            Font f = GetFont("Font",p);
            Brush b = GetBrush("Brush", p);
            if (b == null) b = Brushes.Black;
            Text.Style s = new Text.Style(f, b);
            // These checks run one after another, so when several flags are set the last true one
            // wins: with Subscript and SmallCaps both true, the variant ends as SmallCaps.
            if (p.GetValue("Font.Subscript", false)) s.FontVariant = FontVariant.Subscript;
            if (p.GetValue("Font.Superscript", false)) s.FontVariant = FontVariant.Superscript;
            if (p.GetValue("Font.AllCaps", false)) s.FontVariant = FontVariant.AllCaps;
            if (p.GetValue("Font.SmallCaps", false)) s.FontVariant = FontVariant.SmallCaps;
            s.Highlight = GetBrush("Highlight", p);
            s.CharSpacing = p.GetValue("CharSpacing",0f);
            s.WordSpacing = p.GetValue("WordSpacing", 0f);
            // Add can't meet a duplicate here, because the Id was checked on entry.
            _styles.Add(id, s);
        }

        /// <summary>
        /// Looks up the current element's Style attribute in _styles, reading it straight from the
        /// XmlReader. A missing attribute, or an id not loaded yet, returns defaultValue. Example:
        /// Style="H1" with no H1 in _styles gives back defaultValue unchanged.
        /// </summary>
        private Text.Style LoadStyle(Text.Style defaultValue) {
            string v = _reader.GetAttribute("Style");
            if (v != null && _styles.ContainsKey(v)) return _styles[v];
            return defaultValue;
        }

        /// <summary>
        /// Reads the container of style elements, calling LoadStyle for each child with code 2 and
        /// returning at the container's own end tag, code 1. An empty element or the end of input
        /// returns at once, and other names are skipped.
        /// </summary>
        private void LoadStyles() {
            if (_reader.IsEmptyElement) return;
            while (true) {
                if (!Next()) return;
                if (_stylesSymbols.ContainsKey(_reader.Name)) {
                    short symbol = _stylesSymbols[_reader.Name];
                    switch (_reader.NodeType) {
                        case XmlNodeType.Element:
                            if (symbol == 2)  LoadStyle();
                            break;
                        case XmlNodeType.EndElement:
                            if (symbol == 1) return;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills an existing table from the current element. Width, Height, KeepSolid and Stretch
        /// pass their current values as defaults, so they stay unchanged when the attribute is
        /// absent.
        /// </summary>
        private void LoadTable(Table.ITable table) {
            string pattern = GetAttribute("Pattern", null);
            // The pattern is applied before anything else, so every attribute and child read
            // afterwards can overwrite what it set. A Pattern naming no entry in _tablePatterns is
            // ignored.
            if (pattern != null && _tablePatterns.ContainsKey(pattern)) table.ApplyPattern(_tablePatterns[pattern]);
            table.Width = LoadWidth(table.Width);
            table.Height = LoadHeight(table.Height);
            table.KeepSolid = GetAttribute("KeepSolid", table.KeepSolid);
            table.Stretch = GetAttribute("Stretch", table.Stretch);
            PropertyCollection p = new PropertyCollection();
            // Borders="Default" replaces the table's borders with a new Borders at once and skips
            // the compact parse. For Margins, Paddings and Background, "Default" only skips the
            // compact parse, and their current values stay unless later steps supply new ones.
            if (ContainsAttribute("Borders", "Default")) table.Borders = new Borders();
            else LoadBorders("Borders", p, Utils.Converter.Split(GetAttribute("Borders", null)));
            if (!ContainsAttribute("Margins", "Default")) LoadMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            if (!ContainsAttribute("Paddings", "Default")) LoadPaddings("Paddings", p, Utils.Converter.Split(GetAttribute("Paddings", null)));
            if (!ContainsAttribute("Background", "Default")) LoadBackground("Background", p, Utils.Converter.Split(GetAttribute("Background", null)));
            // These calls run even when a group was marked "Default", so values read here or from
            // child elements can still override the reset.
            LoadBorders("Borders", "Borders", p);
            LoadMargins("Margins", "Margins", p);
            LoadPaddings("Paddings", "Paddings", p);
            LoadBackground("Background", "Background", p);
            // Codes 2 to 4 fill the table's existing header, footer and divider, and codes 5 to 8
            // add to the gathered properties. A table nested in a cell is read by its own
            // recursive call, which consumes its own end tag, so the code 1 seen here belongs to
            // this table.
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    // Running out of input returns before the gathered borders, margins, paddings
                    // and background are assigned.
                    if (!Next()) return;
                    if (_tableSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadTableHeader(table.Header);
                                        break;
                                    case 3: 
                                        LoadTableFooter(table.Footer);
                                        break;
                                    case 4: 
                                        LoadTableDivider(table.Divider);
                                        break;
                                    case 5: 
                                        LoadBorders("Borders","",p);
                                        break;
                                    case 6: 
                                        LoadMargins("Margins","",p);
                                        break;
                                    case 7: 
                                        LoadPaddings("Paddings", "", p);
                                        break;
                                    case 8: 
                                        LoadBackground("Background","",p);
                                        break;
                                    case 9: 
                                        // Each row element appends a new row through AddRow, so
                                        // rows follow document order.
                                        LoadTableRow(table.AddRow());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // Only groups that produced a value overwrite the table, so an absent group keeps what
            // the pattern, the Default reset or the table already had.
            Borders bs = GetBorders("Borders", p);
            Margins ms = GetMargins("Margins", p);
            Paddings ps = GetPaddings("Paddings", p);
            Background bk = GetBackground("Background", p);
            if (bs != null) table.Borders = bs;
            if (ms != null) table.Margins = ms;
            if (ps != null) table.Paddings = ps;
            if (bk != null) table.Background = bk;
        }

        /// <summary>
        /// Fills one cell: its size, then alignment, borders, horizontal margins, paddings and
        /// background, then any content children in document order. Alignment has no "Default"
        /// shortcut and is always parsed from its attribute. Cell margins are horizontal only,
        /// while a table takes full Margins.
        /// </summary>
        private void LoadTableCell(ITableCell cell) {
            cell.Width = LoadWidth(cell.Width);
            cell.Height = LoadHeight(cell.Height);
            PropertyCollection p = new PropertyCollection();
            LoadAlignment("Alignment", p, Utils.Converter.Split(GetAttribute("Alignment", null)));
            LoadAlignment("Alignment", "Alignment", p);
            if (!ContainsAttribute("Borders", "Default")) LoadBorders("Borders", p, Utils.Converter.Split(GetAttribute("Borders", null)));
            if (!ContainsAttribute("Margins", "Default")) LoadHorizontalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            if (!ContainsAttribute("Paddings", "Default")) LoadPaddings("Paddings", p, Utils.Converter.Split(GetAttribute("Paddings", null)));
            if (!ContainsAttribute("Background", "Default")) LoadBackground("Background", p, Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBorders("Borders", "Borders", p);
            LoadHorizontalMargins("Margins", "Margins", p);
            LoadPaddings("Paddings", "Paddings", p);
            LoadBackground("Background", "Background", p);
            // Codes 2 to 6 gather appearance. Codes 7 and up each add one content item through the
            // cell's Add method and pass it to the matching loader, which reads that child's own
            // element. A child table goes back through LoadTable, and from there to LoadTableCell
            // again, so cells nest as deep as the document does.
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableCellSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableCellSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadAlignment("Alignment","",p);
                                        break;
                                    case 3: 
                                        LoadBorders("Borders","",p);
                                        break;
                                    case 4: 
                                        LoadHorizontalMargins("Margins","",p);
                                        break;
                                    case 5: 
                                        LoadPaddings("Paddings","",p);
                                        break;
                                    case 6: 
                                        LoadBackground("Background", "", p);
                                        break;
                                    case 7: 
                                        // Quick text takes its content from the Content attribute
                                        // when it is created.
                                        LoadQuickText(cell.AddQuickText(GetAttribute("Content", null)));
                                        break;
                                    // The image is built from the Source, Converter and Compressor
                                    // attributes before the cell item exists. Case 12 repeats this
                                    // for the full image item.
                                    case 8: {
                                            string source = GetAttribute("Source", null);
                                            ImageConverter converter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                            ImageCompressor compressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                            Image img = GetImage(source, converter, compressor);
                                            // The quick image is added to the cell first, and then
                                            // its own element is read by LoadQuickImage.
                                            LoadQuickImage(cell.AddQuickImage(img));
                                        }
                                        break;
                                    case 9: 
                                        LoadQuickList(cell.AddQuickList());
                                        break;
                                    case 10: 
                                        LoadQuickTable(cell.AddQuickTable());
                                        break;
                                    case 11: 
                                        LoadText(cell.AddText());
                                        break;
                                    case 12: {
                                            string source = GetAttribute("Source", null);
                                            ImageConverter converter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                            ImageCompressor compressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                            Image img = GetImage(source, converter, compressor);
                                            LoadImage(cell.AddImage(img));
                                        }
                                        break;
                                    case 13: 
                                        // The metafile is loaded from the Source attribute through
                                        // GetMetafile before it is added.
                                        LoadMetafile(cell.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                        break;
                                    case 14: 
                                        LoadRule(cell.AddRule());
                                        break;
                                    case 15: 
                                        LoadGap(cell.AddGap());
                                        break;
                                    case 16: 
                                        LoadGroup(cell.AddGroup());
                                        break;
                                    case 17: 
                                        LoadChain(cell.AddChain());
                                        break;
                                    case 18: 
                                        LoadBand(cell.AddBand());
                                        break; ;
                                    case 19: 
                                        // A nested table recurses into LoadTable, which in turn
                                        // reads its rows and cells.
                                        LoadTable(cell.AddTable());
                                        break;
                                    case 20: 
                                        LoadGrid(cell.AddGrid());
                                        break;
                                    case 21: 
                                        LoadFlow(cell.AddFlow());
                                        break;
                                    case 22: 
                                        LoadList(cell.AddList());
                                        break;
                                    case 23: 
                                        LoadTree(cell.AddTree());
                                        break;
                                    case 24: 
                                        LoadSite(cell.AddSite());
                                        break;
                                    case 25: 
                                        LoadCanvas(cell.AddCanvas());
                                        break;
                                    case 26: 
                                        LoadRotator(cell.AddRotator());
                                        break;
                                    case 27: 
                                        // The container is created under the name in the Name
                                        // attribute.
                                        LoadContainer(cell.AddContainer(GetAttribute("Name", null)));
                                        break;
                                    case 28: 
                                        // The Container attribute is looked up in _containers by
                                        // name, and Fit defaults to false when absent.
                                        LoadCondition(cell.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                        break;
                                    case 29: 
                                        LoadStretcher(cell.AddStretcher());
                                        break;
                                    case 30: 
                                        // A dummy item and a page break take no settings, so
                                        // nothing further is read for them.
                                        cell.AddDummy();
                                        break;
                                    case 31: 
                                        cell.AddPageBreak();
                                        break;
                                    case 32: 
                                        LoadTOC(cell.AddTOC());
                                        break;
                                    case 33: 
                                        LoadIndex(cell.AddIndex());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // As in LoadTable, a group is assigned only when something was gathered, so a cell
            // with no appearance settings keeps its existing alignment, borders, margins, paddings
            // and background.
            ContentAlignment al = GetContentAlignment("Alignment",p);
            Borders bs = GetBorders("Borders", p);
            HorizontalMargins ms = GetHorizontalMargins("Margins", p);
            Paddings ps = GetPaddings("Paddings", p);
            Background bk = GetBackground("Background", p);
            if (al != null) cell.Alignment = al;
            if (bs != null) cell.Borders = bs;
            if (ms != null) cell.Margins = ms;
            if (ps != null) cell.Paddings = ps;
            if (bk != null) cell.Background = bk;
        }

        /// <summary>
        /// Reads a cell pattern, the one used by the header, footer, divider and row patterns. It
        /// has the same appearance groups as LoadTableCell, but no size, no "Default" handling and
        /// no content children. Every group is parsed from its compact attribute every time.
        /// </summary>
        private void LoadTableCellPattern(TableCellPattern cell) {
            PropertyCollection p = new PropertyCollection();
            LoadAlignment("Alignment", p, Utils.Converter.Split(GetAttribute("Alignment", null)));
            LoadAlignment("Alignment", "Alignment", p);
            LoadBorders("Borders", p, Utils.Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", p);
            LoadHorizontalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadHorizontalMargins("Margins", "Margins", p);
            LoadPaddings("Paddings", p, Utils.Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", p);
            LoadBackground("Background", p, Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", p);
            // The loop accepts only the appearance codes 2 to 6; content elements that are valid
            // in a real cell have no code here and are skipped.
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableCellPatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableCellPatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadAlignment("Alignment","",p);
                                        break;
                                    case 3: 
                                        LoadBorders("Borders","",p);
                                        break;
                                    case 4: 
                                        LoadHorizontalMargins("Margins","",p);
                                        break;
                                    case 5: 
                                        LoadPaddings("Paddings","",p);
                                        break;
                                    case 6: 
                                        LoadBackground("Background","",p);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // Groups that come back null leave the pattern's existing values.
            ContentAlignment al = GetContentAlignment("Alignment",p);
            Borders bs = GetBorders("Borders",p);
            HorizontalMargins ms = GetHorizontalMargins("Margins",p);
            Paddings ps = GetPaddings("Paddings",p);
            Background bk = GetBackground("Background",p);
            if (al != null) cell.Alignment = al;
            if (bs != null) cell.Borders = bs;
            if (ms != null) cell.Margins = ms;
            if (ps != null) cell.Paddings = ps;
            if (bk != null) cell.Background = bk;
        }

        /// <summary>
        /// Fills a table's divider. Inner and Height keep their current values when absent.
        /// Margins="Default" resets the margins to a new VerticalMargins right away; any other
        /// value is parsed. Each child with code 3 appends a cell through AddCell and reads it with
        /// LoadTableCell.
        /// </summary>
        private void LoadTableDivider(ITableDivider divider) {
            divider.Inner = GetAttribute("Inner", divider.Inner);
            divider.Height = LoadHeight(divider.Height);
            PropertyCollection p = new PropertyCollection();
            if (ContainsAttribute("Margins", "Default")) divider.Margins = new VerticalMargins();
            else LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableDividerSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableDividerSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins", "", p);
                                        break;
                                    case 3: 
                                        LoadTableCell(divider.AddCell());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // Margins gathered from attributes or children, if any, replace the reset or current
            // value.
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) divider.Margins = ms;
        }

        /// <summary>
        /// Divider counterpart for a table pattern. Inner defaults to false rather than to its
        /// current value, and there is no height and no "Default" handling. A code 3 child fills
        /// the fixed divider.Cell pattern instead of adding cells, so several such children all
        /// write into that one pattern.
        /// </summary>
        private void LoadTableDividerPattern(TableDividerPattern divider) {
            divider.Inner = GetAttribute("Inner", false);
            PropertyCollection p = new PropertyCollection();
            LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    // If input ends here, the margins gathered so far are never applied to the
                    // divider pattern.
                    if (!Next()) return;
                    if (_tableDividerPatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableDividerPatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins", "", p);
                                        break;
                                    case 3: 
                                        LoadTableCellPattern(divider.Cell);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) divider.Margins = ms;
        }

        /// <summary>
        /// Same shape as LoadTableDivider, with Repeat in place of Inner. Repeat and Height keep
        /// their current values when absent, Margins="Default" resets the margins, and each code 3
        /// child appends a cell.
        /// </summary>
        private void LoadTableFooter(ITableFooter footer) {
            footer.Repeat = GetAttribute("Repeat", footer.Repeat);
            footer.Height = LoadHeight(footer.Height);
            PropertyCollection p = new PropertyCollection();
            if (ContainsAttribute("Margins", "Default")) footer.Margins = new VerticalMargins();
            else LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableFooterSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableFooterSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins","",p);
                                        break;
                                    case 3: 
                                        LoadTableCell(footer.AddCell());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // The margins replace the current ones only if some were gathered.
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) footer.Margins = ms;
        }

        /// <summary>
        /// Pattern form of the footer. Repeat defaults to false, and a code 3 child fills
        /// footer.Cell, so every such child writes into the same cell pattern.
        /// </summary>
        private void LoadTableFooterPattern(TableFooterPattern footer) {
            footer.Repeat = GetAttribute("Repeat", false);
            PropertyCollection p = new PropertyCollection();
            LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableFooterPatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableFooterPatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins","",p);
                                        break;
                                    case 3: 
                                        LoadTableCellPattern(footer.Cell);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) footer.Margins = ms;
        }

        /// <summary>
        /// Header loader, built the same way as LoadTableFooter: Repeat and Height default to their
        /// current values, Margins="Default" resets to a new VerticalMargins, and each code 3 child
        /// adds a cell.
        /// </summary>
        private void LoadTableHeader(ITableHeader header) {
            header.Repeat = GetAttribute("Repeat", header.Repeat);
            header.Height = LoadHeight(header.Height);
            PropertyCollection p = new PropertyCollection();
            if (ContainsAttribute("Margins", "Default")) header.Margins = new VerticalMargins();
            else LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableHeaderSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableHeaderSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins", "", p);
                                        break;
                                    case 3: 
                                        LoadTableCell(header.AddCell());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) header.Margins = ms;
        }

        /// <summary>
        /// Pattern form of the header, matching LoadTableFooterPattern: Repeat defaults to false,
        /// and code 3 fills header.Cell.
        /// </summary>
        private void LoadTableHeaderPattern(TableHeaderPattern header) {
            header.Repeat = GetAttribute("Repeat", false);
            PropertyCollection p = new PropertyCollection();
            LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableHeaderPatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableHeaderPatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins","",p);
                                        break;
                                    case 3: 
                                        LoadTableCellPattern(header.Cell);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            VerticalMargins ms = GetVerticalMargins("Margins",p);
            if (ms != null) header.Margins = ms;
        }

        /// <summary>
        /// Reads a table pattern and stores it in _tablePatterns under its Id, where LoadTable
        /// finds it through the Pattern attribute. The pattern must therefore come before any table
        /// that names it. Unlike LoadStyle, this method doesn't check the Id before Add.
        /// </summary>
        private void LoadTablePattern() {
            TablePattern tp = new TablePattern();
            string id = GetAttribute("Id", null);
            PropertyCollection p = new PropertyCollection();
            // Every group is parsed from its compact attribute, because a pattern has no "Default"
            // shortcut.
            LoadBorders("Borders",p, Utils.Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", p);
            LoadMargins("Margins",p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", p);
            LoadPaddings("Paddings",p, Utils.Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", p);
            LoadBackground("Background",p, Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background",p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    // If input ends before the closing tag, the pattern is never added to
                    // _tablePatterns.
                    if (!Next()) return;
                    if (_tablePatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tablePatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                // Codes 2 to 4 fill the pattern's own header, footer and divider
                                // patterns, codes 5 to 8 gather appearance, and code 9 fills
                                // tp.Row, the single row pattern.
                                switch (symbol) {
                                    case 2: 
                                        LoadTableHeaderPattern(tp.Header);
                                        break;
                                    case 3: 
                                        LoadTableFooterPattern(tp.Footer);
                                        break;
                                    case 4: 
                                        LoadTableDividerPattern(tp.Divider);
                                        break;
                                    case 5: 
                                        LoadBorders("Borders","",p);
                                        break;
                                    case 6: 
                                        LoadMargins("Margins","",p);
                                        break;
                                    case 7: 
                                        LoadPaddings("Paddings","",p);
                                        break;
                                    case 8: 
                                        LoadBackground("Background","",p);
                                        break;
                                    case 9: 
                                        LoadTableRowPattern(tp.Row);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            Borders bs = GetBorders("Borders",p);
            Margins ms = GetMargins("Margins",p);
            Paddings ps = GetPaddings("Paddings",p);
            Background bk = GetBackground("Background",p);
            if (bs != null) tp.Borders = bs;
            if (ms != null) tp.Margins = ms;
            if (ps != null) tp.Paddings = ps;
            if (bk != null) tp.Background = bk;
            // Registration comes last, after every gathered group has been assigned to tp.
            _tablePatterns.Add(id, tp);
        }

        /// <summary>
        /// Fills one row. Height, KeepSolid and KeepWithNext keep their current values when absent.
        /// Margins="Default" only skips the compact parse and doesn't reset the margins, unlike the
        /// header, footer and divider. Each code 3 child appends a cell through AddCell, so cells
        /// follow document order.
        /// </summary>
        private void LoadTableRow(ITableRow row) {
            row.Height = LoadHeight(row.Height);
            row.KeepSolid = GetAttribute("KeepSolid", row.KeepSolid);
            row.KeepWithNext = GetAttribute("KeepWithNext", row.KeepWithNext);
            PropertyCollection p = new PropertyCollection();
            if (!ContainsAttribute("Margins", "Default")) LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableRowSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableRowSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins", "", p);
                                        break;
                                    case 3: 
                                        LoadTableCell(row.AddCell());
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // The row's margins change only if some were gathered from attributes or children.
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) row.Margins = ms;
        }

        /// <summary>
        /// Row pattern: vertical margins plus the one cell pattern row.Cell, which every code 3
        /// child writes into.
        /// </summary>
        private void LoadTableRowPattern(TableRowPattern row) {
            PropertyCollection p = new PropertyCollection();
            LoadVerticalMargins("Margins", p, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadVerticalMargins("Margins", "Margins", p);
            if (!_reader.IsEmptyElement) {
                bool read = true;
                while (read) {
                    if (!Next()) return;
                    if (_tableRowPatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tableRowPatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                switch (symbol) {
                                    case 2: 
                                        LoadVerticalMargins("Margins", "", p);
                                        break;
                                    case 3: 
                                        LoadTableCellPattern(row.Cell);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (symbol == 1) read = false;
                                break;
                        }
                    }
                }
            }
            // Only gathered margins replace the pattern's current ones; if input ended early, this
            // line is never reached.
            VerticalMargins ms = GetVerticalMargins("Margins", p);
            if (ms != null) row.Margins = ms;
        }
    }
}
