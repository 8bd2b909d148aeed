/*
 * Holds a Reader's instance state and the fixed tables that turn XML element names into small
 * numbers. The instance fields hold an XmlTextReader, a Report, a Container and a set of lookup
 * dictionaries, some keyed by name and some by a value key. The static tables are built once, in
 * declaration order, when the Reader type is initialized. Each is built by passing element names
 * to Symbols, which numbers them from 1 in the order given. A number depends only on its position
 * in its own table, so one element name usually has different numbers in different tables.
 */
using System.Collections.Generic;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	/// <summary>
	/// State and symbol tables of the XML reader: the stream being read, the items declared so far, and: each maps the element names one Load method reads to the
	/// numbers its switch handles; 1 is the element itself, whose end tag ends the method.
	/// </summary>
	internal partial class Reader
	{
		/// <summary>
		/// XmlTextReader reads forward only, so a node that has been passed cannot be revisited
		/// through this reader.
		/// </summary>
		private XmlTextReader _reader;
		private Report _report;
		private Container _container;
		/// <summary>
		/// Keyed by string, so at most one IContainer is held per key; Dictionary.Add with an
		/// existing key throws ArgumentException, while indexer assignment replaces the old entry.
		/// </summary>
		private Dictionary<string, IContainer> _containers;
		private Dictionary<string, byte[]> _resources;
		/// <summary>
		/// The _linked tables map string keys to Color, Pen, Brush and Font objects, with one
		/// object per key.
		/// </summary>
		private Dictionary<string, Color> _linkedColors;
		private Dictionary<string, Pen> _linkedPens;
		private Dictionary<string, Brush> _linkedBrushes;
		private Dictionary<string, Font> _linkedFonts;
		/// <summary>
		/// Keyed by ShortStyleHashKey rather than by a name, so any styles whose keys compare equal
		/// through Equals and GetHashCode share one entry.
		/// </summary>
		private Dictionary<ShortStyleHashKey, Style> _inlineStyles;
		/// <summary>
		/// Fonts, pens and images are likewise keyed by their hash-key types, so equal keys resolve
		/// to a single stored object.
		/// </summary>
		private Dictionary<FontHashKey, Font> _fonts;
		/// <summary>
		/// Keyed by Color alone, so lookups with equal colors always reach the same Brush entry.
		/// </summary>
		private Dictionary<Color, Brush> _brushes;
		private Dictionary<Pen.HashKey, Pen> _pens;
		private Dictionary<Graphics.Image.HashKey, Graphics.Image> _images;
		/// <summary>
		/// From here on the dictionaries are keyed by string, unlike _images. The default comparer
		/// is ordinal and case-sensitive, so names that differ only in case are distinct entries.
		/// </summary>
		private Dictionary<string, Graphics.Metafile> _metafiles;
		private Dictionary<string, Style> _styles;
		/// <summary>
		/// One dictionary per pattern kind keeps text, table, grid, flow and list patterns in
		/// separate key spaces, so the same name can denote a different pattern of each kind.
		/// </summary>
		private Dictionary<string, TextPattern> _textPatterns;
		private Dictionary<string, TablePattern> _tablePatterns;
		private Dictionary<string, GridPattern> _gridPatterns;
		private Dictionary<string, FlowPattern> _flowPatterns;
		private Dictionary<string, ListPattern> _listPatterns;

		/// <summary>
		/// Each static table is built once during type initialization and shared by every Reader.
		/// Readonly fixes only the reference; the dictionaries themselves stay mutable. Example:
		/// Arc is 1 and Pen is 2.
		/// </summary>
		private static readonly Dictionary<string, short> _arcSymbols = Symbols("Arc", "Pen");
		private static readonly Dictionary<string, short> _attachmentsSymbols = Symbols("Attachments", "Attachment");
		/// <summary>
		/// The band divider, footer and header tables differ only in their first name, so a child
		/// has the same number in all three: Alignment is 2 and Text is 11.
		/// </summary>
		private static readonly Dictionary<string, short> _bandDividerSymbols = Symbols("Divider", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container");
		private static readonly Dictionary<string, short> _bandFooterSymbols = Symbols("Footer", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container");
		private static readonly Dictionary<string, short> _bandHeaderSymbols = Symbols("Header", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container");
		/// <summary>
		/// Header, Footer and Divider take 2 to 4 here, so Text is 14 instead of 11. Band is 1, and
		/// a second Band among the children is impossible, because Dictionary.Add throws on a
		/// duplicate key.
		/// </summary>
		private static readonly Dictionary<string, short> _bandSymbols = Symbols("Band", "Header", "Footer", "Divider", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _blendSymbols = Symbols("Blend", "Entry");
		/// <summary>
		/// This table has no Quick entries, so Text is 2; a QuickText lookup here finds no entry.
		/// </summary>
		private static readonly Dictionary<string, short> _bodySymbols = Symbols("Body", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _boldTextSymbols = Symbols("Text", "ItalicText", "UnderlinedText", "AllCapsText", "SmallCapsText", "TextInjector");
		private static readonly Dictionary<string, short> _bookmarksSymbols = Symbols("Bookmarks", "Level");
		/// <summary>
		/// The four sides take 4 to 7 and Corners takes 8. The corners are numbered separately in
		/// _cornersSymbols, from TopLeft 2 to BottomRight 5.
		/// </summary>
		private static readonly Dictionary<string, short> _bordersSymbols = Symbols("Borders", "HorizontalBorders", "VerticalBorders", "Left", "Right", "Top", "Bottom", "Corners");
		private static readonly Dictionary<string, short> _brushSymbols = Symbols("Brush", "Blend", "Center", "Focus", "Rectangle", "Transform");
		private static readonly Dictionary<string, short> _brushesSymbols = Symbols("Brushes", "Brush");
		/// <summary>
		/// This is the largest table: its 46 names run from Canvas 1 to Image 46, well inside the
		/// range of short. Rectangle is 27 and Line is 29.
		/// </summary>
		private static readonly Dictionary<string, short> _canvasSymbols = Symbols("Canvas", "Borders", "Margins", "Paddings", "Background", "Font", "ResetFont", "Brush", "ResetBrush", "Pen", "ResetPen", "TextPosition", "CharSpacing", "AlternateFill", "SaveClip", "RestoreClip", "SaveState", "RestoreState", "Transform", "StartHyperlink", "PauseHyperlink", "ResumeHyperlink", "EndHyperlink", "HyperlinkArea", "String", "Spacing", "Rectangle", "RoundRect", "Line", "Lines", "Polygon", "Ellipse", "Arc", "Pie", "Chord", "Curve", "ClosedCurve", "Bezier", "Beziers", "StartShape", "MoveTo", "LineTo", "CurveTo", "ClosePath", "EndShape", "Image");
		private static readonly Dictionary<string, short> _chainSymbols = Symbols("Chain", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Container", "Condition", "Stretcher", "TOC", "Index");
		private static readonly Dictionary<string, short> _colorsSymbols = Symbols("Colors", "Color");
		private static readonly Dictionary<string, short> _conditionSymbols = Symbols("Condition", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Stretcher", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _containerSymbols = Symbols("Container", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Condition", "Stretcher", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _cornersSymbols = Symbols("Corners", "TopLeft", "TopRight", "BottomLeft", "BottomRight");
		/// <summary>
		/// Range sits at 2, so the drawing children here are one higher than in the header, footer
		/// and stationery tables: Text is 3 here and 2 there.
		/// </summary>
		private static readonly Dictionary<string, short> _decorationSymbols = Symbols("Decoration", "Range", "Text", "Image", "Metafile", "Rule", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Label", "Line", "Polyline", "Polygon", "Rectangle", "Ellipse", "Arc", "Pie", "Path", "Canvas");
		private static readonly Dictionary<string, short> _ellipseSymbols = Symbols("Ellipse", "Pen", "Brush");
		private static readonly Dictionary<string, short> _encryptorSymbols = Symbols("Encryptor", "Password", "Permissions");
		private static readonly Dictionary<string, short> _flowColumnPatternSymbols = Symbols("FlowColumnPattern", "Alignment", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _flowColumnSymbols = Symbols("Column", "Alignment", "Borders", "Margins", "Paddings", "Background");
		/// <summary>
		/// This table keeps the positions of _flowColumnSymbols' parent: Alignment through
		/// Background are 2 to 6 in both, and FlowColumnPattern 7 matches Column 7 in _flowSymbols.
		/// </summary>
		private static readonly Dictionary<string, short> _flowPatternSymbols = Symbols("FlowPattern", "Alignment", "Borders", "Margins", "Paddings", "Background", "FlowColumnPattern");
		/// <summary>
		/// Column, ColumnBreak and RowBreak take 7 to 9 ahead of the content names, so QuickText is
		/// 10 and Text is 14.
		/// </summary>
		private static readonly Dictionary<string, short> _flowSymbols = Symbols("Flow", "Alignment", "Borders", "Margins", "Paddings", "Background", "Column", "ColumnBreak", "RowBreak", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _fontsSymbols = Symbols("Fonts", "Font");
		private static readonly Dictionary<string, short> _footerSymbols = Symbols("Footer", "Text", "Image", "Metafile", "Rule", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Label", "Line", "Polyline", "Polygon", "Rectangle", "Ellipse", "Arc", "Pie", "Path", "Canvas");
		/// <summary>
		/// This repeats the report's resource sections without Info, Preferences, Attachments,
		/// Bookmarks and Sections, and adds Body at 9. As a result, Resources is 2 here but 5 in
		/// _reportSymbols.
		/// </summary>
		private static readonly Dictionary<string, short> _fragmentSymbols = Symbols("Fragment", "Resources", "Colors", "Pens", "Brushes", "Fonts", "Styles", "Patterns", "Body");
		private static readonly Dictionary<string, short> _gridCellPatternSymbols = Symbols("GridCellPattern", "Alignment", "Borders", "Paddings", "Background");
		/// <summary>
		/// Grid cells have no Margins entry, so from Paddings on every number is one lower than in
		/// _tableCellSymbols: Paddings is 4 against 5, and QuickText is 6 against 7.
		/// </summary>
		private static readonly Dictionary<string, short> _gridCellSymbols = Symbols("Cell", "Alignment", "Borders", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _gridColumnPatternSymbols = Symbols("GridColumnPattern", "Margins");
		private static readonly Dictionary<string, short> _gridColumnSymbols = Symbols("Column", "Margins");
		private static readonly Dictionary<string, short> _gridDividerPatternSymbols = Symbols("GridDividerPattern", "Margins", "Cell");
		private static readonly Dictionary<string, short> _gridDividerSymbols = Symbols("Divider", "Margins", "Cell");
		private static readonly Dictionary<string, short> _gridFooterPatternSymbols = Symbols("GridFooterPattern", "Margins", "Cell");
		private static readonly Dictionary<string, short> _gridFooterSymbols = Symbols("Footer", "Margins", "Cell");
		private static readonly Dictionary<string, short> _gridHeaderPatternSymbols = Symbols("GridHeaderPattern", "Margins", "Cell");
		private static readonly Dictionary<string, short> _gridHeaderSymbols = Symbols("Header", "Margins", "Cell");
		/// <summary>
		/// This table keeps the positions of _gridSymbols, with pattern names standing in for
		/// Header, Footer, Divider and Row, so those pairs share 2, 3, 4 and 10.
		/// </summary>
		private static readonly Dictionary<string, short> _gridPatternSymbols = Symbols("GridPattern", "GridHeaderPattern", "GridFooterPattern", "GridDividerPattern", "Borders", "Margins", "Paddings", "Background", "Column", "GridRowPattern");
		private static readonly Dictionary<string, short> _gridRowPatternSymbols = Symbols("GridRowPattern", "Margins", "GridCellPattern");
		private static readonly Dictionary<string, short> _gridRowSymbols = Symbols("Row", "Margins", "Cell");
		/// <summary>
		/// Grid and QuickTable number Header through Row identically, with Column 9 and Row 10;
		/// _tableSymbols has no Column, so its Row is 9.
		/// </summary>
		private static readonly Dictionary<string, short> _gridSymbols = Symbols("Grid", "Header", "Footer", "Divider", "Borders", "Margins", "Paddings", "Background", "Column", "Row");
		private static readonly Dictionary<string, short> _groupSymbols = Symbols("Group", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _headerSymbols = Symbols("Header", "Text", "Image", "Metafile", "Rule", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Label", "Line", "Polyline", "Polygon", "Rectangle", "Ellipse", "Arc", "Pie", "Path", "Canvas");
		private static readonly Dictionary<string, short> _imageSymbols = Symbols("Image", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _indexAlphabetSymbols = Symbols("Alphabet", "Indents");
		private static readonly Dictionary<string, short> _indexLevelSymbols = Symbols("Level", "Indents");
		private static readonly Dictionary<string, short> _indexSymbols = Symbols("Index", "Alphabet", "Level");
		private static readonly Dictionary<string, short> _infoSymbols = Symbols("Info", "Property");
		private static readonly Dictionary<string, short> _italicTextSymbols = Symbols("Text", "Bold", "Underlined", "AllCaps", "SmallCaps", "Injector");
		private static readonly Dictionary<string, short> _labelSymbols = Symbols("Label", "Font", "Brush");
		private static readonly Dictionary<string, short> _lineSymbols = Symbols("Line", "Pen");
		private static readonly Dictionary<string, short> _listItemSymbols = Symbols("Item", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		/// <summary>
		/// ListPattern matches List from Bullets 2 through Background 6; only _listSymbols goes on
		/// to Item, at 7.
		/// </summary>
		private static readonly Dictionary<string, short> _listPatternSymbols = Symbols("ListPattern", "Bullets", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _listSymbols = Symbols("List", "Bullets", "Borders", "Margins", "Paddings", "Background", "Item");
		private static readonly Dictionary<string, short> _metafileSymbols = Symbols("Metafile", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _pageNumberingSymbols = Symbols("PageNumbering", "Alignment");
		/// <summary>
		/// Page and Site share Borders through Tree at 2 to 16. Page then puts Site at 17, which
		/// pushes Label and the later shapes one higher than in _siteSymbols: Label is 18 here and
		/// 17 there.
		/// </summary>
		private static readonly Dictionary<string, short> _pageSymbols = Symbols("Page", "Borders", "Margins", "Paddings", "Background", "Text", "Image", "Metafile", "Rule", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Label", "Line", "Polyline", "Polygon", "Rectangle", "Ellipse", "Arc", "Pie", "Path", "Canvas");
		private static readonly Dictionary<string, short> _pathSymbols = Symbols("Path", "Pen", "Brush", "MoveTo", "LineTo", "CurveTo", "ClosePath");
		private static readonly Dictionary<string, short> _patternsSymbols = Symbols("Patterns", "TextPattern", "TablePattern", "GridPattern", "FlowPattern", "ListPattern", "TreePattern");
		/// <summary>
		/// PDF, XPS and Report all number Info 2; the Info element's own children are numbered in
		/// _infoSymbols, where Property is 2.
		/// </summary>
		private static readonly Dictionary<string, short> _pdfSymbols = Symbols("PDF", "Info", "Viewer", "Encryptor");
		private static readonly Dictionary<string, short> _pensSymbols = Symbols("Pens", "Pen");
		private static readonly Dictionary<string, short> _pieSymbols = Symbols("Pie", "Pen", "Brush");
		private static readonly Dictionary<string, short> _polygonSymbols = Symbols("Polygon", "Pen", "Brush");
		private static readonly Dictionary<string, short> _polylineSymbols = Symbols("Polyline", "Pen");
		private static readonly Dictionary<string, short> _preferencesSymbols = Symbols("Preferences", "PDF", "XPS", "Printing");
		private static readonly Dictionary<string, short> _quickImageSymbols = Symbols("QuickImage", "Margins");
		private static readonly Dictionary<string, short> _quickListSymbols = Symbols("QuickList", "Font", "Brush", "Margins", "Item");
		private static readonly Dictionary<string, short> _quickTableContainerCellSymbols = Symbols("ContainerCell", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		/// <summary>
		/// The quick-table divider, footer, header and row tables number the cell kinds
		/// identically: TextCell 2, ImageCell 3, ContainerCell 4.
		/// </summary>
		private static readonly Dictionary<string, short> _quickTableDividerSymbols = Symbols("Divider", "TextCell", "ImageCell", "ContainerCell");
		private static readonly Dictionary<string, short> _quickTableFooterSymbols = Symbols("Footer", "TextCell", "ImageCell", "ContainerCell");
		private static readonly Dictionary<string, short> _quickTableHeaderSymbols = Symbols("Header", "TextCell", "ImageCell", "ContainerCell");
		private static readonly Dictionary<string, short> _quickTableImageCellSymbols = Symbols("ImageCell", "Alignment", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _quickTableRowSymbols = Symbols("Row", "TextCell", "ImageCell", "ContainerCell");
		private static readonly Dictionary<string, short> _quickTableSymbols = Symbols("QuickTable", "Header", "Footer", "Divider", "Borders", "Margins", "Paddings", "Background", "Column", "Row");
		/// <summary>
		/// Text cells take Font 2, Brush 3 and Alignment 4, as _quickTextSymbols does, but add
		/// Borders at 5, so Margins is 6 here and 5 there.
		/// </summary>
		private static readonly Dictionary<string, short> _quickTableTextCellSymbols = Symbols("TextCell", "Font", "Brush", "Alignment", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _quickTextSymbols = Symbols("QuickText", "Font", "Brush", "Alignment", "Margins");
		private static readonly Dictionary<string, short> _rectangleSymbols = Symbols("Rectangle", "Pen", "Brush");
		/// <summary>
		/// The top-level sections run from Info 2 to Sections 13 in this order.
		/// </summary>
		private static readonly Dictionary<string, short> _reportSymbols = Symbols("Report", "Info", "Preferences", "Attachments", "Resources", "Colors", "Pens", "Brushes", "Fonts", "Styles", "Patterns", "Bookmarks", "Sections");
		private static readonly Dictionary<string, short> _resourcesSymbols = Symbols("Resources", "Font", "Image", "Metafile");
		private static readonly Dictionary<string, short> _rotatorSymbols = Symbols("Rotator", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Container", "Condition", "Stretcher");
		private static readonly Dictionary<string, short> _ruleSymbols = Symbols("Rule", "Margins");
		/// <summary>
		/// This table has 41 names: page setup takes 2 to 15 and content starts at QuickText 16, so
		/// Text is 20.
		/// </summary>
		private static readonly Dictionary<string, short> _sectionSymbols = Symbols("Section", "PageSize", "Alignment", "Borders", "Margins", "Paddings", "Background", "PageNumbering", "LineNumbering", "Header", "Footer", "Stationery", "Decoration", "Page", "Segment", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _sectionsSymbols = Symbols("Sections", "Section");
		/// <summary>
		/// Segment header and footer use the same child list as the band divider, footer and header
		/// tables, so Text is 11 in all five.
		/// </summary>
		private static readonly Dictionary<string, short> _segmentFooterSymbols = Symbols("Footer", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container");
		private static readonly Dictionary<string, short> _segmentHeaderSymbols = Symbols("Header", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container");
		/// <summary>
		/// Header and Footer take 2 and 3 with no Divider, so Text is 13 here against 14 in
		/// _bandSymbols.
		/// </summary>
		private static readonly Dictionary<string, short> _segmentSymbols = Symbols("Segment", "Header", "Footer", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Band", "Chain", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _siteSymbols = Symbols("Site", "Borders", "Margins", "Paddings", "Background", "Text", "Image", "Metafile", "Rule", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Label", "Line", "Polyline", "Polygon", "Rectangle", "Ellipse", "Arc", "Pie", "Path", "Canvas");
		private static readonly Dictionary<string, short> _stationerySymbols = Symbols("Stationery", "Text", "Image", "Metafile", "Rule", "Group", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Label", "Line", "Polyline", "Polygon", "Rectangle", "Ellipse", "Arc", "Pie", "Path", "Canvas");
		private static readonly Dictionary<string, short> _styleSymbols = Symbols("Style", "Font", "Brush", "Highlight");
		private static readonly Dictionary<string, short> _stylesSymbols = Symbols("Styles", "Style");
		private static readonly Dictionary<string, short> _tableCellPatternSymbols = Symbols("TableCellPattern", "Alignment", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _tableCellSymbols = Symbols("Cell", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		/// <summary>
		/// The table header, footer, divider and row patterns each give Margins 2 and
		/// TableCellPattern 3, mirroring Margins 2 and Cell 3 in the matching non-pattern tables.
		/// </summary>
		private static readonly Dictionary<string, short> _tableDividerPatternSymbols = Symbols("TableDividerPattern", "Margins", "TableCellPattern");
		private static readonly Dictionary<string, short> _tableDividerSymbols = Symbols("Divider", "Margins", "Cell");
		private static readonly Dictionary<string, short> _tableFooterPatternSymbols = Symbols("TableFooterPattern", "Margins", "TableCellPattern");
		private static readonly Dictionary<string, short> _tableFooterSymbols = Symbols("Footer", "Margins", "Cell");
		private static readonly Dictionary<string, short> _tableHeaderPatternSymbols = Symbols("TableHeaderPattern", "Margins", "TableCellPattern");
		private static readonly Dictionary<string, short> _tableHeaderSymbols = Symbols("Header", "Margins", "Cell");
		/// <summary>
		/// This table keeps the positions of _tableSymbols: the header, footer and divider patterns
		/// are 2 to 4, and TableRowPattern 9 matches Row 9.
		/// </summary>
		private static readonly Dictionary<string, short> _tablePatternSymbols = Symbols("TablePattern", "TableHeaderPattern", "TableFooterPattern", "TableDividerPattern", "Borders", "Margins", "Paddings", "Background", "TableRowPattern");
		private static readonly Dictionary<string, short> _tableRowPatternSymbols = Symbols("TableRowPattern", "Margins", "TableCellPattern");
		private static readonly Dictionary<string, short> _tableRowSymbols = Symbols("Row", "Margins", "Cell");
		private static readonly Dictionary<string, short> _tableSymbols = Symbols("Table", "Header", "Footer", "Divider", "Borders", "Margins", "Paddings", "Background", "Row");
		private static readonly Dictionary<string, short> _textBlockSymbols = Symbols("Block", "MergeCode", "DateTime", "PageNumber", "Leader", "Target", "Image", "Link", "BoldText", "ItalicText", "UnderlinedText", "AllCapsText", "SmallCapsText", "TextInjector");
		/// <summary>
		/// Body, link and block hold the same inline names in different orders: Block is 3, 2 and 1
		/// in them, and Link is 2, 1 and 8.
		/// </summary>
		private static readonly Dictionary<string, short> _textBodySymbols = Symbols("Body", "Link", "Block", "MergeCode", "DateTime", "PageNumber", "Leader", "Target", "Image", "BoldText", "ItalicText", "UnderlinedText", "AllCapsText", "SmallCapsText", "TextInjector");
		private static readonly Dictionary<string, short> _textFirstLetterSymbols = Symbols("FirstLetter", "Indents");
		private static readonly Dictionary<string, short> _textLinkSymbols = Symbols("Link", "Block", "MergeCode", "DateTime", "PageNumber", "Leader", "Target", "Image", "BoldText", "ItalicText", "UnderlinedText", "AllCapsText", "SmallCapsText", "TextInjector");
		/// <summary>
		/// TextPattern matches _textSymbols from Alignment 2 through Background 8.
		/// </summary>
		private static readonly Dictionary<string, short> _textPatternSymbols = Symbols("TextPattern", "Alignment", "Indents", "Tabs", "Borders", "Margins", "Paddings", "Background");
		/// <summary>
		/// Paragraph settings take 2 to 10 and Body is 11; the inline names then follow from Link
		/// 12 to TextInjector 25.
		/// </summary>
		private static readonly Dictionary<string, short> _textSymbols = Symbols("Text", "Alignment", "Indents", "Tabs", "Borders", "Margins", "Paddings", "Background", "LineNumbering", "FirstLetter", "Body", "Link", "Block", "MergeCode", "DateTime", "PageNumber", "Leader", "Target", "Image", "BoldText", "ItalicText", "UnderlinedText", "AllCapsText", "SmallCapsText", "TextInjector");
		private static readonly Dictionary<string, short> _textTabsSymbols = Symbols("Tabs", "Tab");
		/// <summary>
		/// The TOC level and index level tables hold the same two names, Level 1 and Indents 2, as
		/// separate dictionaries.
		/// </summary>
		private static readonly Dictionary<string, short> _tocLevelSymbols = Symbols("Level", "Indents");
		private static readonly Dictionary<string, short> _tocSymbols = Symbols("TOC", "Level");
		private static readonly Dictionary<string, short> _treeCaptionPatternSymbols = Symbols("TreeCaptionPattern", "Alignment", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _treeCaptionSymbols = Symbols("Caption", "Alignment", "Borders", "Margins", "Paddings", "Background", "QuickText", "QuickImage", "QuickList", "QuickTable", "Text", "Image", "Metafile", "Rule", "Gap", "Group", "Chain", "Band", "Table", "Grid", "Flow", "List", "Tree", "Site", "Canvas", "Rotator", "Container", "Condition", "Stretcher", "Dummy", "PageBreak", "TOC", "Index");
		private static readonly Dictionary<string, short> _treeNodePatternSymbols = Symbols("TreeNodePattern", "TreeCaptionPattern", "Lines");
		private static readonly Dictionary<string, short> _treeNodeSymbols = Symbols("Node", "Caption", "Lines");
		/// <summary>
		/// Unlike the other pattern tables, this one does not keep its element's positions: Borders
		/// is 2 here but 3 in _treeSymbols, where Node takes 2.
		/// </summary>
		private static readonly Dictionary<string, short> _treePatternSymbols = Symbols("TreePattern", "Borders", "Margins", "Paddings", "Background", "TreeNodePattern");
		private static readonly Dictionary<string, short> _treeSymbols = Symbols("Tree", "Node", "Borders", "Margins", "Paddings", "Background");
		private static readonly Dictionary<string, short> _underlinedTextSymbols = Symbols("Text", "BoldText", "ItalicText", "AllCapsText", "SmallCapsText", "TextInjector");
		private static readonly Dictionary<string, short> _xpsSymbols = Symbols("XPS", "Info");

		/// <summary>Numbers the names from 1 in the order given.</summary>
		private static Dictionary<string, short> Symbols(params string[] names)
		{
			// The capacity is preset to the name count, so the adds never resize the table. A call
			// with no names yields an empty table, while a null array throws
			// NullReferenceException on names.Length.
			Dictionary<string, short> symbols = new Dictionary<string, short>(names.Length);
			for (int i = 0; i < names.Length; i++)
				symbols.Add(names[i], (short)(i + 1));
			return symbols;
		}
	}
}
