/*
 * Serializes a report object model into one XML document whose root is a Report element. Write
 * sets up the XmlTextWriter and calls SaveReport, which first writes document info, preferences
 * and attachments. It then runs collectors over the report to build shared tables of resources,
 * pens, brushes, fonts, styles and patterns, giving each entry a numbered id that later output
 * refers to. Sections are written last by passing this object to the report as a visitor: each
 * node's Process override opens an element and writes its attributes, and the matching Exit closes
 * it after the node's children. Values at their defaults are omitted, and compound values are
 * packed into one attribute where possible. Anything that cannot be packed is written as a child
 * element only after all attributes of the current element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Report.Segment;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.Shapes;
using Infragistics.Documents.Reports.Report.Attachments;
using Infragistics.Documents.Reports.Report.Bookmarks;
using Infragistics.Documents.Reports.Report.Collectors;
using Infragistics.Documents.Reports.Report.Preferences.PDF;
using Infragistics.Documents.Reports.Report.Preferences.XPS;
using Infragistics.Documents.Reports.Report.Preferences.Printing;
using PaperSize = Infragistics.Documents.Reports.Report.Preferences.Printing.PaperSize;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	/// <summary>
	/// Writes a report as XML. The Save* helpers write the shared tables, and the visitor's Process
	/// and Exit overrides open and close one element for each report node. Every Process that opens
	/// an element must be matched by the corresponding Exit.
	/// </summary>
	internal class Writer : Visitor
	{
		/// <summary>
		/// The report being serialized. Each table method runs a collector over it, and
		/// SaveSections passes this writer to its Process method so the node overrides below get
		/// called.
		/// </summary>
		private Report _report;
		/// <summary>
		/// Set by Process(Section) and read by Process(SectionPage) to compare a page with its
		/// section. A page's settings are therefore only meaningful after its section has been
		/// processed.
		/// </summary>
		private Section.Section _section;
		/// <summary>
		/// Null until Write assigns it. Every helper writes through this field, so no Save or
		/// Process method may run before Write.
		/// </summary>
		private XmlTextWriter _writer;
		/// <summary>
		/// Filled by SaveResources. SaveFont, SaveImage and SaveMetafile look resources up in it to
		/// build "#FontN", "#ImageN" and "#MetafileN" sources, so resources must be collected
		/// before anything that names a font, image or metafile.
		/// </summary>
		private ResourceCollector _rc;
		/// <summary>
		/// Filled by SavePens. It maps each collected Pen to the number used both in its "PenN"
		/// table id and in "#PenN" references written elsewhere.
		/// </summary>
		private PenCollector _lpc;
		/// <summary>
		/// Filled by SaveBrushes. It maps each collected Brush to the number used in "BrushN" ids
		/// and "#BrushN" references, and the brush helpers consult it whenever checkReference is
		/// true.
		/// </summary>
		private BrushCollector _lbc;
		/// <summary>
		/// Filled by SaveFonts. It maps each collected Font to the number behind "FontN" ids and
		/// "#FontN" references.
		/// </summary>
		private FontCollector _lfc;
		/// <summary>
		/// Filled by SaveStyles. GetId on it returns -1 for a style it holds no id for, and the
		/// style SetAttribute overload and FormatStyle both test for that value.
		/// </summary>
		private StyleCollector _sc;
		/// <summary>
		/// Filled by SavePatterns. It holds text, table, grid, flow, list and tree patterns, and
		/// its GetId gives the number written after the kind prefix, such as "Grid1".
		/// </summary>
		private PatternCollector _pc;
		/// <summary>
		/// One compressor is shared by attachments and non-image resources. Each Deflate call
		/// returns a fresh MemoryStream holding the compressed bytes.
		/// </summary>
		private Utils.FlateCompressor _compressor;

		/// <summary>
		/// Stores only the report and creates the compressor. No XML is produced and no collector
		/// exists until Write runs.
		/// </summary>
		public				Writer(Report report)
		{
			_report = report;
			_compressor = new Utils.FlateCompressor();
		}

		/// <summary>
		/// Writes the whole report as one root "Report" element and flushes the writer. Indented
		/// output with tab characters and double quotes is configured here.
		/// </summary>
		public	void		Write(XmlTextWriter writer)
		{
			// Stored first because every helper called below writes through this field rather than
			// through the parameter.
			_writer = writer;

			_writer.Formatting = Formatting.Indented;
			_writer.IndentChar = '\t';
			_writer.Indentation = 1;
			_writer.QuoteChar = '"';

			// WriteStartDocument emits the XML declaration. The single Report element then wraps
			// everything SaveReport writes, in the order that method fixes.
			_writer.WriteStartDocument();
			_writer.WriteStartElement("Report");
			SaveReport();
			_writer.WriteEndElement();
			_writer.WriteEndDocument();
			// Output is flushed but the writer is not closed, so the caller keeps ownership of the
			// writer and its stream.
			_writer.Flush();
		}

		/// <summary>
		/// Text alignment counts as default only for Left horizontal with Top vertical. Callers use
		/// this to decide between writing nothing, writing "Default" against a pattern, or writing
		/// a value.
		/// </summary>
		private static	bool		CheckDefault(TextAlignment alignment)
		{
			if ((alignment.Horizontal == Alignment.Left) &&
				(alignment.Vertical == Alignment.Top))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Text indents are default only when first-line, left and right are all exactly 0. Any
		/// non-zero value makes them non-default.
		/// </summary>
		private static	bool		CheckDefault(Text.Indents indents)
		{
			if ((indents.First == 0F) &&
				(indents.Left == 0F) &&
				(indents.Right == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Default tabs: no stops, an offset of 35 and a Spaces leader.
		/// </summary>
		private static	bool		CheckDefault(Tabs tabs)
		{
			if ((tabs.Content.Count == 0) &&
				(tabs.Default.Offset == 35F) &&
				(tabs.Default.Leader == LeaderFormat.Spaces))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Default bullets: BlackCircle with the "{0})" template, zero glyph, an indent of 15 and
		/// no offsets.
		/// </summary>
		private static	bool		CheckDefault(Bullets bullets)
		{
			if ((bullets.Type == BulletType.BlackCircle) &&
				(bullets.Style == Text.Text.DefaultStyle) &&
				(bullets.Template == "{0})") &&
				(bullets.Glyph == 0) &&
				(bullets.Indent == 15F) &&
				(bullets.OffsetX == 0F) &&
				(bullets.OffsetY == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Tree lines count as default whenever no pen is set. No other property of the Lines
		/// object is examined.
		/// </summary>
		private static	bool		CheckDefault(Lines lines)
		{
			if (lines.Pen == null)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Same Left/Top rule as the text overload, applied to the content alignment of containers,
		/// cells, columns and sections.
		/// </summary>
		private static	bool		CheckDefault(ContentAlignment alignment)
		{
			if ((alignment.Horizontal == Alignment.Left) &&
				(alignment.Vertical == Alignment.Top))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Borders are default when the corners are default and each side is either absent or
		/// present with a null pen. A side that exists but has no pen therefore does not make the
		/// borders non-default.
		/// </summary>
		private static	bool		CheckDefault(Borders borders)
		{
			if ((CheckDefault(borders.Corners)) &&
				((!borders.HasLeft) || (borders.Left.Pen == null)) &&
				((!borders.HasRight) || (borders.Right.Pen == null)) &&
				((!borders.HasTop) || (borders.Top.Pen == null)) &&
				((!borders.HasBottom) || (borders.Bottom.Pen == null)))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Only pens are checked here. A corner with a non-zero radius but no pen still counts as
		/// default.
		/// </summary>
		private static	bool		CheckDefault(Corners corners)
		{
			if ((((!corners.HasTopLeft) || (corners.TopLeft.Pen == null)) &&
				((!corners.HasTopRight) || (corners.TopRight.Pen == null)) &&
				((!corners.HasBottomLeft) || (corners.BottomLeft.Pen == null)) &&
				((!corners.HasBottomRight) || (corners.BottomRight.Pen == null))))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Default means all four margins are exactly 0. The pattern comparisons in the Process
		/// overrides rely on this to decide when to write "Default" instead of a value.
		/// </summary>
		private static	bool		CheckDefault(Margins margins)
		{
			if ((margins.Left == 0F) &&
				(margins.Right == 0F) &&
				(margins.Top == 0F) &&
				(margins.Bottom == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Horizontal-only margins are default when left and right are both 0. This form is used
		/// for grid columns and table cells.
		/// </summary>
		private static	bool		CheckDefault(HorizontalMargins margins)
		{
			if ((margins.Left == 0F) &&
				(margins.Right == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Vertical-only margins are default when top and bottom are both 0. This form is used for
		/// table and grid rows, headers, footers and dividers, and for rules.
		/// </summary>
		private static	bool		CheckDefault(VerticalMargins margins)
		{
			if ((margins.Top == 0F) &&
				(margins.Bottom == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Paddings are default only when all four sides are 0.
		/// </summary>
		private static	bool		CheckDefault(Paddings paddings)
		{
			if ((paddings.Left == 0F) &&
				(paddings.Right == 0F) &&
				(paddings.Top == 0F) &&
				(paddings.Bottom == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// These are the four-sided indents used by images, first letters, index and TOC levels,
		/// and they are default when all four are 0.
		/// </summary>
		private static	bool		CheckDefault(Indents indents)
		{
			if ((indents.Left == 0F) &&
				(indents.Right == 0F) &&
				(indents.Top == 0F) &&
				(indents.Bottom == 0F))
				return true;
			else
				return false;
		}

		/// <summary>
		/// A background is default when it has no brush, whatever else it holds.
		/// </summary>
		private static	bool		CheckDefault(Background background)
		{
			if (background.Brush == null)
				return true;
			else
				return false;
		}

		/// <summary>
		/// A named color is written by name, and any other color as its hex form from ToHex. A null
		/// color gives null, which the string SetAttribute overload then drops.
		/// </summary>
		private static	string		FormatColor(Color color)
		{
			if (color == null)
				return null;
			else
			{
				string name = color.Name;

				if (name != null)
					return (name);
				else
					return (color.ToHex());
			}
		}

		/// <summary>
		/// With optimize set, the width is dropped when it is 1 and the style is Solid, and the
		/// style is dropped when it is Solid. Without optimize, all three values are always
		/// present, so a radius can be appended unambiguously, as in "Black, 1, Solid, 4".
		/// </summary>
		private static	string		FormatPen(Pen pen, bool optimize)
		{
			if (pen == null)
				return null;
			else
			{
				string s;

				if (optimize)
				{
					s = FormatColor(pen.Color);

					// A non-solid style forces the width in front of it, because the values are
					// read by position. For example, a red 2-pt Dash pen gives "Red, 2, Dash", a
					// red solid 2-pt pen gives "Red, 2", and a red solid 1-pt pen gives just
					// "Red".
					if (pen.Style != DashStyle.Solid)
					{
						s = s + ", " + pen.Width.ToString(Converter.NumberFormatInfo);
						s = s + ", " + pen.Style.ToString();
					}
					else
					{
						if (pen.Width != 1F)
							s = s + ", " + pen.Width.ToString(Converter.NumberFormatInfo);
					}
				}
				else
					s = FormatColor(pen.Color) + ", " + pen.Width.ToString(Converter.NumberFormatInfo) + ", " + pen.Style.ToString();

				return (s);
			}
		}
		
		/// <summary>
		/// Returns null for a style without an id. In the string concatenation that null becomes an
		/// empty part.
		/// </summary>
		private	string		FormatStyle(Style style)
		{
			// Looks up the id the style collector assigned. A result of -1 means the collector
			// holds no id for this style.
			int id = _sc.GetId(style);

			if (id != -1)
				return ("Style" + id.ToString());
			else
				return (null);
		}

		/// <summary>
		/// Left/Top is the default and writes nothing. A single value is the horizontal part when
		/// vertical is Top, or the vertical part when horizontal is Left. Otherwise both are
		/// written as "horizontal, vertical".
		/// </summary>
		private	void		SaveAlignmentAsAttribute(string name, ContentAlignment alignment)
		{
			if (CheckDefault(alignment))
				return;

			string s;

			// With a Top vertical, only the horizontal part is needed, so Right/Top gives "Right".
			// With a Left horizontal, only the vertical part is needed, so Left/Bottom gives
			// "Bottom". Right/Bottom needs both and gives "Right, Bottom".
			if (alignment.Vertical == Alignment.Top)
				s = alignment.Horizontal.ToString();
			else
			{
				if (alignment.Horizontal == Alignment.Left)
					s = alignment.Vertical.ToString();
				else
					s = alignment.Horizontal.ToString() + ", " + alignment.Vertical.ToString();
			}

			SetAttribute(name, s);
		}

		/// <summary>
		/// The position and angle attached by a containing panel are written only when non-zero.
		/// Elements outside a panel write nothing.
		/// </summary>
		private	void		SaveAttachedProperties(Element element)
		{
			if (element.Panel == null)
				return;

			// The panel keeps a property collection for each child element. Missing entries read
			// as 0 through the supplied default and are then skipped, so an element at the panel
			// origin writes no Left or Top.
			PropertyCollection collection = element.Panel.AttachedProperties[element];
			float left = (float)collection.GetValue("Left", 0F);
			float top = (float)collection.GetValue("Top", 0F);
			float angle = (float)collection.GetValue("Angle", 0F);

			if (left != 0)
				SetAttribute("Left", left);

			if (top != 0)
				SetAttribute("Top", top);

			if (angle != 0)
				SetAttribute("Angle", angle);
		}

		/// <summary>
		/// Writes one Attachment element. Name, MIME type and description are attributes, and empty
		/// ones are dropped. The content follows, deflated and then Base64 encoded as the element's
		/// text.
		/// </summary>
		private	void		SaveAttachment(Attachment attachment)
		{
			_writer.WriteStartElement("Attachment");
			SetAttribute("Name", attachment.Name);
			SetAttribute("MimeType", attachment.MimeType);
			SetAttribute("Description", attachment.Description);

			// The stream is rewound because the compressor reads from the current position, which
			// a previous read may have left at the end.
			attachment.Content.Position = 0;

			// ToArray copies the whole MemoryStream regardless of its position, so the deflated
			// stream does not need rewinding before it is read here.
			MemoryStream stream = _compressor.Deflate(attachment.Content);
			byte[] buffer = stream.ToArray();

			// The Base64 text is element content, so it must come after the three attributes
			// above. No attribute can be added to this element after this call.
			_writer.WriteBase64(buffer, 0, buffer.Length);
			_writer.WriteEndElement();
		}

		private	void		SaveAttachments()
		{
			// An empty attachment collection produces no Attachments element at all.
			if (_report.Attachments.Count == 0)
				return;

			_writer.WriteStartElement("Attachments");
			
			foreach (Attachment attachment in _report.Attachments)
			{
				SaveAttachment(attachment);
			}

			_writer.WriteEndElement();
		}

		private	void		SaveBackground(string tag, Background background)
		{
			// checkReference is true, so a brush already in the shared Brushes table becomes a
			// single Reference attribute instead of a full definition. A null brush writes
			// nothing, not even the tag.
			SaveBrush(tag, background.Brush, true);
		}

		private	bool		SaveBackgroundAsAttribute(string name, Background background)
		{
			// Returns true when the caller has nothing left to do: either the background is
			// default and nothing was written, or the brush fit into one attribute. False tells
			// the caller to call SaveBackground once all attributes are written.
			if (CheckDefault(background))
				return (true);
			else
				return (SaveBrushAsAttribute(name, background.Brush, true));
		}

		private	void		SaveBlend(ColorBlend blend)
		{
			// Each stop becomes an Entry child carrying its color and offset, in the blend's own
			// order. Gradients that cannot be reduced to a start color and an end color use this
			// form.
			_writer.WriteStartElement("Blend");
			
			foreach (ColorBlendEntry entry in blend)
			{
				SaveBlendEntry(entry);
			}
			
			_writer.WriteEndElement();
		}

		private	void		SaveBlendEntry(ColorBlendEntry entry)
		{
			_writer.WriteStartElement("Entry");
			SetAttribute("Color", FormatColor(entry.Color));
			// The offset comes from the entry's Position and goes through the float overload, so
			// it uses the shared number format.
			SetAttribute("Offset", entry.Position);
			_writer.WriteEndElement();
		}

		private	void		SaveBookmarks()
		{
			// Only the per-level Opened flags are stored. The cast to the concrete Bookmarks class
			// gives access to Levels.
			BookmarkLevelCollection levels = ((Bookmarks.Bookmarks)_report.Bookmarks).Levels;

			if (levels.Count == 0)
				return;

			_writer.WriteStartElement("Bookmarks");

			foreach (BookmarkLevel level in levels)
			{
				SaveLevel(level);
			}

			_writer.WriteEndElement();
		}

		private	void		SaveBorder(string tag, Border border)
		{
			// A side with no pen is skipped entirely, so a side that exists without a pen leaves
			// no element.
			if (border.Pen == null)
				return;

			_writer.WriteStartElement(tag);
			// Side pens use checkReference true. A pen held in the Pens table therefore appears as
			// a Reference attribute on the side element.
			SavePen(border.Pen, true);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// The corners attribute must be tried before the Left/Right/Top/Bottom children are
		/// opened, because attributes cannot be written after a child element. The Corners child
		/// goes last if the attribute form failed.
		/// </summary>
		private	void		SaveBorders(string tag, Borders borders)
		{
			_writer.WriteStartElement(tag);

			bool saved = SaveCornersAsAttribute("Corners", borders.Corners);

			// Only sides that exist are passed on. A present side with a null pen is dropped by
			// SaveBorder, so the Borders element may end up holding only its Corners child.
			if (borders.HasLeft)
				SaveBorder("Left", borders.Left);

			if (borders.HasRight)
				SaveBorder("Right", borders.Right);

			if (borders.HasTop)
				SaveBorder("Top", borders.Top);

			if (borders.HasBottom)
				SaveBorder("Bottom", borders.Bottom);

			if (!saved)
				SaveCorners("Corners", borders.Corners);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// The compact form is used only when all four sides exist and share one pen, and the
		/// corners are either default or all share that pen with one radius. Otherwise this returns
		/// false, and SaveBorders writes child elements.
		/// </summary>
		private	bool		SaveBordersAsAttribute(string name, Borders borders)
		{
			if (CheckDefault(borders))
				return (true);
			else
			{
				string s = null;

				// All four sides must exist and carry pens that compare equal through Equals with
				// the left pen. Unequal pens, or a missing side, leave s null and force the child
				// element form.
				if (borders.HasAll &&
					(borders.Left.Pen != null) &&
					borders.Left.Pen.Equals(borders.Right.Pen) &&
					borders.Left.Pen.Equals(borders.Top.Pen) &&
					borders.Left.Pen.Equals(borders.Bottom.Pen))
				{
					Corners corners = borders.Corners;

					// Example: four equal black 1-pt solid sides with default corners produce the
					// attribute value "Black".
					if (CheckDefault(corners))
					{
						s = FormatPen(borders.Left.Pen, true);
					}
					else
					{
						// Rounded corners qualify only when all four corners exist, have one
						// shared radius, and use the same pen as the sides. Four equal black 1-pt
						// solid sides with radius 4 give "Black, 1, Solid, 4".
						if (corners.HasAll &&
							(corners.TopLeft.Radius == corners.TopRight.Radius) &&
							(corners.TopLeft.Radius == corners.BottomLeft.Radius) &&
							(corners.TopLeft.Radius == corners.BottomRight.Radius))
						{
							if (borders.Left.Pen.Equals(corners.TopLeft.Pen) &&
								borders.Left.Pen.Equals(corners.TopRight.Pen) &&
								borders.Left.Pen.Equals(corners.BottomLeft.Pen) &&
								borders.Left.Pen.Equals(corners.BottomRight.Pen))
							{
								// A non-zero radius is appended as a fourth value, so the pen is
								// formatted in full to keep the positions fixed.
								if (corners.TopLeft.Radius == 0F)
									s = FormatPen(borders.Left.Pen, true);
								else
									s = FormatPen(borders.Left.Pen, false) + ", " + corners.TopLeft.Radius.ToString(Converter.NumberFormatInfo);
							}
						}
					}
				}

				// When no compact form matched, nothing is written and false is returned. The
				// caller must then call SaveBorders after its remaining attributes.
				if (s != null)
				{
					SetAttribute(name, s);
					return (true);
				}
				else
					return (false);
			}
		}

		/// <summary>
		/// Writes one entry of the shared Brushes table, with an Id such as "Brush2".
		/// checkReference is false so the entry is a full definition, not a reference to itself.
		/// </summary>
		private	void		SaveBrush(Brush brush, int id)
		{
			_writer.WriteStartElement("Brush");
			SetAttribute("Id", "Brush" + id.ToString());
			SaveBrush(brush, false);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Opens the named element only for a non-null brush, so callers can pass an unset brush
		/// without checking it first.
		/// </summary>
		private	void		SaveBrush(string tag, Brush brush, bool checkReference)
		{
			if (brush == null)
				return;

			_writer.WriteStartElement(tag);
			SaveBrush(brush, checkReference);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// When checkReference is set and the brush is in the shared Brushes table, only a
		/// "#BrushN" reference is written. The table entries themselves pass false, so each
		/// definition is written in full.
		/// </summary>
		private	void		SaveBrush(Brush brush, bool checkReference)
		{
			if (brush == null)
				return;

			if ((checkReference) &&
				(_lbc.Brushes.ContainsKey(brush)))
			{
				SetAttribute("Reference", "#Brush" + _lbc.Brushes[brush].ToString());
			}
			else
			{
				// Type and Sealed come first for every brush kind. The switch then adds what that
				// kind needs, and any kind not listed writes only these two attributes.
				SetAttribute("Type", brush.Type.ToString());
				SetAttribute("Sealed", brush.IsSealed);

				switch (brush.Type)
				{
					case (BrushType.SolidColor):
						SolidColorBrush solidColorBrush = (SolidColorBrush)brush;
						SetAttribute("Color", FormatColor(solidColorBrush.Color));
						break;
					case (BrushType.Hatch):
						HatchBrush hatchBrush = (HatchBrush)brush;
						SetAttribute("Style", hatchBrush.Style.ToString());
						SetAttribute("ForeColor", FormatColor(hatchBrush.ForeColor));
						SetAttribute("BackColor", FormatColor(hatchBrush.BackColor));
						break;
					case (BrushType.LinearGradient):
						LinearGradientBrush linearGradientBrush = (LinearGradientBrush)brush;

						if (linearGradientBrush.Angle != 0)
							SetAttribute("Angle", linearGradientBrush.Angle.ToString(Converter.NumberFormatInfo));

						// A two-entry blend is stored as StartColor and EndColor attributes. Any
						// other count is written as a Blend child element, which must follow all
						// attributes of this element.
						if (linearGradientBrush.Blend.Count == 2)
						{
							SetAttribute("StartColor", FormatColor(linearGradientBrush.Blend[0].Color));
							SetAttribute("EndColor", FormatColor(linearGradientBrush.Blend[1].Color));
						}
						else
						{
							SaveBlend(linearGradientBrush.Blend);
						}

						break;
					case (BrushType.LinearGradientDirect):
						LinearGradientDirectBrush linearGradientDirectBrush = (LinearGradientDirectBrush)brush;
						// Direct linear brushes always write a Blend child, even for two entries.
						// The Blend comes after the Rectangle and Transform attributes, so those
						// must be written first.
						SaveRectangleAsAttribute("Rectangle", linearGradientDirectBrush.Rectangle);
						SaveMatrixAsAttribute("Transform", linearGradientDirectBrush.Transform);
						SaveBlend(linearGradientDirectBrush.Blend);
						break;
					case (BrushType.RadialGradient):
						RadialGradientBrush radialGradientBrush = (RadialGradientBrush)brush;
						// Circular is always written. Center and Focus are written only when they
						// differ from (0.5, 0.5), and each radius only when it differs from 0.5.
						SetAttribute("Circular", radialGradientBrush.Circular);

						if (radialGradientBrush.Angle != 0)
							SetAttribute("Angle", radialGradientBrush.Angle.ToString(Converter.NumberFormatInfo));

						SavePointAsAttribute("Center", radialGradientBrush.Center, 0.5F, 0.5F);

						if (radialGradientBrush.RadiusX != 0.5F)
							SetAttribute("RadiusX", radialGradientBrush.RadiusX);

						if (radialGradientBrush.RadiusY != 0.5F)
							SetAttribute("RadiusY", radialGradientBrush.RadiusY);

						SavePointAsAttribute("Focus", radialGradientBrush.Focus, 0.5F, 0.5F);

						if (radialGradientBrush.Blend.Count == 2)
						{
							SetAttribute("StartColor", FormatColor(radialGradientBrush.Blend[0].Color));
							SetAttribute("EndColor", FormatColor(radialGradientBrush.Blend[1].Color));
						}
						else
						{
							SaveBlend(radialGradientBrush.Blend);
						}

						break;
					case (BrushType.RadialGradientDirect):
						RadialGradientDirectBrush radialGradientDirectBrush = (RadialGradientDirectBrush)brush;
						SetAttribute("Circular", radialGradientDirectBrush.Circular);
						// Same defaults as the radial gradient above, but with a Transform
						// attribute and an unconditional Blend child instead of the two-color
						// shortcut.
						SavePointAsAttribute("Center", radialGradientDirectBrush.Center, 0.5F, 0.5F);

						if (radialGradientDirectBrush.RadiusX != 0.5F)
							SetAttribute("RadiusX", radialGradientDirectBrush.RadiusX);

						if (radialGradientDirectBrush.RadiusY != 0.5F)
							SetAttribute("RadiusY", radialGradientDirectBrush.RadiusY);

						SavePointAsAttribute("Focus", radialGradientDirectBrush.Focus, 0.5F, 0.5F);
						SaveMatrixAsAttribute("Transform", radialGradientDirectBrush.Transform);
						SaveBlend(radialGradientDirectBrush.Blend);
						break;
					case (BrushType.Texture):
						TextureBrush textureBrush = (TextureBrush)brush;
						// SaveImage writes only attributes (Source, Converter and Compressor), so
						// the angle, scale and offset attributes can still follow it on the same
						// element.
						SaveImage(textureBrush.Image);
						if (textureBrush.Angle != 0)
							SetAttribute("Angle", textureBrush.Angle.ToString(Converter.NumberFormatInfo));
						// Scales default to 1 and offsets and angle to 0. Only values that differ
						// from these are written.
						if (textureBrush.ScaleX != 1F)
							SetAttribute("ScaleX", textureBrush.ScaleX.ToString(Converter.NumberFormatInfo));

						if (textureBrush.ScaleY != 1F)
							SetAttribute("ScaleY", textureBrush.ScaleY.ToString(Converter.NumberFormatInfo));
						if (textureBrush.OffsetX != 0)
							SetAttribute("OffsetX", textureBrush.OffsetX.ToString(Converter.NumberFormatInfo));

						if (textureBrush.OffsetY != 0)
							SetAttribute("OffsetY", textureBrush.OffsetY.ToString(Converter.NumberFormatInfo));

						break;
					case (BrushType.TextureDirect):
						TextureDirectBrush textureDirectBrush = (TextureDirectBrush)brush;
						// The direct texture writes its image attributes and a Transform
						// attribute, and nothing else.
						SaveImage(textureDirectBrush.Image);
						SaveMatrixAsAttribute("Transform", textureDirectBrush.Transform);
						break;
				}
			}
		}

		/// <summary>
		/// Returns false when the brush cannot be expressed as one attribute string. The caller
		/// then writes a child element after all attributes. Only solid, hatch and two-color linear
		/// gradient brushes have an attribute form. A null brush counts as saved.
		/// </summary>
		private	bool		SaveBrushAsAttribute(string name, Brush brush, bool checkReference)
		{
			if (brush == null)
				return (true);

			if ((checkReference) &&
				(_lbc.Brushes.ContainsKey(brush)))
			{
				SetAttribute(name, "#Brush" + _lbc.Brushes[brush].ToString());
				return (true);
			}
			else
			{
				string s = null;

				// Any other brush kind, including linear gradients whose blend does not have
				// exactly two entries, leaves s null so the method returns false.
				switch (brush.Type)
				{
					case BrushType.SolidColor:
						SolidColorBrush solidColorBrush = (SolidColorBrush)brush;
						// Format: "color,sealed", for example "Red,False".
						s = string.Format("{0},{1}", FormatColor(solidColorBrush.Color), solidColorBrush.IsSealed);
						break;
					case BrushType.Hatch:
						HatchBrush hatchBrush = (HatchBrush)brush;
						// Hatch form is "style,fore,back,sealed", with the hatch style name first
						// and no spaces after the commas.
						s = string.Format("{0},{1},{2},{3}", hatchBrush.Style.ToString(), FormatColor(hatchBrush.ForeColor), FormatColor(hatchBrush.BackColor), hatchBrush.IsSealed);
						break;
					case BrushType.LinearGradient:
						LinearGradientBrush linearGradientBrush = (LinearGradientBrush)brush;

						if (linearGradientBrush.Blend.Count == 2)
						{
							// Format: "start, end[, angle],sealed", for example "Red, Blue,
							// 45,True". The angle is left out when it is 0.
							s = FormatColor(linearGradientBrush.Blend[0].Color) + ", " + FormatColor(linearGradientBrush.Blend[1].Color);

							if (linearGradientBrush.Angle != 0)
								s = s + ", " + linearGradientBrush.Angle.ToString(Converter.NumberFormatInfo);

							s = s + "," + linearGradientBrush.IsSealed;
						}

						break;
				}

				if (s != null)
				{
					SetAttribute(name, s);
					return (true);
				}
				else
					return (false);
			}
		}

		private	void		SaveBrushes()
		{
			// A new collector is created on every call and walks the report through Process. The
			// table therefore reflects the report's current contents each time SaveReport runs.
			_lbc = new BrushCollector();
			_report.Process(_lbc);

			// With no brushes collected, no Brushes element is written and every brush is written
			// in full wherever it appears.
			if (_lbc.Brushes.Count == 0)
				return;

			_writer.WriteStartElement("Brushes");

			// Entries are written in the dictionary's enumeration order. Each value is the number
			// used in that brush's "BrushN" id and in every "#BrushN" reference, so references
			// stay consistent whatever the order.
			foreach (KeyValuePair<Brush, int> entry in _lbc.Brushes)
			{
				SaveBrush(entry.Key, entry.Value);
			}

			_writer.WriteEndElement();
		}

		private	void		SaveCorner(string tag, Corner corner)
		{
			// A corner with neither pen nor radius is skipped. One with only a radius writes an
			// element holding only Radius, because SavePen ignores a null pen.
			if ((corner.Pen == null) && (corner.Radius == 0F))
				return;

			_writer.WriteStartElement(tag);
			SavePen(corner.Pen, true);

			if (corner.Radius != 0F)
				SetAttribute("Radius", corner.Radius);

			_writer.WriteEndElement();
		}

		private	void		SaveCorners(string tag, Corners corners)
		{
			// Called only after the attribute form failed. Corners are then non-default, so at
			// least one existing corner has a pen and produces a child element.
			_writer.WriteStartElement(tag);

			if (corners.HasTopLeft)
				SaveCorner("TopLeft", corners.TopLeft);

			if (corners.HasTopRight)
				SaveCorner("TopRight", corners.TopRight);

			if (corners.HasBottomLeft)
				SaveCorner("BottomLeft", corners.BottomLeft);

			if (corners.HasBottomRight)
				SaveCorner("BottomRight", corners.BottomRight);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Corners use the same rule as borders. Returns true for defaults or a uniform pen and
		/// radius, and false when each corner needs its own element.
		/// </summary>
		private	bool		SaveCornersAsAttribute(string name, Corners corners)
		{
			if (CheckDefault(corners))
				return (true);
			else
			{
				string s = null;

				// The compact form needs all four corners with a pen, one shared radius and equal
				// pens. For example, four black 1-pt solid corners with radius 0 give "Black".
				if (corners.HasAll && (corners.TopLeft.Pen != null))
				{
					if ((corners.TopLeft.Radius == corners.TopRight.Radius) &&
						(corners.TopLeft.Radius == corners.BottomLeft.Radius) &&
						(corners.TopLeft.Radius == corners.BottomRight.Radius))
					{
						if (corners.TopLeft.Pen.Equals(corners.TopRight.Pen) &&
							corners.TopLeft.Pen.Equals(corners.BottomLeft.Pen) &&
							corners.TopLeft.Pen.Equals(corners.BottomRight.Pen))
						{
							if (corners.TopLeft.Radius == 0F)
								s = FormatPen(corners.TopLeft.Pen, true);
							else
								s = FormatPen(corners.TopLeft.Pen, false) + ", " + corners.TopLeft.Radius.ToString(Converter.NumberFormatInfo);
						}
					}
				}

				if (s != null)
				{
					SetAttribute(name, s);
					return (true);
				}
				else
					return (false);
			}
		}

		/// <summary>
		/// The Encryptor element is omitted entirely unless a password is set or the permissions
		/// are restricted.
		/// </summary>
		private	void		SaveEncryptor(IEncryptor encryptor)
		{
			if ((encryptor.Password.Owner != null) ||
				(encryptor.Password.User != null) ||
				((Permissions)encryptor.Permissions).Restricted())
			{
				_writer.WriteStartElement("Encryptor");
				// Once the element exists, Cipher, Password and Permissions are written in full,
				// even if only one of the three conditions triggered it.
				SetAttribute("Cipher", encryptor.Cipher.ToString());
				SavePassword(encryptor.Password);
				SavePermissions(encryptor.Permissions);
				_writer.WriteEndElement();
			}
		}

		private	void		SaveFlowColumnPattern(ColumnPattern column)
		{
			_writer.WriteStartElement("Column");
			// Borders and background try their attribute forms before margins and paddings are
			// written. Their child forms are added only after every attribute, because XML allows
			// no attribute after a child element.
			SaveAlignmentAsAttribute("Alignment", column.Alignment);

			bool a = SaveBordersAsAttribute("Borders", column.Borders);
			SaveMarginsAsAttribute("Margins", column.Margins);
			SavePaddingsAsAttribute("Paddings", column.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", column.Background);

			if (!a)
				SaveBorders("Borders", column.Borders);

			if (!b)
				SaveBackground("Background", column.Background);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Writes one Fonts table entry, with an Id such as "Font1". Table fonts carry no variant,
		/// so Normal is passed and no variant flag is written.
		/// </summary>
		private	void		SaveFont(Font font, int id)
		{
			_writer.WriteStartElement("Font");
			SetAttribute("Id", "Font" + id.ToString());
			SaveFont(font, FontVariant.Normal, false);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Opens the named element only for a non-null font, mirroring the brush and pen wrappers.
		/// </summary>
		private	void		SaveFont(string tag, Font font, FontVariant fontVariant, bool checkReference)
		{
			if (font == null)
				return;

			_writer.WriteStartElement(tag);
			SaveFont(font, fontVariant, checkReference);
			_writer.WriteEndElement();
		}

		private	void		SaveFont(Font font, FontVariant fontVariant, bool checkReference)
		{
			if (font == null)
				return;

			if ((checkReference) &&
				(_lfc.Fonts.ContainsKey(font)))
			{
				SetAttribute("Reference", "#Font" + _lfc.Fonts[font].ToString());
			}
			else
			{
				// SaveFont(font) writes Source and Sealed first. Name, Size and only the style
				// flags that are set follow it. The variant is a single value, so at most one of
				// Subscript, Superscript, AllCaps and SmallCaps appears.
				SaveFont(font);
				SetAttribute("Name", font.Name);
				SetAttribute("Size", font.Size);
				
				if (font.Bold)
					SetAttribute("Bold", true);

				if (font.Italic)
					SetAttribute("Italic", true);

				if (font.Strikeout)
					SetAttribute("Strikeout", true);

				if (font.DoubleStrikeout)
					SetAttribute("DoubleStrikeout", true);

				if (font.Underline)
					SetAttribute("Underline", true);

				if (font.DoubleUnderline)
					SetAttribute("DoubleUnderline", true);

				if (fontVariant == FontVariant.Subscript)
					SetAttribute("Subscript", true);

				if (fontVariant == FontVariant.Superscript)
					SetAttribute("Superscript", true);

				if (fontVariant == FontVariant.AllCaps)
					SetAttribute("AllCaps", true);

				if (fontVariant == FontVariant.SmallCaps)
					SetAttribute("SmallCaps", true);

				// Subset is written only when true, so its absence means false.
				if (font.Preferences.Subset)
					SetAttribute("Subset", true);
			}
		}

		/// <summary>
		/// Embedded fonts point to their resource id. Other fonts store their location. A font
		/// whose resource was not collected gets no Source.
		/// </summary>
		private	void		SaveFont(Font font)
		{
			if (font == null)
				return;

			if (font.Preferences.Embed)
			{
				Resource resource = _rc.GetResource(font);

				if (resource != null)
					SetAttribute("Source", "#Font" + resource.Id.ToString());
			}
			else
			{
				SetAttribute("Source", font.Preferences.Location);
			}

			SetAttribute("Sealed", font.IsSealed);
		}

		/// <summary>
		/// An embedded font or a font with a file location needs a Source attribute, so it cannot
		/// use the one-string form. Returns false so the caller writes a Font element.
		/// </summary>
		private	bool		SaveFontAsAttribute(string name, Font font, FontVariant fontVariant, bool checkReference)
		{
			if (font == null)
				return (true);
			
			if ((checkReference) &&
				(_lfc.Fonts.ContainsKey(font)))
			{
				SetAttribute(name, "#Font" + _lfc.Fonts[font].ToString());
				return (true);
			}
			else
			{
				if (font.Preferences.Embed ||
					(font.Preferences.Location != null))
					return (false);

				// Example of the one-string form: "Arial, 10, Bold, Italic".
				string s = font.Name + ", ";
				s += font.Size.ToString(Converter.NumberFormatInfo);

				if (font.Bold)
					s += ", Bold";

				if (font.Italic)
					s += ", Italic";

				if (font.Strikeout)
					s += ", Strikeout";

				if (font.DoubleStrikeout)
					s += ", DoubleStrikeout";

				if (font.Underline)
					s += ", Underline";

				if (font.DoubleUnderline)
					s += ", DoubleUnderline";

				if (fontVariant == FontVariant.Subscript)
					s += ", Subscript";

				if (fontVariant == FontVariant.Superscript)
					s += ", Superscript";

				if (fontVariant == FontVariant.AllCaps)
					s += ", AllCaps";

				if (fontVariant == FontVariant.SmallCaps)
					s += ", SmallCaps";

				// Sealed is appended last as a bare keyword. For example, a sealed 12-pt bold font
				// named Arial gives "Arial, 12, Bold, Sealed".
				if (font.IsSealed)
					s += ", Sealed";

				SetAttribute(name, s);
				return (true);
			}
		}

		private	void		SaveFonts()
		{
			// Fonts are collected after resources, so SaveFont can already resolve embedded fonts
			// to their "#FontN" resource ids while writing this table.
			_lfc = new FontCollector();
			_report.Process(_lfc);

			if (_lfc.Fonts.Count == 0)
				return;

			_writer.WriteStartElement("Fonts");

			foreach (KeyValuePair<Font, int> entry in _lfc.Fonts)
			{
				// Each value is the number used in "FontN" and "#FontN", so a font referenced by a
				// text cell or label resolves to this entry.
				SaveFont(entry.Key, entry.Value);
			}

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Grid cell patterns write alignment, borders, paddings and background. No margins are
		/// written for them, unlike table cell patterns.
		/// </summary>
		private	void		SaveGridCellPattern(GridCellPattern cell)
		{
			_writer.WriteStartElement("Cell");
			SaveAlignmentAsAttribute("Alignment", cell.Alignment);

			bool a = SaveBordersAsAttribute("Borders", cell.Borders);
			SavePaddingsAsAttribute("Paddings", cell.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", cell.Background);

			if (!a)
				SaveBorders("Borders", cell.Borders);

			if (!b)
				SaveBackground("Background", cell.Background);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// A grid column pattern carries only horizontal margins, for example "4" or "4, 8".
		/// </summary>
		private	void		SaveGridColumnPattern(GridColumnPattern column)
		{
			_writer.WriteStartElement("Column");
			SaveHorizontalMarginsAsAttribute("Margins", column.Margins);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Inner is written only when true. The divider's vertical margins come before its nested
		/// Cell pattern because they are attributes.
		/// </summary>
		private	void		SaveGridDividerPattern(GridDividerPattern divider)
		{
			_writer.WriteStartElement("Divider");

			if (divider.Inner)
				SetAttribute("Inner", true);

			SaveVerticalMarginsAsAttribute("Margins", divider.Margins);
			SaveGridCellPattern(divider.Cell);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Repeat is written only when true. The vertical margins attribute comes before the single
		/// Cell child.
		/// </summary>
		private	void		SaveGridFooterPattern(GridFooterPattern footer)
		{
			_writer.WriteStartElement("Footer");

			if (footer.Repeat)
				SetAttribute("Repeat", true);

			SaveVerticalMarginsAsAttribute("Margins", footer.Margins);
			SaveGridCellPattern(footer.Cell);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Same layout as the footer pattern: the Repeat flag, then vertical margins, then one Cell
		/// pattern.
		/// </summary>
		private	void		SaveGridHeaderPattern(GridHeaderPattern header)
		{
			_writer.WriteStartElement("Header");

			if (header.Repeat)
				SetAttribute("Repeat", true);

			SaveVerticalMarginsAsAttribute("Margins", header.Margins);
			SaveGridCellPattern(header.Cell);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// A row pattern has no flags, only vertical margins and its Cell pattern.
		/// </summary>
		private	void		SaveGridRowPattern(GridRowPattern row)
		{
			_writer.WriteStartElement("Row");
			SaveVerticalMarginsAsAttribute("Margins", row.Margins);
			SaveGridCellPattern(row.Cell);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Relative heights are written as a percentage with an optional [min, max] constraint, for
		/// example "50% [10, 200]".
		/// </summary>
		private	void		SaveHeight(Height height)
		{
			switch (height.Type)
			{
				// A fixed height is written as a plain number through the float overload. Any
				// height type not listed in the switch writes nothing.
				case HeightType.Fixed:
					SetAttribute("Height", ((FixedHeight)height).Value);
					break;
				case HeightType.Relative:
					RelativeHeight relativeHeight = (RelativeHeight)height;

					// Example: a relative height of 50 with constraint 10 to 200 gives "50% [10,
					// 200]", and without a constraint it gives "50%".
					if (relativeHeight.Constraint != null)
						SetAttribute("Height", relativeHeight.Value.ToString(Converter.NumberFormatInfo) + "% [" + relativeHeight.Constraint.Min.ToString(Converter.NumberFormatInfo) + ", " + relativeHeight.Constraint.Max.ToString(Converter.NumberFormatInfo) + "]");
					else
						SetAttribute("Height", relativeHeight.Value.ToString(Converter.NumberFormatInfo) + "%");

					break;
				case HeightType.Max:
					SetAttribute("Height", "Max");
					break;
				case HeightType.Auto:
					SetAttribute("Height", "Auto");
					break;
			}
		}

		private	void		SaveHorizontalMarginsAsAttribute(string name, HorizontalMargins margins)
		{
			if (CheckDefault(margins))
				return;

			string s;

			// Equal sides collapse to one number, so 6 and 6 give "6", while 6 and 10 give "6,
			// 10".
			if (margins.Left == margins.Right)
				s = margins.Left.ToString(Converter.NumberFormatInfo);
			else
				s = margins.Left.ToString(Converter.NumberFormatInfo) + ", " + margins.Right.ToString(Converter.NumberFormatInfo);

			SetAttribute(name, s);
		}

		private	void		SaveImage(Graphics.Image image)
		{
			if (image == null)
				return;

			// An embedded image refers to its resource as "#ImageN". If the collector holds no
			// resource for it, no Source is written. A non-embedded image stores its Location,
			// which is dropped when null or empty.
			if (image.Preferences.Embed)
			{
				Resource resource = _rc.GetResource(image);

				if (resource != null)
					SetAttribute("Source", "#Image" + resource.Id.ToString());
			}
			else
			{
				SetAttribute("Source", image.Preferences.Location);
			}

			// RGB is the default and writes nothing. Grey writes "Grey". BW writes its level and
			// invert flag, for example "BW, 128, True".
			switch (image.Preferences.Converter.Type)
			{
				case ConverterType.RGB:
					break;
				case ConverterType.Grey:
					SetAttribute("Converter", "Grey");
					break;
				case ConverterType.BW:
					BWImageConverter bwConverter = (BWImageConverter)image.Preferences.Converter;
					string value = "BW, " + bwConverter.Level.ToString() + ", " + bwConverter.Invert.ToString();
					SetAttribute("Converter", value);
					break;
			}

			// A compressor type other than JPEG or Flate writes no Compressor attribute.
			switch (image.Preferences.Compressor.Type)
			{
				case CompressorType.JPEG:
					JPEGCompressor compressor = (JPEGCompressor)image.Preferences.Compressor;
					
					// A quality of 75 is the default for JPEG and is not written.
					if (compressor.Quality != 75)
					{
						string value = "JPEG, " + compressor.Quality.ToString();
						SetAttribute("Compressor", value);
					}

					break;
				case CompressorType.Flate:
					SetAttribute("Compressor", "Flate");
					break;
			}
		}

		/// <summary>
		/// Four values collapse to one when all are equal, and to two ("horizontal, vertical") when
		/// left equals right and top equals bottom. For example, 5,5,2,2 is written as "5, 2".
		/// </summary>
		private	void		SaveIndentsAsAttribute(string name, Indents indents)
		{
			if (CheckDefault(indents))
				return;

			string s;

			if ((indents.Left == indents.Right) && 
				(indents.Top == indents.Bottom))
			{
				if (indents.Left == indents.Top)
					s = indents.Left.ToString(Converter.NumberFormatInfo);
				else
					s = indents.Left.ToString(Converter.NumberFormatInfo) + ", " + indents.Top.ToString(Converter.NumberFormatInfo);
			}
			else
			{
				// When the sides differ, all four values are written in the fixed order left,
				// right, top, bottom.
				s = indents.Left.ToString(Converter.NumberFormatInfo) + ", " + indents.Right.ToString(Converter.NumberFormatInfo) + ", " + indents.Top.ToString(Converter.NumberFormatInfo) + ", " + indents.Bottom.ToString(Converter.NumberFormatInfo);
			}

			SetAttribute(name, s);
		}

		private	void		SaveIndexAlphabet(IAlphabet alphabet)
		{
			_writer.WriteStartElement("Alphabet");
			// Style goes through the style overload and is written only when the style has a
			// collected id. Alignment is written only when it is not Center.
			SetAttribute("Style", alphabet.Style);

			if (alphabet.Alignment != AlphabetAlignment.Center)
				SetAttribute("Alignment", alphabet.Alignment.ToString());

			SaveIndentsAsAttribute("Indents", alphabet.Indents);
			_writer.WriteEndElement();
		}

		private	void		SaveIndexLevel(IndexLevel level)
		{
			// An index level stores only its style and its four-sided indents.
			_writer.WriteStartElement("Level");
			SetAttribute("Style", level.Style);
			SaveIndentsAsAttribute("Indents", level.Indents);
			_writer.WriteEndElement();
		}

		private	void		SaveInfo()
		{
			IInfo info = _report.Info;

			// All text properties are written as attributes, with empty or null values dropped.
			// Custom properties follow as Property children, which is possible because all
			// attributes come first.
			_writer.WriteStartElement("Info");
			SetAttribute("Title", info.Title);
			SetAttribute("Subject", info.Subject);
			SetAttribute("Author", info.Author);
			SetAttribute("Manager", info.Manager);
			SetAttribute("Company", info.Company);
			SetAttribute("Creator", info.Creator);
			SetAttribute("Copyright", info.Copyright);
			SetAttribute("Category", info.Category);
			SetAttribute("Keywords", info.Keywords);
			SetAttribute("Comments", info.Comments);
			// Created is always written, through the DateTime overload using
			// Converter.DateTimeFormatInfo.
			SetAttribute("Created", info.Created);
			// Modified is written only when it differs from Created.
			if (!info.Modified.Equals(info.Created)) SetAttribute("Modified", info.Modified);

			// Custom properties are reached through the concrete Info class, and each becomes a
			// Property element with Name and Value.
			foreach (KeyValuePair<string, string> entry in ((Info)info).Properties)
			{
				SaveInfoProperty(entry);
			}

			_writer.WriteEndElement();
		}

		private	void		SaveInfo(IPdfInfo info)
		{
			_writer.WriteStartElement("Info");
			// PDF info stores the author type by enum name and the ShowCreator flag, both always
			// written.
			SetAttribute("AuthorType", info.AuthorType.ToString());
			SetAttribute("ShowCreator", info.ShowCreator);
			_writer.WriteEndElement();
		}

		private	void		SaveInfo(IXpsInfo info)
		{
			_writer.WriteStartElement("Info");
			// XPS info holds only the creator type, written by enum name.
			SetAttribute("CreatorType", info.CreatorType.ToString());
			_writer.WriteEndElement();
		}

		private	void		SaveInfoProperty(KeyValuePair<string, string> property)
		{
			_writer.WriteStartElement("Property");
			SetAttribute("Name", property.Key);
			SetAttribute("Value", property.Value);
			_writer.WriteEndElement();
		}

		private	void		SaveLevel(BookmarkLevel level)
		{
			_writer.WriteStartElement("Level");
			// Each bookmark level becomes a Level element whose Opened flag is always written.
			SetAttribute("Opened", level.Opened);
			_writer.WriteEndElement();
		}

		private	void		SaveLineNumbering(SectionLineNumbering ln)
		{
			_writer.WriteStartElement("LineNumbering");
			// Section line numbering writes Style. First is written only when it is not 1.
			// Continue is always written, and the offsets only when non-zero.
			SetAttribute("Style", ln.Style);

			if (ln.First != 1)
				SetAttribute("First", ln.First);

			SetAttribute("Continue", ln.Continue);

			if (ln.OffsetX != 0F)
				SetAttribute("OffsetX", ln.OffsetX);

			if (ln.OffsetY != 0F)
				SetAttribute("OffsetY", ln.OffsetY);

			_writer.WriteEndElement();
		}

		private	void		SaveListBullets(string tag, Bullets bullets)
		{
			// This is the child-element form, used when the one-string form fails. BlackCircle is
			// the default type and is not written.
			_writer.WriteStartElement(tag);

			if (bullets.Type != BulletType.BlackCircle)
				SetAttribute("Type", bullets.Type.ToString());

			SetAttribute("Style", bullets.Style);

			// The default template depends on the type: "{0}." for Decimal and "{0})" for all
			// others, so only a non-default template is written.
			if (bullets.Type == BulletType.Decimal)
			{
				if (bullets.Template != "{0}.")
					SetAttribute("Template", bullets.Template);
			}
			else
			{
				if (bullets.Template != "{0})")
					SetAttribute("Template", bullets.Template);
			}

			if (bullets.Glyph != 0)
				SetAttribute("Glyph", bullets.Glyph);

			if (bullets.Indent != 15F)
				SetAttribute("Indent", bullets.Indent);

			if (bullets.OffsetX != 0F)
				SetAttribute("OffsetX", bullets.OffsetX);

			if (bullets.OffsetY != 0F)
				SetAttribute("OffsetY", bullets.OffsetY);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// The one-string form "Type, StyleN[, indent]" is possible only with the default template
		/// for the bullet type, zero glyph and zero offsets.
		/// </summary>
		private	bool		SaveListBulletsAsAttribute(string name, Bullets bullets)
		{
			if (CheckDefault(bullets))
				return (true);
			else
			{
				// A Decimal list qualifies only with "{0}." and every other type only with "{0})".
				// Any other template returns false so the child form carries it.
				if (bullets.Type == BulletType.Decimal)
				{
					if (bullets.Template != "{0}.")
						return (false);
				}
				else
				{
					if (bullets.Template != "{0})")
						return (false);
				}

				string s = null;

				if ((bullets.Glyph == 0) &&
					(bullets.OffsetX == 0F) &&
					(bullets.OffsetY == 0F))
				{
					// Example: Decimal bullets in style 2 with indent 20 give "Decimal, Style2,
					// 20". With the default indent of 15, they give "Decimal, Style2".
					if (bullets.Indent != 15F)
						s = bullets.Type.ToString() + ", " + FormatStyle(bullets.Style) + ", " + bullets.Indent.ToString(Converter.NumberFormatInfo);
					else
						s = bullets.Type.ToString() + ", " + FormatStyle(bullets.Style);
				}

				if (s != null)
				{
					SetAttribute(name, s);
					return (true);
				}
				else
					return (false);
			}
		}

		/// <summary>
		/// An identity matrix writes nothing. Otherwise the six values are written in the order
		/// M11, M12, M21, M22, OffsetX, OffsetY.
		/// </summary>
		private	void		SaveMatrixAsAttribute(string name, Matrix matrix)
		{
			if (!matrix.IsIdentity)
			{
				string s = matrix.M11.ToString(Converter.NumberFormatInfo) + ", ";
				s = s + matrix.M12.ToString(Converter.NumberFormatInfo) + ", ";
				s = s + matrix.M21.ToString(Converter.NumberFormatInfo) + ", ";
				s = s + matrix.M22.ToString(Converter.NumberFormatInfo) + ", ";
				s = s + matrix.OffsetX.ToString(Converter.NumberFormatInfo) + ", ";
				s += matrix.OffsetY.ToString(Converter.NumberFormatInfo);
				SetAttribute(name, s);
			}
		}

		private	void		SaveMetafile(Graphics.Metafile metafile)
		{
			if (metafile == null)
				return;

			// Mirrors SaveImage but writes only the Source, either "#MetafileN" for an embedded
			// metafile or its location.
			if (metafile.Preferences.Embed)
			{
				Resource resource = _rc.GetResource(metafile);

				if (resource != null)
					SetAttribute("Source", "#Metafile" + resource.Id.ToString());
			}
			else
			{
				SetAttribute("Source", metafile.Preferences.Location);
			}
		}

		/// <summary>
		/// Uses the same collapsing as indents: 3,3,3,3 becomes "3", and 1,2,3,4 stays "1, 2, 3,
		/// 4".
		/// </summary>
		private	void		SavePaddingsAsAttribute(string name, Paddings paddings)
		{
			if (CheckDefault(paddings))
				return;

			string s;

			if ((paddings.Left == paddings.Right) &&
				(paddings.Top == paddings.Bottom))
			{
				if (paddings.Left == paddings.Top)
					s = paddings.Left.ToString(Converter.NumberFormatInfo);
				else
					s = paddings.Left.ToString(Converter.NumberFormatInfo) + ", " + paddings.Top.ToString(Converter.NumberFormatInfo);
			}
			else
			{
				// For example, paddings 1, 2, 3, 4 are written in left, right, top, bottom order.
				s = paddings.Left.ToString(Converter.NumberFormatInfo) + ", " + paddings.Right.ToString(Converter.NumberFormatInfo) + ", " + paddings.Top.ToString(Converter.NumberFormatInfo) + ", " + paddings.Bottom.ToString(Converter.NumberFormatInfo);
			}

			SetAttribute(name, s);
		}

		private	void		SavePageNumbering(PageNumbering pn)
		{
			_writer.WriteStartElement("PageNumbering");
			SetAttribute("Style", pn.Style);

			// A null template is skipped here. An empty one would also be dropped by SetAttribute.
			if (pn.Template != null)
				SetAttribute("Template", pn.Template);

			// Decimal is the default format. Continue and SkipFirst below are always written,
			// while First and the offsets are written only when they differ from 1 and 0.
			if (pn.Format != PageNumberFormat.Decimal)
				SetAttribute("Format", pn.Format.ToString());

			SavePageNumberAlignmentAsAttribute("Alignment", pn.Alignment);

			if (pn.First != 1)
				SetAttribute("First", pn.First);

			SetAttribute("Continue", pn.Continue);
			SetAttribute("SkipFirst", pn.SkipFirst);

			if (pn.OffsetX != 0F)
				SetAttribute("OffsetX", pn.OffsetX);

			if (pn.OffsetY != 0F)
				SetAttribute("OffsetY", pn.OffsetY);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// The default for page numbers is Right/Bottom. With a Bottom vertical, only the
		/// horizontal part is written.
		/// </summary>
		private	void		SavePageNumberAlignmentAsAttribute(string name, PageNumberAlignment alignment)
		{
			if ((alignment.Horizontal == Alignment.Right) &&
				(alignment.Vertical == Alignment.Bottom))
				return;

			string s;

			// With a Bottom vertical, Left/Bottom gives "Left". Otherwise both parts are written,
			// so Right/Top gives "Right, Top".
			if (alignment.Vertical == Alignment.Bottom)
				s = alignment.Horizontal.ToString();
			else
				s = alignment.Horizontal.ToString() + ", " + alignment.Vertical.ToString();

			SetAttribute(name, s);
		}

		private	void		SavePageSizeAsAttribute(string name, PageSize pageSize)
		{
			// A named page size is written by name, and an unnamed one falls back to the page
			// size's own ToString.
			string s = pageSize.Name;

			if (s != null)
				SetAttribute(name, s);
			else
				SetAttribute(name, pageSize.ToString());
		}

		private	void		SavePassword(IPassword password)
		{
			_writer.WriteStartElement("Password");
			// Owner and User are written as stored and omitted when null or empty.
			SetAttribute("Owner", password.Owner);
			SetAttribute("User", password.User);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Each pattern element carries an id such as "Text3", which elements refer to through
		/// their Pattern attribute.
		/// </summary>
		private	void		SavePattern(TextPattern pattern, int id)
		{
			_writer.WriteStartElement("Text");
			SetAttribute("Id", "Text" + id.ToString());
			// Style is written only when the style has a collected id. Heading and Interval are
			// written only when they differ from Normal and 0.
			SetAttribute("Style", pattern.Style);

			if (pattern.Heading != TextHeading.Normal)
				SetAttribute("Heading", pattern.Heading.ToString());

			if (pattern.Interval != 0F)
				SetAttribute("Interval", pattern.Interval);

			SaveTextAlignmentAsAttribute("Alignment", pattern.Alignment);
			SaveTextIndentsAsAttribute("Indents", pattern.Indents);

			// Tabs, borders and background try their attribute forms, while margins and paddings
			// always fit in one attribute. Any deferred children are then written in the order
			// Tabs, Borders, Background.
			bool a = SaveTextTabsAsAttribute("Tabs", pattern.Tabs);
			bool b = SaveBordersAsAttribute("Borders", pattern.Borders);
			SaveMarginsAsAttribute("Margins", pattern.Margins);
			SavePaddingsAsAttribute("Paddings", pattern.Paddings);
			bool c = SaveBackgroundAsAttribute("Background", pattern.Background);

			if (!a)
				SaveTextTabs("Tabs", pattern.Tabs);

			if (!b)
				SaveBorders("Borders", pattern.Borders);

			if (!c)
				SaveBackground("Background", pattern.Background);

			_writer.WriteEndElement();
		}

		private	void		SavePattern(TablePattern pattern, int id)
		{
			_writer.WriteStartElement("Table");
			// After the table's own attributes and deferred children, the Header, Footer, Divider
			// and Row sub-patterns are always written, even when they hold only defaults.
			SetAttribute("Id", "Table" + id.ToString());

			bool a = SaveBordersAsAttribute("Borders", pattern.Borders);
			SaveMarginsAsAttribute("Margins", pattern.Margins);
			SavePaddingsAsAttribute("Paddings", pattern.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", pattern.Background);

			if (!a)
				SaveBorders("Borders", pattern.Borders);

			if (!b)
				SaveBackground("Background", pattern.Background);

			SaveTableHeaderPattern(pattern.Header);
			SaveTableFooterPattern(pattern.Footer);
			SaveTableDividerPattern(pattern.Divider);
			SaveTableRowPattern(pattern.Row);

			_writer.WriteEndElement();
		}

		private	void		SavePattern(GridPattern pattern, int id)
		{
			_writer.WriteStartElement("Grid");
			// A grid pattern always nests five sub-patterns in the order Column, Header, Footer,
			// Divider, Row.
			SetAttribute("Id", "Grid" + id.ToString());

			bool a = SaveBordersAsAttribute("Borders", pattern.Borders);
			SaveMarginsAsAttribute("Margins", pattern.Margins);
			SavePaddingsAsAttribute("Paddings", pattern.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", pattern.Background);

			if (!a)
				SaveBorders("Borders", pattern.Borders);

			if (!b)
				SaveBackground("Background", pattern.Background);

			SaveGridColumnPattern(pattern.Column);
			SaveGridHeaderPattern(pattern.Header);
			SaveGridFooterPattern(pattern.Footer);
			SaveGridDividerPattern(pattern.Divider);
			SaveGridRowPattern(pattern.Row);

			_writer.WriteEndElement();
		}

		private	void		SavePattern(FlowPattern pattern, int id)
		{
			_writer.WriteStartElement("Flow");
			SetAttribute("Id", "Flow" + id.ToString());
			// A flow pattern writes its alignment as an attribute, then its deferred children, and
			// always one Column pattern last.
			SaveAlignmentAsAttribute("Alignment", pattern.Alignment);

			bool a = SaveBordersAsAttribute("Borders", pattern.Borders);
			SaveMarginsAsAttribute("Margins", pattern.Margins);
			SavePaddingsAsAttribute("Paddings", pattern.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", pattern.Background);

			if (!a)
				SaveBorders("Borders", pattern.Borders);

			if (!b)
				SaveBackground("Background", pattern.Background);

			SaveFlowColumnPattern(pattern.Column);

			_writer.WriteEndElement();
		}

		private	void		SavePattern(ListPattern pattern, int id)
		{
			_writer.WriteStartElement("List");
			SetAttribute("Id", "List" + id.ToString());

			// List pattern defaults are a start number of 1 and an interval of 5. Deferred
			// children follow in the order Bullets, Borders, Background.
			if (pattern.StartNumber != 1)
				SetAttribute("StartNumber", pattern.StartNumber);

			if (pattern.Interval != 5F)
				SetAttribute("Interval", pattern.Interval);

			bool a = SaveListBulletsAsAttribute("Bullets", pattern.Bullets);
			bool b = SaveBordersAsAttribute("Borders", pattern.Borders);
			SaveMarginsAsAttribute("Margins", pattern.Margins);
			SavePaddingsAsAttribute("Paddings", pattern.Paddings);
			bool c = SaveBackgroundAsAttribute("Background", pattern.Background);

			if (!a)
				SaveListBullets("Bullets", pattern.Bullets);

			if (!b)
				SaveBorders("Borders", pattern.Borders);

			if (!c)
				SaveBackground("Background", pattern.Background);
			
			_writer.WriteEndElement();
		}

		private	void		SavePattern(TreePattern pattern, int id)
		{
			_writer.WriteStartElement("Tree");
			// A tree pattern ends with its Node pattern, which in turn nests the Caption pattern.
			SetAttribute("Id", "Tree" + id.ToString());

			bool a = SaveBordersAsAttribute("Borders", pattern.Borders);
			SaveMarginsAsAttribute("Margins", pattern.Margins);
			SavePaddingsAsAttribute("Paddings", pattern.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", pattern.Background);

			if (!a)
				SaveBorders("Borders", pattern.Borders);

			if (!b)
				SaveBackground("Background", pattern.Background);

			SaveTreeNodePattern(pattern.Node);

			_writer.WriteEndElement();
		}

		private	void		SavePatterns()
		{
			// Patterns are collected after styles, so the Style attributes inside pattern elements
			// resolve through _sc.
			_pc = new PatternCollector();
			_report.Process(_pc);

			// The Patterns element is written only when at least one kind of pattern exists.
			if ((_pc.TextPatterns.Count == 0) &&
				(_pc.TablePatterns.Count == 0) &&
				(_pc.GridPatterns.Count == 0) &&
				(_pc.FlowPatterns.Count == 0) &&
				(_pc.ListPatterns.Count == 0) &&
				(_pc.TreePatterns.Count == 0))
			{
			}
			else
			{
				_writer.WriteStartElement("Patterns");

				// Each kind is written in its own pass, in the fixed order text, table, grid,
				// flow, list, tree. Each element's id combines the kind prefix with GetId, for
				// example "Table2".
				foreach (TextPattern pattern in _pc.TextPatterns)
				{
					SavePattern(pattern, _pc.GetId(pattern));
				}

				foreach (TablePattern pattern in _pc.TablePatterns)
				{
					SavePattern(pattern, _pc.GetId(pattern));
				}

				foreach (GridPattern pattern in _pc.GridPatterns)
				{
					SavePattern(pattern, _pc.GetId(pattern));
				}

				foreach (FlowPattern pattern in _pc.FlowPatterns)
				{
					SavePattern(pattern, _pc.GetId(pattern));
				}

				foreach (ListPattern pattern in _pc.ListPatterns)
				{
					SavePattern(pattern, _pc.GetId(pattern));
				}

				foreach (TreePattern pattern in _pc.TreePatterns)
				{
					SavePattern(pattern, _pc.GetId(pattern));
				}

				_writer.WriteEndElement();
			}
		}

		private	void		SavePen(Pen pen, int id)
		{
			// Writes one Pens table entry with an Id such as "Pen3", always as a full definition.
			_writer.WriteStartElement("Pen");
			SetAttribute("Id", "Pen" + id.ToString());
			SavePen(pen, false);
			_writer.WriteEndElement();
		}

		private	void		SavePen(string tag, Pen pen, bool checkReference)
		{
			// Opens the named element only for a non-null pen.
			if (pen == null)
				return;

			_writer.WriteStartElement(tag);
			SavePen(pen, checkReference);
			_writer.WriteEndElement();
		}

		private	void		SavePen(Pen pen, bool checkReference)
		{
			if (pen == null)
				return;

			if ((checkReference) &&
				(_lpc.Pens.ContainsKey(pen)))
			{
				SetAttribute("Reference", "#Pen" + _lpc.Pens[pen].ToString());
			}
			else
			{
				// Each property is its own attribute, and defaults are skipped: width 1, Solid,
				// Flat cap, Miter join and miter limit 10. Sealed is always written. For example,
				// a black 2-pt Dash pen gives Color, Width="2", Style="Dash" and Sealed.
				SetAttribute("Color", FormatColor(pen.Color));

				if (pen.Width != 1F)
					SetAttribute("Width", pen.Width.ToString(Converter.NumberFormatInfo));

				if (pen.Style != DashStyle.Solid)
					SetAttribute("Style", pen.Style.ToString());

				if (pen.Cap != LineCap.Flat)
					SetAttribute("Cap", pen.Cap.ToString());

				if (pen.Join != LineJoin.Miter)
					SetAttribute("Join", pen.Join.ToString());

				if (pen.MiterLimit != 10F)
					SetAttribute("MiterLimit", pen.MiterLimit.ToString(Converter.NumberFormatInfo));

				SetAttribute("Sealed", pen.IsSealed);
			}
		}

		/// <summary>
		/// A pen is written as a comma-separated list of positional values, cut after the last
		/// value that differs from its default. Because the values are positional, every earlier
		/// value is included. For example, a dashed 1-pt pen gives "Black, 1, Dash".
		/// </summary>
		private	void		SavePenAsAttribute(string name, Pen pen, bool checkReference)
		{
			if (pen == null)
				return;

			if ((checkReference) &&
				(_lpc.Pens.ContainsKey(pen)))
			{
				SetAttribute(name, "#Pen" + _lpc.Pens[pen].ToString());
			}
			else
			{
				string s = FormatColor(pen.Color);

				// level records the position of the last non-default value: 1 color, 2 width, 3
				// style, 4 cap, 5 join, 6 miter limit. A pen differing only in Cap gets level 4
				// and writes color, width, style and cap, such as "Black, 1, Solid, Round". Sealed
				// has no place in this form.
				int level = 1;

				if (pen.Width != 1F)
					level = 2;

				if (pen.Style != DashStyle.Solid)
					level = 3;

				if (pen.Cap != LineCap.Flat)
					level = 4;

				if (pen.Join != LineJoin.Miter)
					level = 5;

				if (pen.MiterLimit != 10F)
					level = 6;
					
				if (level > 1)
					s = s + ", " + pen.Width.ToString(Converter.NumberFormatInfo);

				if (level > 2)
					s = s + ", " + pen.Style.ToString();

				if (level > 3)
					s = s + ", " + pen.Cap.ToString();

				if (level > 4)
					s = s + ", " + pen.Join.ToString();

				if (level > 5)
					s = s + ", " + pen.MiterLimit.ToString(Converter.NumberFormatInfo);

				SetAttribute(name, s);
			}
		}

		private	void		SavePens()
		{
			// Pens are collected before brushes, fonts and styles. Every border, corner, rule and
			// shape written later can then resolve to a "#PenN" reference.
			_lpc = new PenCollector();
			_report.Process(_lpc);
			
			if (_lpc.Pens.Count == 0)
				return;

			_writer.WriteStartElement("Pens");

			foreach (KeyValuePair<Pen, int> entry in _lpc.Pens)
			{
				SavePen(entry.Key, entry.Value);
			}

			_writer.WriteEndElement();
		}

		private	void		SavePermissions(IPermissions permissions)
		{
			_writer.WriteStartElement("Permissions");
			// All four permission flags are always written as True or False.
			SetAttribute("Add", permissions.Add);
			SetAttribute("Copy", permissions.Copy);
			SetAttribute("Modify", permissions.Modify);
			SetAttribute("Print", permissions.Print);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// The point is written only when it differs from the given default, for example a gradient
		/// center other than 0.5, 0.5.
		/// </summary>
		private	void		SavePointAsAttribute(string name, Graphics.Point point, float defaultX, float defaultY)
		{
			if ((point.X != defaultX) ||
				(point.Y != defaultY))
			{
				string s = point.X.ToString(Converter.NumberFormatInfo) + ", ";
				s += point.Y.ToString(Converter.NumberFormatInfo);
				SetAttribute(name, s);
			}
		}

		private	void		SavePreferences()
		{
			_writer.WriteStartElement("Preferences");
			// All three preference groups are always written, even when they hold only default
			// values.
			SavePreferences(_report.Preferences.PDF);
			SavePreferences(_report.Preferences.XPS);
			SavePreferences(_report.Preferences.Printing);
			_writer.WriteEndElement();
		}

		private	void		SavePreferences(IPdfPreferences preferences)
		{
			_writer.WriteStartElement("PDF");
			// PDF preferences write Info and Viewer unconditionally, while the Encryptor element
			// may be left out.
			SaveInfo(preferences.Info);
			SaveViewer(preferences.Viewer);
			SaveEncryptor(preferences.Encryptor);
			_writer.WriteEndElement();
		}

		private	void		SavePreferences(IXpsPreferences preferences)
		{
			_writer.WriteStartElement("XPS");
			SaveInfo(preferences.Info);
			_writer.WriteEndElement();
		}

		private	void		SavePreferences(IPrintPreferences preferences)
		{
			_writer.WriteStartElement("Printing");
			// PaperSize and PaperOrientation are written by their ToString values, and
			// FitToMargins is always written.
			SetAttribute("PaperSize", preferences.PaperSize.ToString());
			SetAttribute("PaperOrientation", preferences.PaperOrientation.ToString());
			SetAttribute("FitToMargins", preferences.FitToMargins);
			_writer.WriteEndElement();
		}

		private	void		SaveRange(Range range)
		{
			_writer.WriteStartElement("Range");

			// Start defaults to 1 and End to -1. For example, a range starting at page 3 with no
			// end writes only Start="3".
			if (range.Start != 1)
				SetAttribute("Start", range.Start);

			if (range.End != -1)
				SetAttribute("End", range.End);

			_writer.WriteEndElement();
		}

		/// <summary>
		/// An empty rectangle writes nothing. Otherwise "x, y, width, height" is written.
		/// </summary>
		private	void		SaveRectangleAsAttribute(string name, Graphics.Rectangle rectangle)
		{
			if (!rectangle.IsEmpty)
			{
				string s = rectangle.X.ToString(Converter.NumberFormatInfo) + ", ";
				s = s + rectangle.Y.ToString(Converter.NumberFormatInfo) + ", ";
				s = s + rectangle.Width.ToString(Converter.NumberFormatInfo) + ", ";
				s += rectangle.Height.ToString(Converter.NumberFormatInfo);
				SetAttribute(name, s);
			}
		}

		/// <summary>
		/// The order is significant. Resources, pens, brushes, fonts, styles and patterns each run
		/// a collector that assigns the ids, and later sections refer to these ids through "#Pen3",
		/// "Style2" and similar names. SaveFont and SaveImage depend on _rc, and styles refer to
		/// brushes and fonts, so each collector must be filled before it is used.
		/// </summary>
		private	void		SaveReport()
		{
			// Info, preferences and attachments need no collector, so they are written before any
			// table.
			SaveInfo();
			SavePreferences();
			SaveAttachments();
			SaveResources();
			SavePens();
			SaveBrushes();
			SaveFonts();
			SaveStyles();
			SavePatterns();
			SaveBookmarks();
			// Sections come last. The node overrides use _sc and _pc through SetAttribute, and
			// _rc, _lpc, _lbc and _lfc through the image, pen, brush and font helpers.
			SaveSections();
		}

		private	void		SaveResource(Resource resource)
		{
			// The element name and the id prefix both come from the resource type. A font resource
			// with id 2 becomes a Font element with Id "Font2", which matches the "#Font2" Source
			// written by SaveFont.
			_writer.WriteStartElement(resource.Type.ToString());
			SetAttribute("Id", resource.Type.ToString() + resource.Id.ToString());

			MemoryStream stream = resource.Stream;

			// Image resources are written as stored. Fonts and metafiles are deflated before
			// Base64 encoding, and the stream is rewound first so that the whole stream is
			// compressed.
			if (resource.Type != ResourceType.Image)
			{
				stream.Position = 0;
				stream = _compressor.Deflate(stream);
			}

			// ToArray copies the whole stream regardless of position. An image stream is therefore
			// written in full even though it is not rewound here.
			byte[] buffer = stream.ToArray();

			_writer.WriteBase64(buffer, 0, buffer.Length);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Resources are grouped by type: fonts, then images, then metafiles. Each group is a
		/// separate pass over the same collection.
		/// </summary>
		private	void		SaveResources()
		{
			_rc = new ResourceCollector();
			_report.Process(_rc);

			// With no resources, no Resources element is written. Embedded fonts and images then
			// get no Source attribute, because GetResource finds nothing.
			if (_rc.Resources.Count == 0)
				return;

			_writer.WriteStartElement("Resources");

			// Three passes over the same collection keep each type contiguous in the output.
			// Within a type, resources keep the collection's order.
			Resource resource;

			foreach (Resource r in _rc.Resources)
			{
				resource = r;

				if (resource.Type == ResourceType.Font)
					SaveResource(resource);
			}

			foreach (Resource r in _rc.Resources)
			{
				resource = r;

				if (resource.Type == ResourceType.Image)
					SaveResource(resource);
			}

			foreach (Resource r in _rc.Resources)
			{
				resource = r;

				if (resource.Type == ResourceType.Metafile)
					SaveResource(resource);
			}

			_writer.WriteEndElement();
		}

		private	void		SaveSections()
		{
			// An empty section collection writes no Sections element at all.
			if (_report.Sections.Count == 0)
				return;

			_writer.WriteStartElement("Sections");
			// The report drives the traversal and calls the Process and Exit overrides of this
			// class. Every node element therefore nests inside Sections.
			_report.Process(this);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Uses the same collapsing as paddings. All-zero margins write nothing.
		/// </summary>
		private	void		SaveMarginsAsAttribute(string name, Margins margins)
		{
			if (CheckDefault(margins))
				return;

			string s;

			// When left equals right and top equals bottom, two values are enough. For example, 2,
			// 2, 4, 4 gives "2, 4".
			if ((margins.Left == margins.Right) &&
				(margins.Top == margins.Bottom))
			{
				if (margins.Left == margins.Top)
					s = margins.Left.ToString(Converter.NumberFormatInfo);
				else
					s = margins.Left.ToString(Converter.NumberFormatInfo) + ", " + margins.Top.ToString(Converter.NumberFormatInfo);
			}
			else
			{
				s = margins.Left.ToString(Converter.NumberFormatInfo) + ", " + margins.Right.ToString(Converter.NumberFormatInfo) + ", " + margins.Top.ToString(Converter.NumberFormatInfo) + ", " + margins.Bottom.ToString(Converter.NumberFormatInfo);
			}

			SetAttribute(name, s);
		}

		private	void		SaveStyle(Style style, int id)
		{
			_writer.WriteStartElement("Style");
			SetAttribute("Id", "Style" + id.ToString());

			// CharSpacing and WordSpacing are written only when non-zero.
			if (style.CharSpacing != 0F)
				SetAttribute("CharSpacing", style.CharSpacing);

			if (style.WordSpacing != 0F)
				SetAttribute("WordSpacing", style.WordSpacing);

			// Fonts in styles pass checkReference false, so a style always describes its font
			// inline rather than referring to the Fonts table. Brushes and highlights do use
			// "#BrushN" references.
			bool a = SaveFontAsAttribute("Font", style.Font, style.FontVariant, false);
			bool b = SaveBrushAsAttribute("Brush", style.Brush, true);
			bool c = SaveBrushAsAttribute("Highlight", style.Highlight, true);

			if (!a)
				SaveFont("Font", style.Font, style.FontVariant, false);

			if (!b)
				SaveBrush("Brush", style.Brush, true);

			if (!c)
				SaveBrush("Highlight", style.Highlight, true);

			_writer.WriteEndElement();
		}

		private	void		SaveStyles()
		{
			// Styles are collected after brushes and fonts, so the brush references in each style
			// resolve against tables that are already written.
			_sc = new StyleCollector();
			_report.Process(_sc);

			if (_sc.Styles.Count == 0)
				return;

			_writer.WriteStartElement("Styles");

			// Each style element's id comes from the collector, and the same id is written
			// wherever that style is used.
			foreach (Style style in _sc.Styles)
			{
				SaveStyle(style, _sc.GetId(style));
			}

			_writer.WriteEndElement();
		}

		private	void		SaveTableCellPattern(TableCellPattern cell)
		{
			_writer.WriteStartElement("Cell");
			// Table cell patterns write alignment, borders, horizontal margins, paddings and
			// background. Borders and background fall back to children after the attributes.
			SaveAlignmentAsAttribute("Alignment", cell.Alignment);

			bool a = SaveBordersAsAttribute("Borders", cell.Borders);
			SaveHorizontalMarginsAsAttribute("Margins", cell.Margins);
			SavePaddingsAsAttribute("Paddings", cell.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", cell.Background);

			if (!a)
				SaveBorders("Borders", cell.Borders);

			if (!b)
				SaveBackground("Background", cell.Background);

			_writer.WriteEndElement();
		}

		private	void		SaveTableDividerPattern(TableDividerPattern divider)
		{
			// Inner is written only when true. Vertical margins come before the nested Cell
			// pattern.
			_writer.WriteStartElement("Divider");

			if (divider.Inner)
				SetAttribute("Inner", true);

			SaveVerticalMarginsAsAttribute("Margins", divider.Margins);
			SaveTableCellPattern(divider.Cell);

			_writer.WriteEndElement();
		}

		private	void		SaveTableFooterPattern(TableFooterPattern footer)
		{
			// Repeat is written only when true, then vertical margins, then one table Cell
			// pattern.
			_writer.WriteStartElement("Footer");

			if (footer.Repeat)
				SetAttribute("Repeat", true);

			SaveVerticalMarginsAsAttribute("Margins", footer.Margins);
			SaveTableCellPattern(footer.Cell);

			_writer.WriteEndElement();
		}

		private	void		SaveTableHeaderPattern(TableHeaderPattern header)
		{
			// Same layout as the table footer pattern.
			_writer.WriteStartElement("Header");

			if (header.Repeat)
				SetAttribute("Repeat", true);

			SaveVerticalMarginsAsAttribute("Margins", header.Margins);
			SaveTableCellPattern(header.Cell);

			_writer.WriteEndElement();
		}

		private	void		SaveTableRowPattern(TableRowPattern row)
		{
			// A table row pattern holds vertical margins and its Cell pattern.
			_writer.WriteStartElement("Row");
			SaveVerticalMarginsAsAttribute("Margins", row.Margins);
			SaveTableCellPattern(row.Cell);
			_writer.WriteEndElement();
		}

		private	void		SaveTextAlignmentAsAttribute(string name, TextAlignment alignment)
		{
			if (CheckDefault(alignment))
				return;

			string s;

			// Unlike content alignment, a non-Top vertical always keeps the horizontal part. For
			// example, Left/Bottom gives "Left, Bottom" and Right/Top gives "Right".
			if (alignment.Vertical == Alignment.Top)
				s = alignment.Horizontal.ToString();
			else
				s = alignment.Horizontal.ToString() + ", " + alignment.Vertical.ToString();

			SetAttribute(name, s);
		}

		/// <summary>
		/// Writes the inline content of a text element as mixed content: plain runs become
		/// character data, style changes open "Block" elements, hyperlinks open "Link" elements,
		/// and fields such as merge codes, dates, page numbers, leaders, targets and images become
		/// empty elements. At most one Link and one Block are open at a time, and a Block always
		/// sits inside the current Link.
		/// </summary>
		private	void		SaveTextBody(Text.Text text)
		{
			// spanOpened and linkOpened record whether a Block or a Link is open. style tracks the
			// style of the current run and starts as the text's resolved style, so runs in that
			// style need no Block.
			bool spanOpened = false;
			bool linkOpened = false;
			Style style = text.StyleResolved;
			Hyperlink link = null;
			// Consecutive characters collect in this buffer and are written with one WriteString
			// call when a run ends.
			CharBuffer buffer = new CharBuffer();

			// Indenting is switched off so the writer adds no whitespace inside the mixed content,
			// where it would become part of the text on reading. Exit(Text) or the Body branch of
			// Process(Text) switches it back on.
			_writer.Formatting = Formatting.None;

			// Trace: plain "ab" followed by a bold "c". The characters a and b are buffered in the
			// inherited style. At c the style changes, so "ab" is written, a Block with the bold
			// style's id opens and c is buffered. After the loop, "c" is written and the Block is
			// closed.
			foreach (Text.Atoms.Atom atom in text.Atoms)
			{
				bool restartSpan = false;

				// Every non-character atom becomes its own element, so any buffered characters
				// must be written first to keep the document order.
				if (atom.Type != Text.Atoms.AtomType.Char)
				{
					if (buffer.Count > 0)
					{
						_writer.WriteString(buffer.ToString());
						buffer.Clear();
					}
				}

				// A change of hyperlink closes the open Block and Link before anything else,
				// because XML elements must nest and a Block cannot outlive its Link.
				if (link != atom.Hyperlink)
				{
					if (buffer.Count > 0)
					{
						_writer.WriteString(buffer.ToString());
						buffer.Clear();
					}

					link = atom.Hyperlink;

					if (linkOpened)
					{
						if (spanOpened)
						{
							_writer.WriteEndElement();
							spanOpened = false;
						}

						_writer.WriteEndElement();
						// After a link closes, the next character run must reopen a Block even if
						// its style did not change, because the old Block was closed together with
						// the link.
						restartSpan = true;
						linkOpened = false;
					}

					if (link != null)
					{
						if (spanOpened)
						{
							_writer.WriteEndElement();
							spanOpened = false;
							restartSpan = true;
						}

						_writer.WriteStartElement("Link");
						SetAttribute("Reference", link.Reference);

						// When a style change coincides with a new link, the style goes on the
						// Link element itself. No extra Block is needed, so restartSpan is
						// cleared.
						if (style != atom.Style)
						{
							style = atom.Style;

							if (style != text.StyleResolved)
								SetAttribute("Style", style);

							restartSpan = false;
						}

						linkOpened = true;
					}
				}

				bool styleRequired = false;

				// Images and targets carry no style of their own. Letting them close the Block
				// would split a single styled run around them.
				if ((atom.Type != Text.Atoms.AtomType.Image) &&
					(atom.Type != Text.Atoms.AtomType.Target))
				{
					if ((restartSpan) ||
						(style != atom.Style))
					{
						if (buffer.Count > 0)
						{
							_writer.WriteString(buffer.ToString());
							buffer.Clear();
						}

						style = atom.Style;

						if (spanOpened)
						{
							_writer.WriteEndElement();
							spanOpened = false;
						}

						// The style inherited from the text element needs no Block. Only atoms
						// that differ from it are wrapped.
						if (style != text.StyleResolved)
							styleRequired = true;
					}
				}
				
				switch (atom.Type)
				{
					case Text.Atoms.AtomType.Char:
						if (styleRequired)
						{
							_writer.WriteStartElement("Block");
							SetAttribute("Style", style);
							spanOpened = true;
						}

						Text.Atoms.Char character = (Text.Atoms.Char)atom;
						// Only the first character after a style change opens a Block, because
						// styleRequired is set only when the style changes. The rest of the run is
						// appended to the same Block.
						buffer.Add(character.Value);
						break;
					// If the merge code's style matches the current run, it is written inside any
					// open Block and gets no Style attribute. If its style changed, the old Block
					// was closed above and the new style goes on the MergeCode element itself.
					case Text.Atoms.AtomType.MergeCode:
						Text.Atoms.MergeCode mergeCode = (Text.Atoms.MergeCode)atom;
						_writer.WriteStartElement("MergeCode");
						SetAttribute("Name", mergeCode.Name);
						
						if (styleRequired)
							SetAttribute("Style", style);

						_writer.WriteEndElement();
						break;
					case Text.Atoms.AtomType.DateTime:
						Text.Atoms.DateTime dateTime = (Text.Atoms.DateTime)atom;
						// The date format is written as stored and dropped when null or empty. The
						// style rule is the same as for merge codes.
						_writer.WriteStartElement("DateTime");
						SetAttribute("Format", dateTime.Format);

						if (styleRequired)
							SetAttribute("Style", style);

						_writer.WriteEndElement();
						break;
					case Text.Atoms.AtomType.PageNumber:
						Text.Atoms.PageNumber pageNumber = (Text.Atoms.PageNumber)atom;
						_writer.WriteStartElement("PageNumber");

						// Decimal is the default page number format and is not written.
						if (pageNumber.Format != PageNumberFormat.Decimal)
							SetAttribute("Format", pageNumber.Format.ToString());

						if (styleRequired)
							SetAttribute("Style", style);

						_writer.WriteEndElement();
						break;
					case Text.Atoms.AtomType.Leader:
						Text.Atoms.Leader leader = (Text.Atoms.Leader)atom;
						_writer.WriteStartElement("Leader");

						// Dots is the default leader format here and is not written.
						if (leader.Format != LeaderFormat.Dots)
							SetAttribute("Format", leader.Format.ToString());

						if (styleRequired)
							SetAttribute("Style", style);

						_writer.WriteEndElement();
						break;
					case Text.Atoms.AtomType.Target:
						Text.Atoms.Target target = (Text.Atoms.Target)atom;
						_writer.WriteStartElement("Target");

						// A target writes its Name and Caption and never a Style, since targets
						// skip the style step above.
						SetAttribute("Name", target.Value.Name);
						SetAttribute("Caption", target.Value.Caption);

						_writer.WriteEndElement();
						break;
					case Text.Atoms.AtomType.Image:
						Text.Atoms.Image imageAtom = (Text.Atoms.Image)atom;
						_writer.WriteStartElement("Image");
						SaveImage(imageAtom.Value);

						// Width and Height are written only when the placed size differs from the
						// image's pixel size converted to points. For example, a 96 px wide image
						// shown at its natural size writes no Width.
						float width = Converter.PixelsToPoints(imageAtom.Value.Width);
						float height = Converter.PixelsToPoints(imageAtom.Value.Height);

						if (width != imageAtom.Size.Width)
							SetAttribute("Width", imageAtom.Size.Width);

						if (height != imageAtom.Size.Height)
							SetAttribute("Height", imageAtom.Size.Height);

						// Image indents use the four-sided form, and Bottom is the default
						// alignment of an inline image.
						SaveIndentsAsAttribute("Indents", imageAtom.Indents);

						if (imageAtom.Alignment != ImageAlignment.Bottom)
							SetAttribute("Alignment", imageAtom.Alignment.ToString());

						_writer.WriteEndElement();
						break;
				}
			}

			// The final buffered run and any open Block and Link are closed in this order,
			// innermost first, to keep the nesting valid.
			if (buffer.Count > 0)
				_writer.WriteString(buffer.ToString());

			if (spanOpened)
				_writer.WriteEndElement();

			if (linkOpened)
				_writer.WriteEndElement();
		}

		private	void		SaveTextFirstLetter(FirstLetter fl)
		{
			_writer.WriteStartElement("FirstLetter");
			// A first letter stores its style and four-sided indents. It is written before any
			// Body element opens.
			SetAttribute("Style", fl.Style);
			SaveIndentsAsAttribute("Indents", fl.Indents);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// When all three values are equal, one value is written. When the first-line indent is 0,
		/// only "left, right" is written. Otherwise "first, left, right" is written.
		/// </summary>
		private	void		SaveTextIndentsAsAttribute(string name, Text.Indents indents)
		{
			if (CheckDefault(indents))
				return;

			string s;

			// Examples: first, left and right of 5, 5, 5 give "5". Values 0, 10, 10 give "10, 10".
			// Values 20, 0, 0 give "20, 0, 0".
			if ((indents.First == indents.Left) &&
				(indents.First == indents.Right))
			{
				s = indents.First.ToString(Converter.NumberFormatInfo);
			}
			else
			{
				if (indents.First == 0F)
					s = indents.Left.ToString(Converter.NumberFormatInfo) + ", " + indents.Right.ToString(Converter.NumberFormatInfo);
				else
					s = indents.First.ToString(Converter.NumberFormatInfo) + ", " + indents.Left.ToString(Converter.NumberFormatInfo) + ", " + indents.Right.ToString(Converter.NumberFormatInfo);
			}

			SetAttribute(name, s);
		}

		private	void		SaveTextLineNumbering(TextLineNumbering ln)
		{
			_writer.WriteStartElement("LineNumbering");
			// Unlike section line numbering, text line numbering has no Continue attribute. First
			// defaults to 1 and the offsets to 0.
			SetAttribute("Style", ln.Style);

			if (ln.First != 1)
				SetAttribute("First", ln.First);

			if (ln.OffsetX != 0F)
				SetAttribute("OffsetX", ln.OffsetX);

			if (ln.OffsetY != 0F)
				SetAttribute("OffsetY", ln.OffsetY);

			_writer.WriteEndElement();
		}

		private	void		SaveTextTab(Tab tab)
		{
			_writer.WriteStartElement("Tab");

			// A tab stop's offset defaults to 35 and its leader to Spaces, the same defaults as
			// the default tab.
			if (tab.Offset != 35F)
				SetAttribute("Offset", tab.Offset);

			if (tab.Leader != LeaderFormat.Spaces)
				SetAttribute("Leader", tab.Leader.ToString());

			_writer.WriteEndElement();
		}

		private	void		SaveTextTabs(string tag, Tabs tabs)
		{
			_writer.WriteStartElement(tag);

			// The default tab's settings become attributes of the Tabs element. One Tab child per
			// stop follows, in collection order.
			if (tabs.Default.Offset != 35F)
				SetAttribute("Offset", tabs.Default.Offset);

			if (tabs.Default.Leader != LeaderFormat.Spaces)
				SetAttribute("Leader", tabs.Default.Leader.ToString());

			foreach (Tab tab in tabs.Content)
			{
				SaveTextTab(tab);
			}

			_writer.WriteEndElement();
		}

		/// <summary>
		/// Tab stops cannot fit into one attribute, so this returns false when any stops exist.
		/// Otherwise "offset[, leader]" is written, with 35 as the default offset and Spaces as the
		/// default leader.
		/// </summary>
		private	bool		SaveTextTabsAsAttribute(string name, Tabs tabs)
		{
			if (CheckDefault(tabs))
				return (true);

			if (tabs.Content.Count > 0)
				return (false);

			string s;

			if (tabs.Default.Leader == LeaderFormat.Spaces)
				s = tabs.Default.Offset.ToString(Converter.NumberFormatInfo);
			else
				s = tabs.Default.Offset.ToString(Converter.NumberFormatInfo) + ", " + tabs.Default.Leader.ToString();

			SetAttribute(name, s);
			return (true);
		}

		private	void		SaveTOCLevel(Level level)
		{
			_writer.WriteStartElement("Level");
			// A TOC level's Leader defaults to Dots, unlike tabs, whose default leader is Spaces.
			SetAttribute("Style", level.Style);
			SaveIndentsAsAttribute("Indents", level.Indents);

			if (level.Leader != LeaderFormat.Dots)
				SetAttribute("Leader", level.Leader.ToString());

			_writer.WriteEndElement();
		}

		private	void		SaveTreeCaptionPattern(TreeCaptionPattern caption)
		{
			_writer.WriteStartElement("Caption");

			// Vertical is the default caption layout. Borders and background follow the usual
			// attribute-first, child-later order.
			if (caption.Layout != Layout.Vertical)
				SetAttribute("Layout", caption.Layout.ToString());

			SaveAlignmentAsAttribute("Alignment", caption.Alignment);

			bool a = SaveBordersAsAttribute("Borders", caption.Borders);
			SaveMarginsAsAttribute("Margins", caption.Margins);
			SavePaddingsAsAttribute("Paddings", caption.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", caption.Background);

			if (!a)
				SaveBorders("Borders", caption.Borders);

			if (!b)
				SaveBackground("Background", caption.Background);

			_writer.WriteEndElement();
		}

		private	void		SaveTreeLinesAsAttribute(string name, Lines lines)
		{
			if (CheckDefault(lines))
				return;

			// Lines use the optimized pen string and never a "#PenN" reference, even when the pen
			// is in the Pens table.
			SetAttribute(name, FormatPen(lines.Pen, true));
		}

		private	void		SaveTreeNodePattern(TreeNodePattern node)
		{
			_writer.WriteStartElement("Node");

			// Node pattern defaults are an indent of 10 and an interval of 5. The Caption pattern
			// follows as a child.
			if (node.Indent != 10F)
				SetAttribute("Indent", node.Indent);

			if (node.Interval != 5F)
				SetAttribute("Interval", node.Interval);

			SaveTreeLinesAsAttribute("Lines", node.Lines);
			SaveTreeCaptionPattern(node.Caption);

			_writer.WriteEndElement();
		}

		private	void		SaveVerticalMarginsAsAttribute(string name, VerticalMargins margins)
		{
			if (CheckDefault(margins))
				return;

			string s;

			// Equal top and bottom collapse to one value, so 3 and 3 give "3", while 3 and 6 give
			// "3, 6".
			if (margins.Top == margins.Bottom)
				s = margins.Top.ToString(Converter.NumberFormatInfo);
			else
				s = margins.Top.ToString(Converter.NumberFormatInfo) + ", " + margins.Bottom.ToString(Converter.NumberFormatInfo);

			SetAttribute(name, s);
		}

		private	void		SaveViewer(IViewer viewer)
		{
			_writer.WriteStartElement("Viewer");
			// All five viewer flags are always written as True or False.
			SetAttribute("HideToolbar", viewer.HideToolbar);
			SetAttribute("HideMenubar", viewer.HideMenubar);
			SetAttribute("HideWindowUI", viewer.HideWindowUI);
			SetAttribute("FitWindow", viewer.FitWindow);
			SetAttribute("CenterWindow", viewer.CenterWindow);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Uses the same encoding as SaveHeight, for example "25%" or "Max".
		/// </summary>
		private	void		SaveWidth(Width width)
		{
			switch (width.Type)
			{
				case WidthType.Fixed:
					// A fixed width is written as a plain number. Unlisted width types write
					// nothing.
					SetAttribute("Width", ((FixedWidth)width).Value);
					break;
				case WidthType.Relative:
					RelativeWidth relativeWidth = (RelativeWidth)width;

					if (relativeWidth.Constraint != null)
						SetAttribute("Width", relativeWidth.Value.ToString(Converter.NumberFormatInfo) + "% [" + relativeWidth.Constraint.Min.ToString(Converter.NumberFormatInfo) + ", " + relativeWidth.Constraint.Max.ToString(Converter.NumberFormatInfo) + "]");
					else
						SetAttribute("Width", relativeWidth.Value.ToString(Converter.NumberFormatInfo) + "%");

					break;
				case WidthType.Max:
					SetAttribute("Width", "Max");
					break;
				case WidthType.Auto:
					SetAttribute("Width", "Auto");
					break;
			}
		}

		/// <summary>
		/// Null and empty strings are skipped, so optional text properties simply produce no
		/// attribute.
		/// </summary>
		private	void		SetAttribute(string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
				_writer.WriteAttributeString(name, value);
		}

		private	void		SetAttribute(string name, int value)
		{
			// Integers use the default ToString, while floats go through
			// Converter.NumberFormatInfo. The decimal separator of floats therefore does not
			// follow the current culture.
			_writer.WriteAttributeString(name, value.ToString());
		}

		private	void		SetAttribute(string name, float value)
		{
			_writer.WriteAttributeString(name, value.ToString(Converter.NumberFormatInfo));
		}

		private	void		SetAttribute(string name, bool value)
		{
			// Booleans are written as "True" or "False", and unlike strings they are never
			// dropped.
			_writer.WriteAttributeString(name, value.ToString());
		}

		private	void		SetAttribute(string name, DateTime value)
		{
			// Dates are formatted with Converter.DateTimeFormatInfo, so the text follows that
			// fixed format.
			_writer.WriteAttributeString(name, Convert.ToString(value, Converter.DateTimeFormatInfo));
		}

		private	void		SetAttribute(string name, Color value)
		{
			// A null color writes nothing. Otherwise FormatColor gives the name or hex form.
			if (value != null)
				_writer.WriteAttributeString(name, FormatColor(value));
		}

		/// <summary>
		/// A style with no collected id writes nothing. The same holds for the pattern overloads
		/// below.
		/// </summary>
		private	void		SetAttribute(string name, Style value)
		{
			int id = _sc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "Style" + id.ToString());
		}

		private	void		SetAttribute(string name, TextPattern value)
		{
			// Each pattern overload writes the same kind prefix and number that SavePattern used
			// as the pattern's Id, for example "Text3", so the Pattern attribute names an entry in
			// the Patterns table.
			int id = _pc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "Text" + id.ToString());
		}

		private	void		SetAttribute(string name, TablePattern value)
		{
			int id = _pc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "Table" + id.ToString());
		}

		private	void		SetAttribute(string name, GridPattern value)
		{
			int id = _pc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "Grid" + id.ToString());
		}

		private	void		SetAttribute(string name, FlowPattern value)
		{
			int id = _pc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "Flow" + id.ToString());
		}

		private	void		SetAttribute(string name, ListPattern value)
		{
			int id = _pc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "List" + id.ToString());
		}

		private	void		SetAttribute(string name, TreePattern value)
		{
			int id = _pc.GetId(value);

			if (id != -1)
				_writer.WriteAttributeString(name, "Tree" + id.ToString());
		}

		/// <summary>
		/// Every unconditional Exit pairs with a Process that always opens exactly one element.
		/// Adding an early return to such a Process would unbalance the nesting.
		/// </summary>
		public	override	void		Exit(Decoration decoration)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(SectionPage page)
		{
			// Process(SectionPage) always opens a Page element, even when it writes no attributes.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Segment.Segment segment)
		{
			// Closes the Segment element, after any header, footer and content visited in between.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(SegmentHeader header)
		{
			_writer.WriteEndElement();
		}
		 
		public	override	void		Exit(SegmentFooter footer)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickText.QuickText text)
		{
			// Closes the QuickText element opened unconditionally by Process(QuickText).
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickImage image)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickList.QuickList list)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickListItem item)
		{
			// Closes the Item element of a quick list entry.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTable.QuickTable table)
		{
			// Closes the QuickTable element, whose Column children were written by Process before
			// any header or rows.
			_writer.WriteEndElement();
		}
		
		/// <summary>
		/// Header, footer and divider elements are opened only when they have cells, so their Exit
		/// methods must close an element under the same condition to keep the nesting balanced.
		/// </summary>
		public	override	void		Exit(QuickTableHeader header)
		{
			if (header.Cells.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTableFooter footer)
		{
			if (footer.Cells.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTableDivider divider)
		{
			if (divider.Cells.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTableRow row)
		{
			// Quick table rows always open an element, unlike headers, footers and dividers, so
			// this close is unconditional.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTable.TextCell cell)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTable.ImageCell cell)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(QuickTable.ContainerCell cell)
		{
			_writer.WriteEndElement();
		}
		
		public 	override	void		Exit(Text.Text text)
		{
			// Indenting is restored only after the end tag is written, so the closing tag follows
			// the text without inserted whitespace.
			_writer.WriteEndElement();
			_writer.Formatting = Formatting.Indented;
		}
		
		public	override	void		Exit(Image image)
		{
			_writer.WriteEndElement();
		}
		
		public 	override	void		Exit(Metafile metafile)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Rule rule)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Gap gap)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Group group)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Chain chain)
		{
			// Process(Chain) opens an element with no attributes. Whatever the visitor passes
			// between Process and Exit nests inside it.
			_writer.WriteEndElement();
		}
		
		/// <summary>
		/// Uses the same rule as the Process method: an element was opened only when the content
		/// was non-empty.
		/// </summary>
		public	override	void		Exit(BandHeader header)
		{
			if (header.Content.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Band.Band band)
		{
			// Closes the Band element, after its optional header, footer, divider and content.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(BandFooter footer)
		{
			if (footer.Content.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(BandDivider divider)
		{
			if (divider.Content.Count > 0)
				_writer.WriteEndElement();
		}

		public	override	void		Exit(Table.Table table)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(TableHeader header)
		{
			// Table headers follow the same rule as band headers: an element was opened only when
			// the header has cells.
			if (header.Cells.Count > 0)
				_writer.WriteEndElement();
		}

		public	override	void		Exit(TableFooter footer)
		{
			if (footer.Cells.Count > 0)
				_writer.WriteEndElement();
		}

		public	override	void		Exit(TableDivider divider)
		{
			if (divider.Cells.Count > 0)
				_writer.WriteEndElement();
		}

		public	override	void		Exit(TableRow row)
		{
			// Table rows and cells always open an element, so they always close one.
			_writer.WriteEndElement();
		}

		public	override	void		Exit(TableCell cell)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(GridColumn column)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(GridHeader header)
		{
			// Grid headers, footers and dividers repeat the cell-count test used when their
			// elements were opened.
			if (header.Cells.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(GridFooter footer)
		{
			if (footer.Cells.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(GridDivider divider)
		{
			if (divider.Cells.Count > 0)
				_writer.WriteEndElement();
		}
		
		public	override	void		Exit(GridRow row)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(GridCell cell)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Grid.Grid grid)
		{
			// Closes the Grid element after its columns, headers, footers, dividers and rows.
			_writer.WriteEndElement();
		}
		
		public	override 	void		Exit(FlowColumn column)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(FlowColumnBreak columnBreak)
		{
			// Column and row breaks open an empty element in Process and close it here.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(RowBreak rowBreak)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(List.List list)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(ListItem item)
		{
			// Closes a list Item element, whose KeepSolid and KeepWithNext flags were written by
			// Process.
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Flow.Flow flow)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Tree.Tree tree)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Node node)
		{
			// Closes the Node element. The node's caption and child nodes visited in between nest
			// inside it.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Caption caption)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Site site)
		{
			_writer.WriteEndElement();
		}
		
		/// <summary>
		/// Label, line, polyline and the other shape elements are always opened in Process and
		/// closed here.
		/// </summary>
		public	override	void		Exit(Label label)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Shapes.Line line)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Polyline polyline)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Polygon polygon)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Shapes.Rectangle rectangle)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Ellipse ellipse)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Arc arc)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Pie pie)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Shapes.Path path)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Canvas canvas)
		{
			// Closes the Canvas element, after all command elements that Process(Canvas) wrote
			// from its stream.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Rotator rotator)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Container container)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Condition condition)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Stretcher stretcher)
		{
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Dummy and PageBreak write only a bare element, opened in Process and closed here.
		/// </summary>
		public	override	void		Exit(Dummy dummy)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(PageBreak pageBreak)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(TOC.TOC toc)
		{
			// Closes the TOC element, after the Level children written by Process.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(Index.Index index)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Section.Section section)
		{
			// Closes the Section element. Process(Section) always opens it.
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(SectionHeader header)
		{
			_writer.WriteEndElement();
		}
		
		public	override	void		Exit(SectionFooter footer)
		{
			_writer.WriteEndElement();
		}

		public	override	void		Exit(Stationery stationery)
		{
			// Closes the Stationery element, whose only attribute is Repeat.
			_writer.WriteEndElement();
		}
		
		public	override	void		Process(SectionPage page)
		{
			// The Page element stays open until Exit(SectionPage). Width and Height are compared
			// with _section.PageSize, so _section must already hold the section that owns this
			// page.
			_writer.WriteStartElement("Page");

			if (page.Blank)
				SetAttribute("Blank", true);

			if (page.Width != _section.PageSize.Width)
				SetAttribute("Width", page.Width);

			if (page.Height != _section.PageSize.Height)
				SetAttribute("Height", page.Height);

			// saved1 and saved2 start as true so that a property equal to the section's value,
			// which is never visited, causes no child element.
			bool saved1 = true;
			bool saved2 = true;

			// Page settings are compared with the section's resolved values, and only overrides
			// are stored. A page reset to its default is written as "Default" so that it does not
			// inherit the section's value.
			if (page.Borders != _section.PageBordersResolved)
			{
				if (CheckDefault(page.Borders))
					SetAttribute("Borders", "Default");
				else
					saved1 = SaveBordersAsAttribute("Borders", page.Borders);
			}

			// Margins need no saved flag, because SaveMarginsAsAttribute always writes a single
			// attribute.
			if (page.Margins != _section.PageMarginsResolved)
			{
				if (CheckDefault(page.Margins))
					SetAttribute("Margins", "Default");
				else
					SaveMarginsAsAttribute("Margins", page.Margins);
			}

			if (page.Paddings != _section.PagePaddings)
			{
				if (CheckDefault(page.Paddings))
					SetAttribute("Paddings", "Default");
				else
					SavePaddingsAsAttribute("Paddings", page.Paddings);
			}

			if (page.Background != _section.PageBackground)
			{
				if (CheckDefault(page.Background))
					SetAttribute("Background", "Default");
				else
					saved2 = SaveBackgroundAsAttribute("Background", page.Background);
			}

			// The deferred Borders and Background children come after every page attribute,
			// because XML allows no attribute after a child.
			if (!saved1)
				SaveBorders("Borders", page.Borders);

			if (!saved2)
				SaveBackground("Background", page.Background);
		}
		
		public	override	void		Process(Segment.Segment segment)
		{
			// Alignment and margins use resolved values, while borders, paddings and background
			// are the segment's own.
			_writer.WriteStartElement("Segment");

			if (segment.Stretch)
				SetAttribute("Stretch", true);

			SaveAlignmentAsAttribute("Alignment", segment.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", segment.Borders);
			SaveMarginsAsAttribute("Margins", segment.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", segment.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", segment.Background);

			if (!a)
				SaveBorders("Borders", segment.Borders);

			if (!b)
				SaveBackground("Background", segment.Background);
		}
		
		public	override	void		Process(SegmentHeader header)
		{
			// Height is written only when it is not Auto, and Layout only when it is not Vertical.
			// Repeat is always written.
			_writer.WriteStartElement("Header");

			if (header.Height.Type != HeightType.Auto)
				SaveHeight(header.Height);

			if (header.Layout != Layout.Vertical)
				SetAttribute("Layout", header.Layout.ToString());

			SetAttribute("Repeat", header.Repeat);
			SaveAlignmentAsAttribute("Alignment", header.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", header.Borders);
			SaveMarginsAsAttribute("Margins", header.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", header.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", header.Background);

			if (!a)
				SaveBorders("Borders", header.Borders);

			if (!b)
				SaveBackground("Background", header.Background);
		}
		
		public	override	void		Process(SegmentFooter footer)
		{
			// Same rules as the segment header: Repeat is always written, and height and layout
			// only when they differ from their defaults.
			_writer.WriteStartElement("Footer");

			if (footer.Height.Type != HeightType.Auto)
				SaveHeight(footer.Height);

			if (footer.Layout != Layout.Vertical)
				SetAttribute("Layout", footer.Layout.ToString());

			SetAttribute("Repeat", footer.Repeat);
			SaveAlignmentAsAttribute("Alignment", footer.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", footer.Borders);
			SaveMarginsAsAttribute("Margins", footer.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", footer.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", footer.Background);

			if (!a)
				SaveBorders("Borders", footer.Borders);

			if (!b)
				SaveBackground("Background", footer.Background);
		}
		
		public	override	void		Process(QuickText.QuickText text)
		{
			_writer.WriteStartElement("QuickText");
			// Content is dropped when empty. Indent, Interval and KeepSolid are written only when
			// they differ from 0, 0 and false.
			SetAttribute("Content", text.Content);

			if (text.Indent != 0F)
				SetAttribute("Indent", text.Indent);

			if (text.Interval != 0F)
				SetAttribute("Interval", text.Interval);

			if (text.KeepSolid)
				SetAttribute("KeepSolid", true);

			// Font and brush use references where possible. Alignment and margins always fit in
			// one attribute, so only font and brush may become children.
			bool a = SaveFontAsAttribute("Font", text.Font, FontVariant.Normal, true);
			bool b = SaveBrushAsAttribute("Brush", text.Brush, true);
			SaveTextAlignmentAsAttribute("Alignment", text.Alignment);
			SaveMarginsAsAttribute("Margins", text.MarginsResolved);

			if (!a)
				SaveFont("Font", text.Font, FontVariant.Normal, true);

			if (!b)
				SaveBrush("Brush", text.Brush, true);
		}
		
		public	override	void		Process(QuickImage image)
		{
			_writer.WriteStartElement("QuickImage");
			SaveImage(image.Value);
			// TransparentColor goes through the Color overload, which skips null. Alpha defaults
			// to 1.
			SetAttribute("TransparentColor", image.TransparentColor);

			if (image.Alpha != 1)
				SetAttribute("Alpha", image.Alpha);

			if (image.Stretch)
				SetAttribute("Stretch", true);

			SaveMarginsAsAttribute("Margins", image.MarginsResolved);
		}
		
		public	override	void		Process(QuickList.QuickList list)
		{
			_writer.WriteStartElement("QuickList");

			// Numbered is written only when true. The interval defaults to 5.
			if (list.Numbered)
				SetAttribute("Numbered", list.Numbered);

			if (list.Interval != 5F)
				SetAttribute("Interval", list.Interval);

			if (list.KeepSolid)
				SetAttribute("KeepSolid", true);

			bool a = SaveFontAsAttribute("Font", list.Font, FontVariant.Normal, true);
			bool b = SaveBrushAsAttribute("Brush", list.Brush, true);
			SaveMarginsAsAttribute("Margins", list.MarginsResolved);

			if (!a)
				SaveFont("Font", list.Font, FontVariant.Normal, true);

			if (!b)
				SaveBrush("Brush", list.Brush, true);
		}
		
		public	override	void		Process(QuickListItem item)
		{
			_writer.WriteStartElement("Item");
			// A quick list item stores its content and two flags, each flag written only when
			// true.
			SetAttribute("Content", item.Content);

			if (item.KeepSolid)
				SetAttribute("KeepSolid", true);

			if (item.KeepWithNext)
				SetAttribute("KeepWithNext", true);
		}
		
		public	override	void		Process(QuickTable.QuickTable table)
		{
			_writer.WriteStartElement("QuickTable");

			if (table.KeepSolid)
				SetAttribute("KeepSolid", true);

			if (table.Stretch)
				SetAttribute("Stretch", true);

			bool a = SaveBordersAsAttribute("Borders", table.Borders);
			SaveMarginsAsAttribute("Margins", table.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", table.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", table.Background);

			if (!a)
				SaveBorders("Borders", table.Borders);

			if (!b)
				SaveBackground("Background", table.Background);

			// Each entry of Columns becomes a Column child with its Width, in order. These
			// children come after the deferred Borders and Background.
			foreach (float width in table.Columns)
			{
				_writer.WriteStartElement("Column");
				SetAttribute("Width", width);
				_writer.WriteEndElement();
			}
		}
		
		public	override	void		Process(QuickTableHeader header)
		{
			// A header without cells opens no element, and Exit(QuickTableHeader) applies the same
			// test to stay balanced.
			if (header.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Header");

			if (header.Height.Type != HeightType.Auto)
				SaveHeight(header.Height);

			if (header.Repeat)
				SetAttribute("Repeat", true);
		}
		
		public	override	void		Process(QuickTableFooter footer)
		{
			// A footer without cells opens no element, matching Exit(QuickTableFooter).
			if (footer.Cells.Count == 0)
				return;
			
			_writer.WriteStartElement("Footer");

			if (footer.Height.Type != HeightType.Auto)
				SaveHeight(footer.Height);

			if (footer.Repeat)
				SetAttribute("Repeat", true);
		}
		
		public	override	void		Process(QuickTableDivider divider)
		{
			// A divider without cells opens no element, matching Exit(QuickTableDivider). Inner is
			// written only when true.
			if (divider.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Divider");

			if (divider.Height.Type != HeightType.Auto)
				SaveHeight(divider.Height);

			if (divider.Inner)
				SetAttribute("Inner", true);
		}
		
		public	override	void		Process(QuickTableRow row)
		{
			_writer.WriteStartElement("Row");

			if (row.Height.Type != HeightType.Auto)
				SaveHeight(row.Height);

			// KeepSolid is written only for auto-height rows, because a fixed height makes it
			// irrelevant in this format.
			if (row.KeepSolid && (row.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (row.KeepWithNext)
				SetAttribute("KeepWithNext", true);
		}

		public	override	void		Process(QuickTable.TextCell cell)
		{
			_writer.WriteStartElement("TextCell");
			// ColSpan defaults to 1, and Indent and Interval to 0. Up to four children may be
			// deferred, in the order Font, Brush, Borders, Background.
			SetAttribute("Content", cell.Content);

			if (cell.ColSpan != 1)
				SetAttribute("ColSpan", cell.ColSpan);

			if (cell.Indent != 0F)
				SetAttribute("Indent", cell.Indent);

			if (cell.Interval != 0F)
				SetAttribute("Interval", cell.Interval);

			bool a = SaveFontAsAttribute("Font", cell.Font, FontVariant.Normal, true);
			bool b = SaveBrushAsAttribute("Brush", cell.Brush, true);
			SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);

			bool c = SaveBordersAsAttribute("Borders", cell.BordersResolved);
			SaveMarginsAsAttribute("Margins", cell.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", cell.Paddings);
			bool d = SaveBackgroundAsAttribute("Background", cell.Background);

			if (!a)
				SaveFont("Font", cell.Font, FontVariant.Normal, true);

			if (!b)
				SaveBrush("Brush", cell.Brush, true);

			if (!c)
				SaveBorders("Borders", cell.BordersResolved);

			if (!d)
				SaveBackground("Background", cell.Background);
		}
		
		public	override	void		Process(QuickTable.ImageCell cell)
		{
			_writer.WriteStartElement("ImageCell");
			// The image's Source, Converter and Compressor come first. Then ColSpan,
			// TransparentColor and Alpha, each only when not default.
			SaveImage(cell.Image);

			if (cell.ColSpan != 1)
				SetAttribute("ColSpan", cell.ColSpan);

			SetAttribute("TransparentColor", cell.TransparentColor);

			if (cell.Alpha != 1)
				SetAttribute("Alpha", cell.Alpha);

			SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", cell.BordersResolved);
			SaveMarginsAsAttribute("Margins", cell.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", cell.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", cell.Background);

			if (!a)
				SaveBorders("Borders", cell.BordersResolved);

			if (!b)
				SaveBackground("Background", cell.Background);
		}
		
		public	override	void		Process(QuickTable.ContainerCell cell)
		{
			// A container cell writes only layout attributes. Its nested content is visited
			// between this Process and its Exit.
			_writer.WriteStartElement("ContainerCell");

			if (cell.ColSpan != 1)
				SetAttribute("ColSpan", cell.ColSpan);

			SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", cell.BordersResolved);
			SaveMarginsAsAttribute("Margins", cell.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", cell.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", cell.Background);

			if (!a)
				SaveBorders("Borders", cell.BordersResolved);

			if (!b)
				SaveBackground("Background", cell.Background);
		}

		public	override	void		Process(Text.Text text)
		{
			_writer.WriteStartElement("Text");
			// saved1 tracks borders, saved2 background and saved3 tabs. They start true so that a
			// property left equal to its pattern's value, which writes nothing, adds no child.
			bool saved1 = true;
			bool saved2 = true;
			bool saved3 = true;

			// Attached panel position comes first. Width is written unless it is Max, and Height
			// unless it is Auto.
			SaveAttachedProperties(text);

			if (text.Width.Type != WidthType.Max)
				SaveWidth(text.Width);

			if (text.Height.Type != HeightType.Auto)
				SaveHeight(text.Height);

			TextPattern pattern = text.Pattern;

			// With a pattern, only the properties that differ from the pattern are written. A
			// property that was reset to its default is written as "Default" so that it overrides
			// the pattern's value, rather than being omitted, which would inherit it.
			if (pattern != null)
			{
				SetAttribute("Pattern", pattern);

				// Attributes must all be written before any child element, so the borders, tabs
				// and background that cannot fit into one attribute string are deferred through
				// the saved flags.
				if (text.StyleResolved != pattern.Style)
					SetAttribute("Style", text.StyleResolved);

				if (text.Heading != pattern.Heading)
					SetAttribute("Heading", text.Heading.ToString());

				if (text.Interval != pattern.Interval)
					SetAttribute("Interval", text.Interval);

				if (text.AlignmentResolved != pattern.Alignment)
				{
					if (CheckDefault(text.AlignmentResolved))
						SetAttribute("Alignment", "Default");
					else
						SaveTextAlignmentAsAttribute("Alignment", text.AlignmentResolved);
				}

				if (text.IndentsResolved != pattern.Indents)
				{
					if (CheckDefault(text.IndentsResolved))
						SetAttribute("Indents", "Default");
					else
						SaveTextIndentsAsAttribute("Indents", text.IndentsResolved);
				}

				if (text.TabsResolved != pattern.Tabs)
				{
					if (CheckDefault(text.TabsResolved))
						SetAttribute("Tabs", "Default");
					else
						saved3 = SaveTextTabsAsAttribute("Tabs", text.TabsResolved);
				}

				if (text.Borders != pattern.Borders)
				{
					if (CheckDefault(text.Borders))
						SetAttribute("Borders", "Default");
					else
						saved1 = SaveBordersAsAttribute("Borders", text.Borders);
				}

				if (text.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(text.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", text.MarginsResolved);
				}

				if (text.Paddings != pattern.Paddings)
				{
					if (CheckDefault(text.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", text.Paddings);
				}

				if (text.Background != pattern.Background)
				{
					if (CheckDefault(text.Background))
						SetAttribute("Background", "Default");
					else
						saved2 = SaveBackgroundAsAttribute("Background", text.Background);
				}
			}
			else
			{
				SetAttribute("Style", text.StyleResolved);

				if (text.Heading != TextHeading.Normal)
					SetAttribute("Heading", text.Heading.ToString());

				if (text.Interval != 0F)
					SetAttribute("Interval", text.Interval);

				SaveTextAlignmentAsAttribute("Alignment", text.AlignmentResolved);
				SaveTextIndentsAsAttribute("Indents", text.IndentsResolved);
				saved3 = SaveTextTabsAsAttribute("Tabs", text.TabsResolved);

				saved1 = SaveBordersAsAttribute("Borders", text.Borders);
				SaveMarginsAsAttribute("Margins", text.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", text.Paddings);
				saved2 = SaveBackgroundAsAttribute("Background", text.Background);
			}

			// Caption is written only when set. KeepSolid is written only for auto-height text.
			if (text.Caption != null)
				SetAttribute("Caption", text.Caption);

			if ((text.KeepSolid) && (text.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			// A Body wrapper is needed only when child elements such as Tabs, Borders, Background,
			// LineNumbering or FirstLetter precede the text. Otherwise the text content is written
			// straight into the Text element.
			bool needBody = false;
				
			if (!saved3)
			{
				SaveTextTabs("Tabs", text.TabsResolved);
				needBody = true;
			}

			if (!saved1)
			{
				SaveBorders("Borders", text.Borders);
				needBody = true;
			}

			if (!saved2)
			{
				SaveBackground("Background", text.Background);
				needBody = true;
			}

			if (text.LineNumbering != null)
			{
				SaveTextLineNumbering(text.LineNumbering);
				needBody = true;
			}

			if (text.FirstLetter != null)
			{
				SaveTextFirstLetter(text.FirstLetter);
				needBody = true;
			}
			
			// Once a Body is opened, it is closed here and indenting is restored. Exit(Text) then
			// closes the Text element itself.
			if (needBody)
				_writer.WriteStartElement("Body");

			// SaveTextBody switches the writer to unindented output. The Body branch below or
			// Exit(Text) restores indenting.
			SaveTextBody(text);

			if (needBody)
			{
				_writer.WriteEndElement();
				_writer.Formatting = Formatting.Indented;
			}
		}
		
		public	override	void		Process(Image image)
		{
			// The image's source and encoding attributes come first. Width is skipped when Auto,
			// which differs from text, where Max is the default.
			_writer.WriteStartElement("Image");
			SaveImage(image.Value);
			SaveAttachedProperties(image);

			if (image.Width.Type != WidthType.Auto)
				SaveWidth(image.Width);

			if (image.Height.Type != HeightType.Auto)
				SaveHeight(image.Height);

			// KeepRatio is written only when the height is automatic.
			if (image.Height.Type == HeightType.Auto)
				SetAttribute("KeepRatio", image.KeepRatio);

			// TransparentColor is skipped when null, and Alpha when it is 1.
			SetAttribute("TransparentColor", image.TransparentColor);

			if (image.Alpha != 1F)
				SetAttribute("Alpha", image.Alpha);

			bool a = SaveBordersAsAttribute("Borders", image.Borders);
			SaveMarginsAsAttribute("Margins", image.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", image.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", image.Background);

			if (!a)
				SaveBorders("Borders", image.Borders);

			if (!b)
				SaveBackground("Background", image.Background);
		}
		
		public	override	void		Process(Metafile metafile)
		{
			// The metafile writes its Source, attached position and Width. Borders and background
			// use the attribute-first, child-later order.
			_writer.WriteStartElement("Metafile");
			this.SaveMetafile(metafile.Value);
			SaveAttachedProperties(metafile);

			if (metafile.Width.Type != WidthType.Auto)
				SaveWidth(metafile.Width);

			bool a = SaveBordersAsAttribute("Borders", metafile.Borders);
			SaveMarginsAsAttribute("Margins", metafile.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", metafile.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", metafile.Background);

			if (!a)
				SaveBorders("Borders", metafile.Borders);

			if (!b)
				SaveBackground("Background", metafile.Background);
		}
		
		public	override	void		Process(Rule rule)
		{
			_writer.WriteStartElement("Rule");
			SaveAttachedProperties(rule);
			// The rule's pen is written as attributes of the Rule element itself, or as a
			// Reference attribute when the pen is in the Pens table. No Pen child is used.
			SavePen(rule.Pen, true);
			SaveVerticalMarginsAsAttribute("Margins", rule.Margins);
		}
		
		public	override	void		Process(Gap gap)
		{
			_writer.WriteStartElement("Gap");

			// A gap records only a non-Auto height.
			if (gap.Height.Type != HeightType.Auto)
				SaveHeight(gap.Height);
		}

		public	override	void		Process(Group group)
		{
			_writer.WriteStartElement("Group");
			SaveAttachedProperties(group);

			if (group.Width.Type != WidthType.Max)
				SaveWidth(group.Width);

			if (group.Height.Type != HeightType.Auto)
				SaveHeight(group.Height);

			// Vertical is the default group layout. KeepSolid is written only for auto-height
			// groups.
			if (group.Layout != Layout.Vertical)
				SetAttribute("Layout", group.Layout.ToString());

			if ((group.KeepSolid) && (group.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			SaveAlignmentAsAttribute("Alignment", group.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", group.Borders);
			SaveMarginsAsAttribute("Margins", group.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", group.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", group.Background);

			if (!a)
				SaveBorders("Borders", group.Borders);

			if (!b)
				SaveBackground("Background", group.Background);
		}

		public	override	void		Process(Chain chain)
		{
			// A chain has no attributes. Its content is nested by the visitor before Exit(Chain).
			_writer.WriteStartElement("Chain");
		}

		public	override	void		Process(Band.Band band)
		{
			_writer.WriteStartElement("Band");
			SaveAttachedProperties(band);

			if (band.Width.Type != WidthType.Max)
				SaveWidth(band.Width);

			if (band.Height.Type != HeightType.Auto)
				SaveHeight(band.Height);

			if ((band.KeepSolid) && (band.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			// Stretch is written only when true. Alignment and margins use resolved values.
			if (band.Stretch)
				SetAttribute("Stretch", true);

			SaveAlignmentAsAttribute("Alignment", band.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", band.Borders);
			SaveMarginsAsAttribute("Margins", band.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", band.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", band.Background);

			if (!a)
				SaveBorders("Borders", band.Borders);

			if (!b)
				SaveBackground("Background", band.Background);
		}
		
		public	override	void		Process(BandHeader header)
		{
			// A band header with no content opens no element, and Exit(BandHeader) repeats this
			// test.
			if (header.Content.Count == 0)
				return;

			_writer.WriteStartElement("Header");

			if (header.Height.Type != HeightType.Auto)
				SaveHeight(header.Height);

			if (header.Layout != Layout.Vertical)
				SetAttribute("Layout", header.Layout.ToString());

			if (header.Repeat)
				SetAttribute("Repeat", true);

			SaveAlignmentAsAttribute("Alignment", header.AlignmentResolved);
			bool a = SaveBordersAsAttribute("Borders", header.Borders);
			SaveMarginsAsAttribute("Margins", header.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", header.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", header.Background);

			if (!a)
				SaveBorders("Borders", header.Borders);

			if (!b)
				SaveBackground("Background", header.Background);
		}
		
		public	override	void		Process(BandFooter footer)
		{
			// A band footer with no content opens no element, matching Exit(BandFooter).
			if (footer.Content.Count == 0)
				return;

			_writer.WriteStartElement("Footer");

			if (footer.Height.Type != HeightType.Auto)
				SaveHeight(footer.Height);

			if (footer.Layout != Layout.Vertical)
				SetAttribute("Layout", footer.Layout.ToString());

			if (footer.Repeat)
				SetAttribute("Repeat", true);

			SaveAlignmentAsAttribute("Alignment", footer.AlignmentResolved);
			bool a = SaveBordersAsAttribute("Borders", footer.Borders);
			SaveMarginsAsAttribute("Margins", footer.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", footer.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", footer.Background);

			if (!a)
				SaveBorders("Borders", footer.Borders);

			if (!b)
				SaveBackground("Background", footer.Background);
		}
		
		public	override	void		Process(BandDivider divider)
		{
			// A band divider with no content opens no element. Inner is written only when true.
			if (divider.Content.Count == 0)
				return;

			_writer.WriteStartElement("Divider");

			if (divider.Height.Type != HeightType.Auto)
				SaveHeight(divider.Height);

			if (divider.Layout != Layout.Vertical)
				SetAttribute("Layout", divider.Layout.ToString());

			if (divider.Inner)
				SetAttribute("Inner", true);

			SaveAlignmentAsAttribute("Alignment", divider.AlignmentResolved);
			bool a = SaveBordersAsAttribute("Borders", divider.Borders);
			SaveMarginsAsAttribute("Margins", divider.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", divider.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", divider.Background);

			if (!a)
				SaveBorders("Borders", divider.Borders);

			if (!b)
				SaveBackground("Background", divider.Background);
		}

		public	override	void		Process(Table.Table table)
		{
			_writer.WriteStartElement("Table");
			// a and b track whether borders and background fit into attributes. They start true
			// for the pattern branch, where unchanged values write nothing.
			bool a = true;
			bool b = true;

			SaveAttachedProperties(table);

			if (table.Width.Type != WidthType.Max)
				SaveWidth(table.Width);

			if (table.Height.Type != HeightType.Auto)
				SaveHeight(table.Height);

			TablePattern pattern = table.Pattern;

			if (pattern != null)
			{
				SetAttribute("Pattern", pattern);

				if (table.Borders != pattern.Borders)
				{
					if (CheckDefault(table.Borders))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", table.Borders);
				}

				if (table.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(table.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", table.MarginsResolved);
				}

				if (table.Paddings != pattern.Paddings)
				{
					if (CheckDefault(table.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", table.Paddings);
				}

				if (table.Background != pattern.Background)
				{
					if (CheckDefault(table.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", table.Background);
				}
			}
			else
			{
				a = SaveBordersAsAttribute("Borders", table.Borders);
				SaveMarginsAsAttribute("Margins", table.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", table.Paddings);
				b = SaveBackgroundAsAttribute("Background", table.Background);
			}

			// KeepSolid and Stretch are written after the pattern-dependent attributes but before
			// any deferred child, so they are still legal attributes here.
			if ((table.KeepSolid) && (table.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (table.Stretch)
				SetAttribute("Stretch", true);

			if (!a)
				SaveBorders("Borders", table.Borders);

			if (!b)
				SaveBackground("Background", table.Background);
		}

		public	override	void		Process(TableHeader header)
		{
			if (header.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Header");

			if (header.Height.Type != HeightType.Auto)
				SaveHeight(header.Height);

			if (header.Table.Pattern != null)
			{
				TableHeaderPattern pattern = header.Table.Pattern.Header;

				// With a pattern, Repeat is written whenever it differs from the pattern,
				// including "False". For example, a non-repeating header under a repeating pattern
				// writes Repeat="False".
				if (header.Repeat != pattern.Repeat)
					SetAttribute("Repeat", header.Repeat);

				if (header.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(header.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", header.MarginsResolved);
				}
			}
			else
			{
				if (header.Repeat)
					SetAttribute("Repeat", true);

				SaveVerticalMarginsAsAttribute("Margins", header.MarginsResolved);
			}
		}
		
		public	override	void		Process(TableFooter footer)
		{
			if (footer.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Footer");

			if (footer.Height.Type != HeightType.Auto)
				SaveHeight(footer.Height);

			if (footer.Table.Pattern != null)
			{
				TableFooterPattern pattern = footer.Table.Pattern.Footer;

				// Repeat is compared with the footer pattern. Margins use the vertical form or
				// "Default".
				if (footer.Repeat != pattern.Repeat)
					SetAttribute("Repeat", footer.Repeat);

				if (footer.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(footer.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", footer.MarginsResolved);
				}
			}
			else
			{
				if (footer.Repeat)
					SetAttribute("Repeat", true);

				SaveVerticalMarginsAsAttribute("Margins", footer.MarginsResolved);
			}
		}
		
		public	override	void		Process(TableDivider divider)
		{
			if (divider.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Divider");

			if (divider.Height.Type != HeightType.Auto)
				SaveHeight(divider.Height);

			if (divider.Table.Pattern != null)
			{
				TableDividerPattern pattern = divider.Table.Pattern.Divider;

				// Inner is compared with the divider pattern and written as True or False when it
				// differs.
				if (divider.Inner != pattern.Inner)
					SetAttribute("Inner", divider.Inner);

				if (divider.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(divider.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", divider.MarginsResolved);
				}
			}
			else
			{
				if (divider.Inner)
					SetAttribute("Inner", true);

				SaveVerticalMarginsAsAttribute("Margins", divider.MarginsResolved);
			}
		}
		
		public	override	void		Process(TableRow row)
		{
			_writer.WriteStartElement("Row");

 			if (row.Height.Type != HeightType.Auto)
				SaveHeight(row.Height);

			// KeepSolid applies only to auto-height rows. KeepWithNext is written whenever set.
			if (row.KeepSolid && (row.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (row.KeepWithNext)
				SetAttribute("KeepWithNext", true);

			if (row.Table.Pattern != null)
			{
				TableRowPattern pattern = row.Table.Pattern.Row;

				if (row.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(row.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", row.MarginsResolved);
				}
			}
			else
			{
				SaveVerticalMarginsAsAttribute("Margins", row.MarginsResolved);
			}
		}
	
		public	override	void		Process(TableCell cell)
		{
			_writer.WriteStartElement("Cell");
			bool a = true;
			bool b = true;

			if (cell.Width.Type != WidthType.Max)
				SaveWidth(cell.Width);

 			if (cell.Height.Type != HeightType.Auto)
				SaveHeight(cell.Height);
			 
			// The cell pattern is chosen by the kind of row that holds the cell. Every ElementType
			// the switch expects must be handled, or pattern stays null.
			if (cell.Row.Table.Pattern != null)
			{
				TableCellPattern pattern = null;

				switch (cell.Row.Type)
				{
					case ElementType.TableHeader:
						pattern = cell.Row.Table.Pattern.Header.Cell;
						break;
					case ElementType.TableFooter:
						pattern = cell.Row.Table.Pattern.Footer.Cell;
						break;
					case ElementType.TableDivider:
						pattern = cell.Row.Table.Pattern.Divider.Cell;
						break;
					case ElementType.TableRow:
						pattern = cell.Row.Table.Pattern.Row.Cell;
						break;
				}

				if (cell.AlignmentResolved != pattern.Alignment)
				{
					if (CheckDefault(cell.AlignmentResolved))
						SetAttribute("Alignment", "Default");
					else
						SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);
				}

				if (cell.BordersResolved != pattern.Borders)
				{
					if (CheckDefault(cell.BordersResolved))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", cell.BordersResolved);
				}

				// Table cells use the horizontal margins form, both against a pattern and without
				// one.
				if (cell.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(cell.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveHorizontalMarginsAsAttribute("Margins", cell.MarginsResolved);
				}

				if (cell.Paddings != pattern.Paddings)
				{
					if (CheckDefault(cell.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", cell.Paddings);
				}

				if (cell.Background != pattern.Background)
				{
					if (CheckDefault(cell.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", cell.Background);
				}
			}
			else
			{
				SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);
				a = SaveBordersAsAttribute("Borders", cell.BordersResolved);
				SaveHorizontalMarginsAsAttribute("Margins", cell.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", cell.Paddings);
				b = SaveBackgroundAsAttribute("Background", cell.Background);
			}

			if (!a)
				SaveBorders("Borders", cell.BordersResolved);

			if (!b)
				SaveBackground("Background", cell.Background);
		}
		
		public	override	void		Process(Grid.Grid grid)
		{
			_writer.WriteStartElement("Grid");
			bool a = true;
			bool b = true;

			SaveAttachedProperties(grid);

			// The grid follows the same layout as the table: size, then pattern differences or
			// full values, then KeepSolid and Stretch, then deferred children.
			if (grid.Width.Type != WidthType.Max)
				SaveWidth(grid.Width);

			if (grid.Height.Type != HeightType.Auto)
				SaveHeight(grid.Height);

			GridPattern pattern = grid.Pattern;

			if (pattern != null)
			{
				SetAttribute("Pattern", pattern);
				
				if (grid.Borders != pattern.Borders)
				{
					if (CheckDefault(grid.Borders))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", grid.Borders);
				}

				if (grid.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(grid.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", grid.MarginsResolved);
				}

				if (grid.Paddings != pattern.Paddings)
				{
					if (CheckDefault(grid.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", grid.Paddings);
				}

				if (grid.Background != pattern.Background)
				{
					if (CheckDefault(grid.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", grid.Background);
				}
			}
			else
			{
				a = SaveBordersAsAttribute("Borders", grid.Borders);
				SaveMarginsAsAttribute("Margins", grid.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", grid.Paddings);
				b = SaveBackgroundAsAttribute("Background", grid.Background);
			}

			if ((grid.KeepSolid) && (grid.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (grid.Stretch)
				SetAttribute("Stretch", true);

			if (!a)
				SaveBorders("Borders", grid.Borders);

			if (!b)
				SaveBackground("Background", grid.Background);
		}

		public	override	void		Process(GridColumn column)
		{
			_writer.WriteStartElement("Column");

			if (column.Width.Type != WidthType.Max)
				SaveWidth(column.Width);

			// A grid column holds only its width and horizontal margins, compared with the
			// pattern's column margins when a pattern exists.
			if (column.Grid.Pattern != null)
			{
				GridColumnPattern pattern = column.Grid.Pattern.Column;

				if (column.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(column.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveHorizontalMarginsAsAttribute("Margins", column.MarginsResolved);
				}
			}
			else
			{
				SaveHorizontalMarginsAsAttribute("Margins", column.MarginsResolved);
			}
		}
		
		public	override	void		Process(GridHeader header)
		{
			if (header.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Header");

			if (header.Height.Type != HeightType.Auto)
				SaveHeight(header.Height);

			if (header.Grid.Pattern != null)
			{
				GridHeaderPattern pattern = header.Grid.Pattern.Header;

				// As with table headers, Repeat is written against a pattern whenever it differs,
				// including "False".
				if (header.Repeat != pattern.Repeat)
					SetAttribute("Repeat", header.Repeat);

				if (header.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(header.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", header.MarginsResolved);
				}
			}
			else
			{
				if (header.Repeat)
					SetAttribute("Repeat", true);

				// Without a pattern, the margins come from header.Margins rather than
				// MarginsResolved.
				SaveVerticalMarginsAsAttribute("Margins", header.Margins);
			}
		}

		public	override	void		Process(GridFooter footer)
		{
			if (footer.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Footer");

			if (footer.Height.Type != HeightType.Auto)
				SaveHeight(footer.Height);

			if (footer.Grid.Pattern != null)
			{
				GridFooterPattern pattern = footer.Grid.Pattern.Footer;

				// Repeat is compared with the grid footer pattern, and margins use the vertical
				// form.
				if (footer.Repeat != pattern.Repeat)
					SetAttribute("Repeat", footer.Repeat);

				if (footer.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(footer.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", footer.MarginsResolved);
				}
			}
			else
			{
				if (footer.Repeat)
					SetAttribute("Repeat", true);

				SaveVerticalMarginsAsAttribute("Margins", footer.MarginsResolved);
			}
		}
		
		public	override	void		Process(GridDivider divider)
		{
			if (divider.Cells.Count == 0)
				return;

			_writer.WriteStartElement("Divider");

			if (divider.Height.Type != HeightType.Auto)
				SaveHeight(divider.Height);

			if (divider.Grid.Pattern != null)
			{
				GridDividerPattern pattern = divider.Grid.Pattern.Divider;

				// Inner is compared with the grid divider pattern and written as True or False
				// when it differs.
				if (divider.Inner != pattern.Inner)
					SetAttribute("Inner", divider.Inner);

				if (divider.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(divider.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", divider.MarginsResolved);
				}
			}
			else
			{
				if (divider.Inner)
					SetAttribute("Inner", true);

				SaveVerticalMarginsAsAttribute("Margins", divider.MarginsResolved);
			}
		}

		public	override	void		Process(GridRow row)
		{
			_writer.WriteStartElement("Row");

			if (row.Height.Type != HeightType.Auto)
				SaveHeight(row.Height);

			// Grid rows follow the same rules as table rows: KeepSolid only for auto height,
			// KeepWithNext when set.
			if (row.KeepSolid && (row.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (row.KeepWithNext)
				SetAttribute("KeepWithNext", true);

			if (row.Grid.Pattern != null)
			{
				GridRowPattern pattern = row.Grid.Pattern.Row;

				if (row.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(row.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveVerticalMarginsAsAttribute("Margins", row.MarginsResolved);
				}
			}
			else
			{
				SaveVerticalMarginsAsAttribute("Margins", row.MarginsResolved);
			}
		}

		public	override	void		Process(GridCell cell)
		{
			_writer.WriteStartElement("Cell");
			bool a = true;
			bool b = true;

			if (cell.Height.Type != HeightType.Auto)
				SaveHeight(cell.Height);

			// ColSpan and RowSpan default to 1. Grid cells write no margins, matching the grid
			// cell pattern.
			if (cell.ColSpan != 1)
				SetAttribute("ColSpan", cell.ColSpan);
				
			if (cell.RowSpan != 1)
				SetAttribute("RowSpan", cell.RowSpan);

			if (cell.Row.Grid.Pattern != null)
			{
				GridCellPattern pattern = null;

				// The switch picks the cell pattern by the row kind, the same way
				// Process(TableCell) does for tables.
				switch (cell.Row.Type)
				{
					case ElementType.GridHeader:
						pattern = cell.Row.Grid.Pattern.Header.Cell;
						break;
					case ElementType.GridFooter:
						pattern = cell.Row.Grid.Pattern.Footer.Cell;
						break;
					case ElementType.GridDivider:
						pattern = cell.Row.Grid.Pattern.Divider.Cell;
						break;
					case ElementType.GridRow:
						pattern = cell.Row.Grid.Pattern.Row.Cell;
						break;
				}

				if (cell.AlignmentResolved != pattern.Alignment)
				{
					if (CheckDefault(cell.AlignmentResolved))
						SetAttribute("Alignment", "Default");
					else
						SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);
				}

				if (cell.BordersResolved != pattern.Borders)
				{
					if (CheckDefault(cell.BordersResolved))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", cell.BordersResolved);
				}

				if (cell.Paddings != pattern.Paddings)
				{
					if (CheckDefault(cell.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", cell.Paddings);
				}

				if (cell.Background != pattern.Background)
				{
					if (CheckDefault(cell.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", cell.Background);
				}
			}
			else
			{
				SaveAlignmentAsAttribute("Alignment", cell.AlignmentResolved);
				a = SaveBordersAsAttribute("Borders", cell.BordersResolved);
				SavePaddingsAsAttribute("Paddings", cell.Paddings);
				b = SaveBackgroundAsAttribute("Background", cell.Background);
			}

			if (!a)
				SaveBorders("Borders", cell.BordersResolved);

			if (!b)
				SaveBackground("Background", cell.Background);
		}
		
		public	override	void		Process(Flow.Flow flow)
		{
			_writer.WriteStartElement("Flow");
			bool a = true;
			bool b = true;

			SaveAttachedProperties(flow);

			if (flow.Width.Type != WidthType.Max)
				SaveWidth(flow.Width);

			if (flow.Height.Type != HeightType.Auto)
				SaveHeight(flow.Height);

			FlowPattern pattern = flow.Pattern;

			if (pattern != null)
			{
				SetAttribute("Pattern", pattern);

				// Flows compare alignment with the pattern as well, unlike tables and grids, which
				// have no pattern alignment.
				if (flow.AlignmentResolved != pattern.Alignment)
				{
					if (CheckDefault(flow.AlignmentResolved))
						SetAttribute("Alignment", "Default");
					else
						SaveAlignmentAsAttribute("Alignment", flow.AlignmentResolved);
				}

				if (flow.Borders != pattern.Borders)
				{
					if (CheckDefault(flow.Borders))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", flow.Borders);
				}

				if (flow.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(flow.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", flow.MarginsResolved);
				}

				if (flow.Paddings != pattern.Paddings)
				{
					if (CheckDefault(flow.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", flow.Paddings);
				}

				if (flow.Background != pattern.Background)
				{
					if (CheckDefault(flow.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", flow.Background);
				}
			}
			else
			{
				SaveAlignmentAsAttribute("Alignment", flow.AlignmentResolved);
				a = SaveBordersAsAttribute("Borders", flow.Borders);
				SaveMarginsAsAttribute("Margins", flow.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", flow.Paddings);
				b = SaveBackgroundAsAttribute("Background", flow.Background);
			}

			if ((flow.KeepSolid) && (flow.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (!a)
				SaveBorders("Borders", flow.Borders);

			if (!b)
				SaveBackground("Background", flow.Background);
		}
		
		public	override	void		Process(FlowColumn column)
		{
			_writer.WriteStartElement("Column");
			bool a = true;
			bool b = true;

			if (column.Width.Type != WidthType.Max)
				SaveWidth(column.Width);

			// A flow column compares its resolved values with the flow pattern's single Column
			// pattern.
			if (column.Flow.Pattern != null)
			{
				ColumnPattern pattern = column.Flow.Pattern.Column;

				if (column.AlignmentResolved != pattern.Alignment)
				{
					if (CheckDefault(column.AlignmentResolved))
						SetAttribute("Alignment", "Default");
					else
						SaveAlignmentAsAttribute("Alignment", column.AlignmentResolved);
				}

				if (column.BordersResolved != pattern.Borders)
				{
					if (CheckDefault(column.BordersResolved))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", column.BordersResolved);
				}

				if (column.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(column.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", column.MarginsResolved);
				}

				if (column.Paddings != pattern.Paddings)
				{
					if (CheckDefault(column.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", column.Paddings);
				}

				if (column.Background != pattern.Background)
				{
					if (CheckDefault(column.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", column.Background);
				}
			}
			else
			{
				SaveAlignmentAsAttribute("Alignment", column.AlignmentResolved);
				a = SaveBordersAsAttribute("Borders", column.BordersResolved);
				SaveMarginsAsAttribute("Margins", column.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", column.Paddings);
				b = SaveBackgroundAsAttribute("Background", column.Background);
			}

			if (!a)
				SaveBorders("Borders", column.BordersResolved);

			if (!b)
				SaveBackground("Background", column.Background);
		}
		
		public	override	void		Process(FlowColumnBreak columnBreak)
		{
			// A column break is a bare ColumnBreak element closed by its Exit.
			_writer.WriteStartElement("ColumnBreak");
		}
		
		public	override	void		Process(RowBreak rowBreak)
		{
			// A row break is a bare RowBreak element closed by its Exit.
			_writer.WriteStartElement("RowBreak");
		}

		public	override	void		Process(List.List list)
		{
			_writer.WriteStartElement("List");
			// a tracks bullets, b borders and c background. Deferred children are written in the
			// order Bullets, Borders, Background.
			bool a = true;
			bool b = true;
			bool c = true;

			SaveAttachedProperties(list);

			if (list.Width.Type != WidthType.Max)
				SaveWidth(list.Width);

			if (list.Height.Type != HeightType.Auto)
				SaveHeight(list.Height);

			ListPattern pattern = list.Pattern;

			if (pattern != null)
			{
				SetAttribute("Pattern", pattern);

				if (list.Bullets != pattern.Bullets)
				{
					if (CheckDefault(list.Bullets))
						SetAttribute("Bullets", "Default");
					else
						a = SaveListBulletsAsAttribute("Bullets", list.Bullets);
				}

				if (list.Borders != pattern.Borders)
				{
					if (CheckDefault(list.Borders))
						SetAttribute("Borders", "Default");
					else
						b = SaveBordersAsAttribute("Borders", list.Borders);
				}

				if (list.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(list.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", list.MarginsResolved);
				}

				if (list.Paddings != pattern.Paddings)
				{
					if (CheckDefault(list.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", list.Paddings);
				}

				if (list.Background != pattern.Background)
				{
					if (CheckDefault(list.Background))
						SetAttribute("Background", "Default");
					else
						c = SaveBackgroundAsAttribute("Background", list.Background);
				}

				// StartNumber and Interval are compared with the pattern's values. Without a
				// pattern, they are compared with 1 and 5.
				if (list.StartNumber != pattern.StartNumber)
					SetAttribute("StartNumber", list.StartNumber);

				if (list.Interval != pattern.Interval)
					SetAttribute("Interval", list.Interval);
			}
			else
			{
				a = SaveListBulletsAsAttribute("Bullets", list.Bullets);
				b = SaveBordersAsAttribute("Borders", list.Borders);
				SaveMarginsAsAttribute("Margins", list.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", list.Paddings);
				c = SaveBackgroundAsAttribute("Background", list.Background);

				if (list.StartNumber != 1)
					SetAttribute("StartNumber", list.StartNumber);

				if (list.Interval != 5F)
					SetAttribute("Interval", list.Interval);
			}

			if ((list.KeepSolid) && (list.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (!a)
				SaveListBullets("Bullets", list.Bullets);

			if (!b)
				SaveBorders("Borders", list.Borders);

			if (!c)
				SaveBackground("Background", list.Background);
		}

		public	override	void		Process(ListItem item)
		{
			_writer.WriteStartElement("Item");

			// Each flag is written only when true.
			if (item.KeepSolid)
				SetAttribute("KeepSolid", true);

			if (item.KeepWithNext)
				SetAttribute("KeepWithNext", true);
		}
		
		public	override	void		Process(Tree.Tree tree)
		{
			_writer.WriteStartElement("Tree");
			// The tree follows the common layout: pattern differences or full values, then
			// KeepSolid, then deferred Borders and Background.
			bool a = true;
			bool b = true;

			SaveAttachedProperties(tree);

			if (tree.Width.Type != WidthType.Max)
				SaveWidth(tree.Width);

			if (tree.Height.Type != HeightType.Auto)
				SaveHeight(tree.Height);

			TreePattern pattern = tree.Pattern;

			if (pattern != null)
			{
				SetAttribute("Pattern", pattern);

				if (tree.Borders != pattern.Borders)
				{
					if (CheckDefault(tree.Borders))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", tree.Borders);
				}

				if (tree.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(tree.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", tree.MarginsResolved);
				}

				if (tree.Paddings != pattern.Paddings)
				{
					if (CheckDefault(tree.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", tree.Paddings);
				}

				if (tree.Background != pattern.Background)
				{
					if (CheckDefault(tree.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", tree.Background);
				}
			}
			else
			{
				a = SaveBordersAsAttribute("Borders", tree.Borders);
				SaveMarginsAsAttribute("Margins", tree.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", tree.Paddings);
				b = SaveBackgroundAsAttribute("Background", tree.Background);
			}

			if ((tree.KeepSolid) && (tree.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (!a)
				SaveBorders("Borders", tree.Borders);

			if (!b)
				SaveBackground("Background", tree.Background);
		}

		public	override	void		Process(Node node)
		{
			_writer.WriteStartElement("Node");

			if (node.Tree.Pattern != null)
			{
				TreeNodePattern pattern = node.Tree.Pattern.Node;

				// Lines are compared with the node pattern. A default Lines object is written as
				// "Default", and others in the pen string form.
				if (node.Lines != pattern.Lines)
				{
					if (CheckDefault(node.Lines))
						SetAttribute("Lines", "Default");
					else
						SaveTreeLinesAsAttribute("Lines", node.Lines);
				}

				if (node.Indent != pattern.Indent)
					SetAttribute("Indent", node.Indent);

				if (node.Interval != pattern.Interval)
					SetAttribute("Interval", node.Interval);
			}
			else
			{
				SaveTreeLinesAsAttribute("Lines", node.Lines);

				if (node.Indent != 10F)
					SetAttribute("Indent", node.Indent);

				if (node.Interval != 5F)
					SetAttribute("Interval", node.Interval);
			}

			// KeepSolid is written whenever set, with no height condition.
			if (node.KeepSolid)
				SetAttribute("KeepSolid", true);
		}
		
		public	override	void		Process(Caption caption)
		{
			_writer.WriteStartElement("Caption");
			bool a = true;
			bool b = true;

			if (caption.Width.Type != WidthType.Max)
				SaveWidth(caption.Width);

			if (caption.Height.Type != HeightType.Auto)
				SaveHeight(caption.Height);

			if (caption.Node.Tree.Pattern != null)
			{
				TreeCaptionPattern pattern = caption.Node.Tree.Pattern.Node.Caption;

				if (caption.AlignmentResolved != pattern.Alignment)
				{
					if (CheckDefault(caption.AlignmentResolved))
						SetAttribute("Alignment", "Default");
					else
						SaveAlignmentAsAttribute("Alignment", caption.AlignmentResolved);
				}

				if (caption.Borders != pattern.Borders)
				{
					if (CheckDefault(caption.Borders))
						SetAttribute("Borders", "Default");
					else
						a = SaveBordersAsAttribute("Borders", caption.Borders);
				}

				if (caption.MarginsResolved != pattern.Margins)
				{
					if (CheckDefault(caption.MarginsResolved))
						SetAttribute("Margins", "Default");
					else
						SaveMarginsAsAttribute("Margins", caption.MarginsResolved);
				}

				if (caption.Paddings != pattern.Paddings)
				{
					if (CheckDefault(caption.Paddings))
						SetAttribute("Paddings", "Default");
					else
						SavePaddingsAsAttribute("Paddings", caption.Paddings);
				}

				if (caption.Background != pattern.Background)
				{
					if (CheckDefault(caption.Background))
						SetAttribute("Background", "Default");
					else
						b = SaveBackgroundAsAttribute("Background", caption.Background);
				}

				// Layout is compared with the caption pattern. Without a pattern, Vertical is the
				// default.
				if (caption.Layout != pattern.Layout)
					SetAttribute("Layout", caption.Layout.ToString());
			}
			else
			{
				SaveAlignmentAsAttribute("Alignment", caption.AlignmentResolved);
				a = SaveBordersAsAttribute("Borders", caption.Borders);
				SaveMarginsAsAttribute("Margins", caption.MarginsResolved);
				SavePaddingsAsAttribute("Paddings", caption.Paddings);
				b = SaveBackgroundAsAttribute("Background", caption.Background);

				if (caption.Layout != Layout.Vertical)
					SetAttribute("Layout", caption.Layout.ToString());
			}

			if ((caption.KeepSolid) && (caption.Height.Type == HeightType.Auto))
				SetAttribute("KeepSolid", true);

			if (!a)
				SaveBorders("Borders", caption.Borders);

			if (!b)
				SaveBackground("Background", caption.Background);
		}

		public	override	void		Process(Site site)
		{
			_writer.WriteStartElement("Site");
			SaveAttachedProperties(site);

			if (site.Width.Type != WidthType.Max)
				SaveWidth(site.Width);

			if (site.Height.Type != HeightType.Auto)
				SaveHeight(site.Height);

			// A site uses resolved borders and margins with its own paddings and background.
			bool a = SaveBordersAsAttribute("Borders", site.BordersResolved);
			SaveMarginsAsAttribute("Margins", site.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", site.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", site.Background);

			if (!a)
				SaveBorders("Borders", site.BordersResolved);

			if (!b)
				SaveBackground("Background", site.Background);
		}

		public	override	void		Process(Label label)
		{
			_writer.WriteStartElement("Label");
			// X and Y are always written. Text is dropped when empty, and Angle is written only
			// when non-zero.
			SetAttribute("X", label.X);
			SetAttribute("Y", label.Y);
			SetAttribute("Text", label.Text);
			
			if (label.Angle != 0F)
				SetAttribute("Angle", label.Angle);
			
			bool a = SaveFontAsAttribute("Font", label.Font, FontVariant.Normal, true);
			bool b = SaveBrushAsAttribute("Brush", label.Brush, true);

			if (!a)
				SaveFont("Font", label.Font, FontVariant.Normal, true);

			if (!b)
				SaveBrush("Brush", label.Brush, true);
		}
		
		public	override	void		Process(Shapes.Line line)
		{
			_writer.WriteStartElement("Line");
			// Both end points are always written. The pen uses its positional string or a "#PenN"
			// reference.
			SetAttribute("X1", line.X1);
			SetAttribute("Y1", line.Y1);
			SetAttribute("X2", line.X2);
			SetAttribute("Y2", line.Y2);
			SavePenAsAttribute("Pen", line.Pen, true);
		}
		
		public	override	void		Process(Polyline polyline)
		{
			_writer.WriteStartElement("Polyline");
			// The points are joined into one string by Converter.ToString, and the pen follows in
			// attribute form.
			SetAttribute("Points", Converter.ToString(polyline.Points));
			SavePenAsAttribute("Pen", polyline.Pen, true);
		}
		
		public	override	void		Process(Polygon polygon)
		{
			_writer.WriteStartElement("Polygon");
			SetAttribute("Points", Converter.ToString(polygon.Points));
			SavePenAsAttribute("Pen", polygon.Pen, true);

			// The brush falls back to a Brush child only when no attribute form exists, for
			// example a multi-stop gradient.
			bool saved = SaveBrushAsAttribute("Brush", polygon.Brush, true);

			if (!saved)
				SaveBrush("Brush", polygon.Brush, true);
		}

		public	override	void		Process(Shapes.Rectangle rectangle)
		{
			_writer.WriteStartElement("Rectangle");
			SetAttribute("X", rectangle.X);
			SetAttribute("Y", rectangle.Y);
			SetAttribute("Width", rectangle.Width);
			SetAttribute("Height", rectangle.Height);
			// Radius is always written, even when 0. Angle is written only when non-zero.
			SetAttribute("Radius", rectangle.Radius);
			
			if (rectangle.Angle != 0)
				SetAttribute("Angle", rectangle.Angle);
			
			SavePenAsAttribute("Pen", rectangle.Pen, true);
			bool saved = SaveBrushAsAttribute("Brush", rectangle.Brush, true);

			if (!saved)
				SaveBrush("Brush", rectangle.Brush, true);
		}
		
		public	override	void		Process(Ellipse ellipse)
		{
			_writer.WriteStartElement("Ellipse");
			SetAttribute("X", ellipse.X);
			SetAttribute("Y", ellipse.Y);
			SetAttribute("Width", ellipse.Width);
			SetAttribute("Height", ellipse.Height);
			
			if (ellipse.Angle != 0)
				SetAttribute("Angle", ellipse.Angle);
			
			SavePenAsAttribute("Pen", ellipse.Pen, true);
			bool saved = SaveBrushAsAttribute("Brush", ellipse.Brush, true);

			if (!saved)
				SaveBrush("Brush", ellipse.Brush, true);
		}
		
		public	override	void		Process(Arc arc)
		{
			_writer.WriteStartElement("Arc");
			SetAttribute("X", arc.X);
			SetAttribute("Y", arc.Y);
			SetAttribute("Width", arc.Width);
			SetAttribute("Height", arc.Height);
			SetAttribute("StartAngle", arc.StartAngle);
			SetAttribute("EndAngle", arc.EndAngle);
			
			if (arc.Angle != 0)
				SetAttribute("Angle", arc.Angle);
			
			// An arc has a pen but no brush.
			SavePenAsAttribute("Pen", arc.Pen, true);
		}
		
		public	override	void		Process(Pie pie)
		{
			_writer.WriteStartElement("Pie");
			SetAttribute("X", pie.X);
			SetAttribute("Y", pie.Y);
			SetAttribute("Width", pie.Width);
			SetAttribute("Height", pie.Height);
			SetAttribute("StartAngle", pie.StartAngle);
			SetAttribute("EndAngle", pie.EndAngle);
			
			if (pie.Angle != 0)
				SetAttribute("Angle", pie.Angle);
			
			SavePenAsAttribute("Pen", pie.Pen, true);
			bool saved = SaveBrushAsAttribute("Brush", pie.Brush, true);

			if (!saved)
				SaveBrush("Brush", pie.Brush, true);
		}

		public	override	void		Process(Shapes.Path path)
		{
			_writer.WriteStartElement("Path");
			// Path pen and brush are written as child elements, not attributes. They come before
			// the command children, and each command becomes one element in order.
			SavePen("Pen", path.Pen, true);
			SaveBrush("Brush", path.Brush, true);

			MoveToCommand moveToCommand;
			LineToCommand lineToCommand;
			CurveToCommand curveToCommand;

			foreach (IPathCommand command in path.Data.Commands)
			{
				switch (command.Type)
				{
					case CommandType.MoveTo:
						moveToCommand = (MoveToCommand)command;
						_writer.WriteStartElement("MoveTo");
						SetAttribute("X", moveToCommand.X);
						SetAttribute("Y", moveToCommand.Y);
						_writer.WriteEndElement();
						break;
					case CommandType.LineTo:
						lineToCommand = (LineToCommand)command;
						_writer.WriteStartElement("LineTo");
						SetAttribute("X", lineToCommand.X);
						SetAttribute("Y", lineToCommand.Y);
						_writer.WriteEndElement();
						break;
					case CommandType.CurveTo:
						curveToCommand = (CurveToCommand)command;
						_writer.WriteStartElement("CurveTo");
						SetAttribute("X1", curveToCommand.X1);
						SetAttribute("Y1", curveToCommand.Y1);
						SetAttribute("X2", curveToCommand.X2);
						SetAttribute("Y2", curveToCommand.Y2);
						SetAttribute("X3", curveToCommand.X3);
						SetAttribute("Y3", curveToCommand.Y3);
						_writer.WriteEndElement();
						break;
					case CommandType.ClosePath:
						_writer.WriteStartElement("ClosePath");
						_writer.WriteEndElement();
						break;
				}
			}
		}
		
		public	override	void		Process(Canvas canvas)
		{
			_writer.WriteStartElement("Canvas");
			SaveAttachedProperties(canvas);

			if (canvas.Width.Type != WidthType.Max)
				SaveWidth(canvas.Width);

			if (canvas.Height.Type != HeightType.Auto)
				SaveHeight(canvas.Height);

			bool a = SaveBordersAsAttribute("Borders", canvas.Borders);
			SaveMarginsAsAttribute("Margins", canvas.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", canvas.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", canvas.Background);

			if (!a)
				SaveBorders("Borders", canvas.Borders);

			if (!b)
				SaveBackground("Background", canvas.Background);

			// The canvas stream is a sequence of one-byte commands, each followed by operands in a
			// fixed order. Every case must read exactly the operands that its command wrote, or
			// all later commands are misread. ReadByte returns -1 at the end of the stream, and
			// that ends the loop.
			Canvas.Reader reader = new Canvas.Reader(canvas.Stream);
			// The reader rewinds the shared stream, because an earlier pass may have left its
			// position at the end.
			reader.Stream.Position = 0;

			while (true)
			{
				int command = reader.ReadByte();

				if (command == -1)
					break;

				// A command byte not listed here consumes no operands, so the next byte is read as
				// a command.
				switch (command)
				{
					case 1:
						// Fonts, brushes, pens and images are stored as indexes into the report's
						// lists and are resolved here. Font, brush and pen references then use the
						// collector ids where possible.
						SaveFont("Font", _report.Fonts[reader.ReadInt()], FontVariant.Normal, true);
						break;
					case 2:
						_writer.WriteStartElement("ResetFont");
						_writer.WriteEndElement();
						break;
					case 3:
						// Brush and pen indexes point into the report's own lists. The references
						// inside resolve to the Brushes and Pens tables written earlier.
						SaveBrush("Brush", _report.Brushes[reader.ReadInt()], true);
						break;
					case 4:
						_writer.WriteStartElement("ResetBrush");
						_writer.WriteEndElement();
						break;
					case 5:
						SavePen("Pen", _report.Pens[reader.ReadInt()], true);
						break;
					case 6:
						_writer.WriteStartElement("ResetPen");
						_writer.WriteEndElement();
						break;
					case 7:
						// Each case reads its operands in the order it writes them, and attribute
						// order matches read order. For example, TextPosition reads X and then Y.
						_writer.WriteStartElement("TextPosition");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 8:
						_writer.WriteStartElement("CharSpacing");
						SetAttribute("Value", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 9:
						_writer.WriteStartElement("AlternateFill");
						SetAttribute("Value", reader.ReadBoolean());
						_writer.WriteEndElement();
						break;
					case 10:
						_writer.WriteStartElement("SaveClip");
						// A clip rectangle is four floats in the order x, y, width, height.
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 11:
						_writer.WriteStartElement("RestoreClip");
						_writer.WriteEndElement();
						break;
					case 12:
						_writer.WriteStartElement("SaveState");
						_writer.WriteEndElement();
						break;
					case 13:
						_writer.WriteStartElement("RestoreState");
						_writer.WriteEndElement();
						break;
					case 14:
						_writer.WriteStartElement("Transform");
						// The six matrix values are read in the order M11, M12, M21, M22, OffsetX,
						// OffsetY.
						SetAttribute("M11", reader.ReadFloat());
						SetAttribute("M12", reader.ReadFloat());
						SetAttribute("M21", reader.ReadFloat());
						SetAttribute("M22", reader.ReadFloat());
						SetAttribute("OffsetX", reader.ReadFloat());
						SetAttribute("OffsetY", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 15:
						// Command 15 carries a reference string. Command 16 carries a page index
						// and a position. Both become StartHyperlink elements, told apart by their
						// attributes.
						_writer.WriteStartElement("StartHyperlink");
						SetAttribute("Reference", reader.ReadString());
						_writer.WriteEndElement();
						break;
					case 16:
						_writer.WriteStartElement("StartHyperlink");
						SetAttribute("PageIndex", reader.ReadInt());
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 17:
						_writer.WriteStartElement("PauseHyperlink");
						_writer.WriteEndElement();
						break;
					case 18:
						_writer.WriteStartElement("ResumeHyperlink");
						_writer.WriteEndElement();
						break;
					case 19:
						_writer.WriteStartElement("EndHyperlink");
						_writer.WriteEndElement();
						break;
					case 20:
						_writer.WriteStartElement("HyperlinkArea");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 21:
						_writer.WriteStartElement("String");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Text", reader.ReadString());
						_writer.WriteEndElement();
						break;
					case 22:
						_writer.WriteStartElement("Spacing");
						SetAttribute("Value", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 23:
						_writer.WriteStartElement("Rectangle");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						// The paint mode is one byte read after the four rectangle floats and
						// written as its PaintMode name.
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 24:
						_writer.WriteStartElement("RoundRect");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						// A rounded rectangle adds the EW and EH floats before its mode byte.
						SetAttribute("EW", reader.ReadFloat());
						SetAttribute("EH", reader.ReadFloat());
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 25:
						_writer.WriteStartElement("Line");
						SetAttribute("X1", reader.ReadFloat());
						SetAttribute("Y1", reader.ReadFloat());
						SetAttribute("X2", reader.ReadFloat());
						SetAttribute("Y2", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 26:
						_writer.WriteStartElement("Lines");
						// ReadPoints returns the whole point list, which Converter.ToString turns
						// into one attribute. Lines has no mode byte, while Polygon reads one.
						SetAttribute("Points", Converter.ToString(reader.ReadPoints()));
						_writer.WriteEndElement();
						break;
					case 27:
						_writer.WriteStartElement("Polygon");
						SetAttribute("Points", Converter.ToString(reader.ReadPoints()));
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 28:
						_writer.WriteStartElement("Ellipse");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 29:
						_writer.WriteStartElement("Arc");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						SetAttribute("StartAngle", reader.ReadFloat());
						SetAttribute("EndAngle", reader.ReadFloat());
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 30:
						_writer.WriteStartElement("Pie");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						SetAttribute("StartAngle", reader.ReadFloat());
						SetAttribute("EndAngle", reader.ReadFloat());
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 31:
						_writer.WriteStartElement("Chord");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());
						SetAttribute("StartAngle", reader.ReadFloat());
						SetAttribute("EndAngle", reader.ReadFloat());
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 32:
						_writer.WriteStartElement("Curve");
						SetAttribute("Points", Converter.ToString(reader.ReadPoints()));
						// A Curve has a tension but no mode. A ClosedCurve reads both.
						SetAttribute("Tension", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 33:
						_writer.WriteStartElement("ClosedCurve");
						SetAttribute("Points", Converter.ToString(reader.ReadPoints()));
						SetAttribute("Tension", reader.ReadFloat());
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 34:
						_writer.WriteStartElement("Bezier");
						SetAttribute("X1", reader.ReadFloat());
						SetAttribute("Y1", reader.ReadFloat());
						SetAttribute("X2", reader.ReadFloat());
						SetAttribute("Y2", reader.ReadFloat());
						SetAttribute("X3", reader.ReadFloat());
						SetAttribute("Y3", reader.ReadFloat());
						SetAttribute("X4", reader.ReadFloat());
						SetAttribute("Y4", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 35:
						_writer.WriteStartElement("Beziers");
						SetAttribute("Points", Converter.ToString(reader.ReadPoints()));
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 36:
						_writer.WriteStartElement("StartShape");
						// StartShape and EndShape bracket the MoveTo, LineTo, CurveTo and
						// ClosePath commands that make up one shape.
						SetAttribute("Mode", ((PaintMode)reader.ReadByte()).ToString());
						_writer.WriteEndElement();
						break;
					case 37:
						_writer.WriteStartElement("MoveTo");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 38:
						_writer.WriteStartElement("LineTo");
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 39:
						_writer.WriteStartElement("CurveTo");
						SetAttribute("X1", reader.ReadFloat());
						SetAttribute("Y1", reader.ReadFloat());
						SetAttribute("X2", reader.ReadFloat());
						SetAttribute("Y2", reader.ReadFloat());
						SetAttribute("X3", reader.ReadFloat());
						SetAttribute("Y3", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
					case 40:
						_writer.WriteStartElement("ClosePath");
						_writer.WriteEndElement();
						break;
					case 41:
						_writer.WriteStartElement("EndShape");
						_writer.WriteEndElement();
						break;
					case 42:
						_writer.WriteStartElement("Image");
						// The image index is read first and resolved through the report's image
						// list. Its source attributes are written before the position and size.
						SaveImage(_report.Images[reader.ReadInt()]);
						SetAttribute("X", reader.ReadFloat());
						SetAttribute("Y", reader.ReadFloat());
						SetAttribute("Width", reader.ReadFloat());
						SetAttribute("Height", reader.ReadFloat());

						// The transparent color is present only when the preceding flag is set.
						// The Alpha value that follows is read in either case.
						if (reader.ReadBoolean())
							SetAttribute("TransparentColor", reader.ReadColor());

						SetAttribute("Alpha", reader.ReadFloat());
						_writer.WriteEndElement();
						break;
				}
			}
		}
		
		public	override	void		Process(Rotator rotator)
		{
			_writer.WriteStartElement("Rotator");

			if (rotator.Width.Type != WidthType.Max)
				SaveWidth(rotator.Width);

			if (rotator.Height.Type != HeightType.Auto)
				SaveHeight(rotator.Height);

			// Backward is written only when true. Alignment and margins use resolved values.
			if (rotator.Backward)
				SetAttribute("Backward", true);

			SaveAlignmentAsAttribute("Alignment", rotator.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", rotator.Borders);
			SaveMarginsAsAttribute("Margins", rotator.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", rotator.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", rotator.Background);

			if (!a)
				SaveBorders("Borders", rotator.Borders);

			if (!b)
				SaveBackground("Background", rotator.Background);
		}
		
		public	override	void		Process(Container container)
		{
			_writer.WriteStartElement("Container");
			// A container stores its name so that Condition elements can refer to it.
			SetAttribute("Name", container.Name);
			
			if (container.Width.Type != WidthType.Max)
				SaveWidth(container.Width);

			if (container.Height.Type != HeightType.Auto)
				SaveHeight(container.Height);

			SaveAlignmentAsAttribute("Alignment", container.AlignmentResolved);

			bool a = SaveBordersAsAttribute("Borders", container.Borders);
			SaveMarginsAsAttribute("Margins", container.MarginsResolved);
			SavePaddingsAsAttribute("Paddings", container.Paddings);
			bool b = SaveBackgroundAsAttribute("Background", container.Background);

			if (!a)
				SaveBorders("Borders", container.Borders);

			if (!b)
				SaveBackground("Background", container.Background);
		}
		
		public	override	void		Process(Condition condition)
		{
			_writer.WriteStartElement("Condition");
			// A condition refers to its container by name and always writes Fit.
			SetAttribute("Container", condition.Container.Name);
			SetAttribute("Fit", condition.Fit);
		}

		public	override	void		Process(Stretcher stretcher)
		{
			_writer.WriteStartElement("Stretcher");

			// Clearance is written only when non-zero.
			if (stretcher.Clearance != 0F)
				SetAttribute("Clearance", stretcher.Clearance);
		}

		public	override	void		Process(Dummy dummy)
		{
			_writer.WriteStartElement("Dummy");
		}

		public	override	void		Process(PageBreak pageBreak)
		{
			_writer.WriteStartElement("PageBreak");
		}
		
		public	override	void		Process(TOC.TOC toc)
		{
			_writer.WriteStartElement("TOC");

			// TOC levels are written right after the TOC element opens, so anything the visitor
			// nests afterwards follows them.
			foreach (Level level in toc.Levels)
			{
				SaveTOCLevel(level);
			}
		}
		
		public	override	void		Process(Index.Index index)
		{
			_writer.WriteStartElement("Index");
			// The alphabet settings come first, followed by one Level per index level.
			SaveIndexAlphabet(index.Alphabet);

			foreach (IndexLevel level in index.Levels)
			{
				SaveIndexLevel(level);
			}
		}

		public	override	void		Process(Section.Section section)
		{
			_writer.WriteStartElement("Section");
			// The section is remembered so that pages can be compared with the section-wide
			// settings in Process(SectionPage).
			_section = section;

			if (section.Flip)
				SetAttribute("Flip", true);

			if (section.PageOrientation != PageOrientation.Portrait)
				SetAttribute("PageOrientation", section.PageOrientation.ToString());

			SavePageSizeAsAttribute("PageSize", section.PageSize);
			SaveAlignmentAsAttribute("PageAlignment", section.PageAlignmentResolved);

			// Page margins are written under the attribute name "PageSpacings", while borders,
			// paddings and background keep their "Page" prefixed names.
			bool a = SaveBordersAsAttribute("PageBorders", section.PageBordersResolved);
			SaveMarginsAsAttribute("PageSpacings", section.PageMarginsResolved);
			SavePaddingsAsAttribute("PagePaddings", section.PagePaddings);
			bool b = SaveBackgroundAsAttribute("PageBackground", section.PageBackground);

			if (!a)
				SaveBorders("PageBorders", section.PageBordersResolved);

			if (!b)
				SaveBackground("PageBackground", section.PageBackground);

			// Page numbering and line numbering become children, and only when set.
			if (section.PageNumbering != null)
				SavePageNumbering(section.PageNumbering);

			if (section.LineNumbering != null)
				SaveLineNumbering(section.LineNumbering);
		}
		
		public	override	void		Process(SectionHeader header)
		{
			_writer.WriteStartElement("Header");

			// Height is written only when non-zero. Repeat is always written.
			if (header.Height != 0F)
				SetAttribute("Height", header.Height);

			SetAttribute("Repeat", header.Repeat);
		}
		
		public	override	void		Process(SectionFooter footer)
		{
			_writer.WriteStartElement("Footer");

			// Same rules as the section header.
			if (footer.Height != 0F)
				SetAttribute("Height", footer.Height);

			SetAttribute("Repeat", footer.Repeat);
		}

		public	override	void		Process(Stationery stationery)
		{
			_writer.WriteStartElement("Stationery");
			// Stationery writes only its Repeat flag, always.
			SetAttribute("Repeat", stationery.Repeat);
		}
		
		public	override	void		Process(Decoration decoration)
		{
			_writer.WriteStartElement("Decoration");

			if (decoration.Rear)
				SetAttribute("Rear", true);

			// All is the default master range. Each Range becomes a child with its non-default
			// start and end.
			if (decoration.MasterRange != MasterRange.All)
				SetAttribute("MasterRange", decoration.MasterRange.ToString());

			foreach (Range range in decoration.Ranges)
			{
				SaveRange(range);
			}
		}
	}
}
