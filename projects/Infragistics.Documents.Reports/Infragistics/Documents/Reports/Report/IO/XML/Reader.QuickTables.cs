/*
 * Reads drawing and quick report objects from the XML reader: pens, pies, polygons, polylines,
 * points, rectangles, preferences, and quick images, lists, tables, table headers, footers,
 * dividers and container cells. Most loaders follow the same order. They read attributes first.
 * Compound values such as pens, brushes, margins and borders are gathered into a
 * PropertyCollection under keys like "Pen.Color", from a compact space-split attribute, then
 * dotted attributes such as "Pen.Width", then child elements. Next() then walks child nodes, and a
 * per-element symbol table maps names to shorts, with symbol 1 marking the element's own end tag.
 * Finally Get* helpers build the objects from the collected keys and assign them.
 */
using Infragistics.Documents.Reports;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.IO.XML;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
	internal partial class Reader
	{
		#region Methods

		// Pens
		private void LoadPen(string category, PropertyCollection properties, string[] values)
		{
			if (values == null)
				return;

			int count = values.Length;

			if (count == 0)
				return;

			// The trailing dot makes every key take the form "category.Name", for example
			// "Pen.Color", which GetPen later reads back with the same category.
			category += ".";
			// The first token is either a "#id" reference to a linked pen or a color value.
			string input = values[0];

			if (input[0] == '#')
			{
				// Dropping the leading '#' gives the key that is looked up in _linkedPens.
				string linkedPenId = input.Substring(1);

				// A known id sets only the Id key and ignores every other token. An unknown id
				// falls through, and the whole token, '#' included, is parsed as a color.
				if (_linkedPens.ContainsKey(linkedPenId))
				{
					properties.SetValue(category + "Id", linkedPenId);
					return;
				}
			}

			properties.SetValue(category + "Color", Infragistics.Documents.Reports.Graphics.Color.Parse(input));

			// Tokens are positional: color, width, style, cap, join, miter limit, sealed. Each
			// count check stops once the array runs out. For example, "Red 2 Dash" sets Color,
			// then Width through ToPoints, then Style, and returns at count == 3.
			if (count == 1)
				return;
			properties.SetValue(category + "Width", Utils.Converter.ToPoints(values[1]));

			if (count == 2)
				return;
			properties.SetValue(category + "Style", values[2]);

			// The fourth token must name a LineCap member. If it doesn't, parsing stops here, so
			// Join, MiterLimit and Sealed are dropped even when present.
			if (count == 3 || !Enum.IsDefined(typeof(LineCap), values[3]))
				return;
			properties.SetValue(category + "Cap", values[3]);

			if (count == 4)
				return;
			properties.SetValue(category + "Join", values[4]);

			if (count == 5)
				return;
			// Parsing with the converter's NumberFormatInfo keeps the decimal separator
			// independent of the current thread culture.
			properties.SetValue(category + "MiterLimit", Convert.ToSingle(values[5], Utils.Converter.NumberFormatInfo));

			if (count == 6)
				return;
			properties.SetValue(category + "Sealed", values[6]);
		}
		/// <summary>
		/// Reads dotted attributes such as "Pen.Color" when path is "Pen". With an empty path it
		/// reads the plain attributes of a child &lt;Pen&gt; element.
		/// </summary>
		private void LoadPen(string category, string path, PropertyCollection properties)
		{
			category += ".";

			// If an Id was already set by the compact form, a linked pen is in use and the
			// detailed attributes are skipped.
			if (!properties.ContainsKey(category + "Id"))
			{
				// An empty path means the current element is the pen element itself, so no prefix
				// or dot is added.
				if (path.Length > 0)
					path += ".";

				// A Reference attribute wins over the individual attributes. Its first character
				// is dropped before the lookup, and an id missing from _linkedPens sets nothing at
				// all.
				string id = GetAttribute(path + "Reference", null);

				if (id != null)
				{
					string linkedPenId = id.Substring(1);

					if (_linkedPens.ContainsKey(linkedPenId))
						properties.SetValue(category + "Id", linkedPenId);
				}
				else
				{
					// Each key is written only when its attribute exists, so a value set by the
					// compact form stays unless it is explicitly given again here.
					if (ContainsAttribute(path + "Color"))
						properties.SetValue(category + "Color", GetAttribute(path + "Color", Colors.Black));
					if (ContainsAttribute(path + "Width"))
						properties.SetValue(category + "Width", GetAttribute(path + "Width", 1f));
					if (ContainsAttribute(path + "Style"))
						properties.SetValue(category + "Style", GetAttribute(path + "Style", "Solid"));
					if (ContainsAttribute(path + "Cap"))
						properties.SetValue(category + "Cap", GetAttribute(path + "Cap", "Flat"));
					if (ContainsAttribute(path + "Join"))
						properties.SetValue(category + "Join", GetAttribute(path + "Join", "Miter"));
					if (ContainsAttribute(path + "MiterLimit"))
						properties.SetValue(category + "MiterLimit", GetAttribute(path + "MiterLimit", 10f));
					if (ContainsAttribute(path + "Sealed"))
						properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", false));
				}
			}
		}
		/// <summary>
		/// Reads the children of a Pens element, handing each Pen child to the parameterless
		/// LoadPen overload. It stops at the Pens end tag or when Next() reports no more input.
		/// </summary>
		private void LoadPens()
		{
			// A self-closing <Pens/> has no end tag, so entering the loop would consume the
			// elements that follow it.
			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				if (!Next())
					return;

				// Names missing from _pensSymbols, and node types other than Element and
				// EndElement, are passed over.
				if (_pensSymbols.ContainsKey(_reader.Name))
				{
					short symbol = _pensSymbols[_reader.Name];

					switch (_reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (symbol)
							{
								case 2: LoadPen(); break; // Pen
							}
							break;
						case XmlNodeType.EndElement:
							switch (symbol)
							{
								case 1: return; // Pens
							}
							break;
					}
				}
			}
		}

		// Preferences
		private void LoadPermissions(Infragistics.Documents.Reports.Report.Preferences.PDF.IPermissions permissions)
		{
			// Each permission keeps its current value when its attribute is absent.
			permissions.Add = GetAttribute("Add", permissions.Add);
			permissions.Copy = GetAttribute("Copy", permissions.Copy);
			permissions.Modify = GetAttribute("Modify", permissions.Modify);
			permissions.Print = GetAttribute("Print", permissions.Print);
		}

		// Pie
		private void LoadPie(Infragistics.Documents.Reports.Report.Shapes.IPie pie)
		{
			// Geometry attributes fall back to 0 when absent rather than keeping the pie's current
			// values.
			pie.X = GetAttribute("X", 0f);
			pie.Y = GetAttribute("Y", 0f);
			pie.Width = GetAttribute("Width", 0f);
			pie.Height = GetAttribute("Height", 0f);
			pie.StartAngle = GetAttribute("StartAngle", 0f);
			pie.EndAngle = GetAttribute("EndAngle", 0f);
			pie.Angle = GetAttribute("Angle", 0f);

			PropertyCollection properties = new PropertyCollection();

			// Pen and brush values build up in three stages into the same collection: the compact
			// attribute, then "Pen.*" and "Brush.*" attributes, then any Pen or Brush child
			// elements.
			LoadPen("Pen", properties, Utils.Converter.Split(GetAttribute("Pen", null)));
			LoadPen("Pen", "Pen", properties);
			LoadBrush("Brush", properties, Utils.Converter.Split(GetAttribute("Brush", null)));
			LoadBrush("Brush", "Brush", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// The loop ends only when the Pie end tag (symbol 1) is reached.
				bool active = true;

				while (active)
				{
					// Running out of input returns at once, so the pen and brush below are never
					// assigned.
					if (!Next())
						return;

					if (_pieSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _pieSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadPen("Pen", "", properties); break; // Pen
									case 3: LoadBrush("Brush", "", properties); break; // Brush
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // Pie
								}
								break;
						}
					}
				}
			}

			// End
			pie.Pen = GetPen("Pen", properties);
			// Unlike the quick report loaders further down, pen and brush are assigned here
			// without a null check.
			pie.Brush = GetBrush("Brush", properties);
		}

		// Point
		private static void LoadPoint(string category, PropertyCollection properties, string[] values)
		{
			// The compact form needs at least two tokens, "x y", each converted with ToPoints.
			// Extra tokens are ignored, and fewer leave the collection unchanged.
			if (values == null || values.Length < 2)
				return;

			category += ".";

			properties.SetValue(category + "X", Utils.Converter.ToPoints(values[0]));
			properties.SetValue(category + "Y", Utils.Converter.ToPoints(values[1]));
		}
		private void LoadPoint(string category, string path, PropertyCollection properties)
		{
			category += ".";

			if (path.Length > 0)
				path += ".";

			// The value already stored, or 0, serves as the default, so an absent attribute keeps
			// the earlier value. For example, a compact "10 20" followed by only Y="5" keeps the
			// converted X from the compact form and sets Y to 5.
			properties.SetValue(category + "X", GetAttribute(path + "X", properties.GetValue(category + "X", 0f)));
			properties.SetValue(category + "Y", GetAttribute(path + "Y", properties.GetValue(category + "Y", 0f)));
		}

		// Polygon
		private void LoadPolygon(Infragistics.Documents.Reports.Report.Shapes.IPolygon polygon)
		{
			// Points are replaced only when PointCollection.Parse returns a collection, so a
			// missing attribute keeps the polygon's existing points.
			PointCollection points = PointCollection.Parse(GetAttribute("Points", null));
			if (points != null)
				polygon.Points = points.ToArray();

			PropertyCollection properties = new PropertyCollection();

			LoadPen("Pen", properties, Utils.Converter.Split(GetAttribute("Pen", null)));
			LoadPen("Pen", "Pen", properties);
			LoadBrush("Brush", properties, Utils.Converter.Split(GetAttribute("Brush", null)));
			LoadBrush("Brush", "Brush", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				bool active = true;

				while (active)
				{
					if (!Next())
						return;

					if (_polygonSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _polygonSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadPen("Pen", "", properties); break; // Pen
									case 3: LoadBrush("Brush", "", properties); break; // Brush
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // Polygon
								}
								break;
						}
					}
				}
			}

			// End
			polygon.Pen = GetPen("Pen", properties);
			polygon.Brush = GetBrush("Brush", properties);
		}

		// Polyline
		private void LoadPolyline(Infragistics.Documents.Reports.Report.Shapes.IPolyline polyline)
		{
			PointCollection points = PointCollection.Parse(GetAttribute("Points", null));
			if (points != null)
				polyline.Points = points.ToArray();

			// A polyline gets only a pen. A Brush child isn't handled here, so it is passed over.
			PropertyCollection properties = new PropertyCollection();

			LoadPen("Pen", properties, Utils.Converter.Split(GetAttribute("Pen", null)));
			LoadPen("Pen", "Pen", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				bool active = true;

				while (active)
				{
					// Running out of input returns at once, so the pen is never assigned.
					if (!Next())
						return;

					if (_polylineSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _polylineSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadPen("Pen", "", properties); break; // Pen
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // Polyline
								}
								break;
						}
					}
				}
			}

			// End
			polyline.Pen = GetPen("Pen", properties);
		}

		// Preferences
		private void LoadPreferences(Infragistics.Documents.Reports.Report.Preferences.IPreferences preferences)
		{
			// Hands the PDF, XPS and Printing children to overloads chosen by the static type of
			// each sub-object.
			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				if (!Next())
					return;

				if (_preferencesSymbols.ContainsKey(_reader.Name))
				{
					short symbol = _preferencesSymbols[_reader.Name];

					switch (_reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (symbol)
							{
								case 2: LoadPreferences(preferences.PDF); break; // PDF
								case 3: LoadPreferences(preferences.XPS); break; // XPS
								case 4: LoadPreferences(preferences.Printing); break; // Printing
							}
							break;
						case XmlNodeType.EndElement:
							switch (symbol)
							{
								case 1: return; // Preferences
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// The PDF preferences delegate their Info, Viewer and Encryptor children to their own
		/// loaders.
		/// </summary>
		private void LoadPreferences(Infragistics.Documents.Reports.Report.Preferences.PDF.IPdfPreferences preferences)
		{
			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				if (!Next())
					return;

				if (_pdfSymbols.ContainsKey(_reader.Name))
				{
					short symbol = _pdfSymbols[_reader.Name];

					switch (_reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (symbol)
							{
								case 2: LoadInfo(preferences.Info); break; // Info
								case 3: LoadViewer(preferences.Viewer); break; // Viewer
								case 4: LoadEncryptor(preferences.Encryptor); break; // Encryptor
							}
							break;
						case XmlNodeType.EndElement:
							switch (symbol)
							{
								case 1: return; // PDF
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// XPS preferences accept only an Info child.
		/// </summary>
		private void LoadPreferences(Infragistics.Documents.Reports.Report.Preferences.XPS.IXpsPreferences preferences)
		{
			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				if (!Next())
					return;

				if (_xpsSymbols.ContainsKey(_reader.Name))
				{
					short symbol = _xpsSymbols[_reader.Name];

					switch (_reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (symbol)
							{
								case 2: LoadInfo(preferences.Info); break; // Info
							}
							break;
						case XmlNodeType.EndElement:
							switch (symbol)
							{
								case 1: return; // XPS
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Reads attributes only and doesn't advance the reader. An absent PaperSize or
		/// PaperOrientation becomes "Default" rather than keeping the current value. Enum.Parse is
		/// case-sensitive here, and an unknown name throws ArgumentException.
		/// </summary>
		private void LoadPreferences(Infragistics.Documents.Reports.Report.Preferences.Printing.IPrintPreferences preferences)
		{
			preferences.PaperSize = (Infragistics.Documents.Reports.Report.Preferences.Printing.PaperSize)Enum.Parse(typeof(Infragistics.Documents.Reports.Report.Preferences.Printing.PaperSize), GetAttribute("PaperSize", "Default"), false);
			preferences.PaperOrientation = (Infragistics.Documents.Reports.Report.Preferences.Printing.PaperOrientation)Enum.Parse(typeof(Infragistics.Documents.Reports.Report.Preferences.Printing.PaperOrientation), GetAttribute("PaperOrientation", "Default"), false);
			// FitToMargins, unlike the two enums above, keeps its current value when the attribute
			// is absent.
			preferences.FitToMargins = GetAttribute("FitToMargins", preferences.FitToMargins);
		}

		// Rectangle
		private static void LoadRectangle(string category, PropertyCollection properties, string[] values)
		{
			// The compact form is "x y width height". It needs all four tokens, each converted
			// with ToPoints.
			if (values == null || values.Length < 4)
				return;

			category += ".";

			properties.SetValue(category + "X", Utils.Converter.ToPoints(values[0]));
			properties.SetValue(category + "Y", Utils.Converter.ToPoints(values[1]));
			properties.SetValue(category + "Width", Utils.Converter.ToPoints(values[2]));
			properties.SetValue(category + "Height", Utils.Converter.ToPoints(values[3]));
		}
		private void LoadRectangle(string category, string path, PropertyCollection properties)
		{
			category += ".";

			if (path.Length > 0)
				path += ".";

			// As in LoadPoint, the stored value or 0 is the default, so each dotted attribute
			// overrides only the part it names.
			properties.SetValue(category + "X", GetAttribute(path + "X", properties.GetValue(category + "X", 0f)));
			properties.SetValue(category + "Y", GetAttribute(path + "Y", properties.GetValue(category + "Y", 0f)));
			properties.SetValue(category + "Width", GetAttribute(path + "Width", properties.GetValue(category + "Width", 0f)));
			properties.SetValue(category + "Height", GetAttribute(path + "Height", properties.GetValue(category + "Height", 0f)));
		}

		// QuickReport
		private void LoadQuickImage(IQuickImage image)
		{
			// Attributes
			string value = GetAttribute("TransparentColor", null);
			// The transparent color is passed as the raw attribute string, and only when present.
			if (value != null)
				image.SetTransparentColor(value);
			// Alpha and Stretch keep the image's current values when absent.
			image.Alpha = GetAttribute("Alpha", image.Alpha);
			image.Stretch = GetAttribute("Stretch", image.Stretch);

			PropertyCollection properties = new PropertyCollection();

			LoadMargins("Margins", properties, Utils.Converter.Split(GetAttribute("Margins", null)));
			LoadMargins("Margins", "Margins", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					// Running out of input returns before the margins are applied.
					if (!Next())
						return;

					if (_quickImageSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickImageSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadMargins("Margins", "", properties); break; // Margins
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // QuickImage
								}
								break;
						}
					}
				}
			}

			// Margins replace the image's own only when GetMargins returns an object.
			Margins margins = GetMargins("Margins", properties);

			if (margins != null)
				image.Margins = margins;
		}
		private void LoadQuickList(Infragistics.Documents.Reports.Report.QuickList.IQuickList list)
		{
			PropertyCollection properties = new PropertyCollection();

			// Numbered, Interval and KeepSolid keep their current values when absent.
			list.Numbered = GetAttribute("Numbered", list.Numbered);
			list.Interval = GetAttribute("Interval", list.Interval);
			list.KeepSolid = GetAttribute("KeepSolid", list.KeepSolid);

			LoadFont("Font", properties, Utils.Converter.Split(GetAttribute("Font", null)));
			LoadFont("Font", "Font", properties);
			LoadBrush("Brush", properties, Utils.Converter.Split(GetAttribute("Brush", null)));
			LoadBrush("Brush", "Brush", properties);
			LoadMargins("Margins", properties, Utils.Converter.Split(GetAttribute("Margins", null)));
			LoadMargins("Margins", "Margins", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					if (!Next())
						return;

					if (_quickListSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickListSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadFont("Font", "", properties); break; // Font
									case 3: LoadBrush("Brush", "", properties); break; // Brush
									case 4: LoadMargins("Margins", "", properties); break; // Margins
									// Each Item adds a list item with its Content attribute, null
									// when absent, in document order, then reads that item's keep
									// flags.
									case 5: LoadQuickListItem(list.AddItem(GetAttribute("Content", null))); break; // Item
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // QuickList
								}
								break;
						}
					}
				}
			}

			// End
			Font font = GetFont("Font", properties);
			Brush brush = GetBrush("Brush", properties);
			Margins margins = GetMargins("Margins", properties);

			// Font, brush and margins overwrite the list's own only when the Get* helpers return
			// an object. The same pattern holds for the table and cell loaders below.
			if (font != null)
				list.Font = font;

			if (brush != null)
				list.Brush = brush;

			if (margins != null)
				list.Margins = margins;
		}
		/// <summary>
		/// Reads attributes only and doesn't move the reader. The list's loop carries on from the
		/// item element, and the item's end tag, symbol 5, falls through the EndElement switch.
		/// </summary>
		private void LoadQuickListItem(IQuickListItem item)
		{
			item.KeepSolid = GetAttribute("KeepSolid", item.KeepSolid);
			item.KeepWithNext = GetAttribute("KeepWithNext", item.KeepWithNext);
		}
		private void LoadQuickTable(IQuickTable table)
		{
			// KeepSolid and Stretch keep their current values when absent.
			table.KeepSolid = GetAttribute("KeepSolid", table.KeepSolid);
			table.Stretch = GetAttribute("Stretch", table.Stretch);

			PropertyCollection properties = new PropertyCollection();

			// Borders, margins, paddings and background each build up from a compact attribute,
			// then dotted attributes, then child elements, before being applied at the end.
			LoadBorders("Borders", properties, Utils.Converter.Split(GetAttribute("Borders", null)));
			LoadBorders("Borders", "Borders", properties);
			LoadMargins("Margins", properties, Utils.Converter.Split(GetAttribute("Margins", null)));
			LoadMargins("Margins", "Margins", properties);
			LoadPaddings("Paddings", properties, Utils.Converter.Split(GetAttribute("Paddings", null)));
			LoadPaddings("Paddings", "Paddings", properties);
			LoadBackground("Background", properties, Utils.Converter.Split(GetAttribute("Background", null)));
			LoadBackground("Background", "Background", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					if (!Next())
						return;

					if (_quickTableSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickTableSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									// Header, footer and divider are loaded into the table's
									// existing objects rather than newly created ones.
									case 2: LoadQuickTableHeader(table.Header); break; // Header
									case 3: LoadQuickTableFooter(table.Footer); break; // Footer
									case 4: LoadQuickTableDivider(table.Divider); break; // Divider
									case 5: LoadBorders("Borders", "", properties); break; // Borders
									case 6: LoadMargins("Margins", "", properties); break; // Margins
									case 7: LoadPaddings("Paddings", "", properties); break; // Paddings
									case 8: LoadBackground("Background", "", properties); break; // Background
									// Each Column element appends a column whose width comes from
									// its Width attribute, 0 when absent. Columns are added in
									// document order.
									case 9: table.AddColumn(GetAttribute("Width", 0f)); break; // Column
									case 10: LoadQuickTableRow(table.AddRow()); break; // Row
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // QuickTable
								}
								break;
						}
					}
				}
			}

			// End
			Borders borders = GetBorders("Borders", properties);
			Margins margins = GetMargins("Margins", properties);
			Paddings paddings = GetPaddings("Paddings", properties);
			Background background = GetBackground("Background", properties);

			if (borders != null)
				table.Borders = borders;

			if (margins != null)
				table.Margins = margins;

			if (paddings != null)
				table.Paddings = paddings;

			if (background != null)
				table.Background = background;
		}
		private void LoadQuickTableContainerCell(IContainerCell cell)
		{
			// ColSpan keeps the cell's current value when absent.
			cell.ColSpan = GetAttribute("ColSpan", cell.ColSpan);

			PropertyCollection properties = new PropertyCollection();

			LoadAlignment("Alignment", properties, Utils.Converter.Split(GetAttribute("Alignment", null)));
			LoadAlignment("Alignment", "Alignment", properties);
			LoadBorders("Borders", properties, Utils.Converter.Split(GetAttribute("Borders", null)));
			LoadBorders("Borders", "Borders", properties);
			LoadMargins("Margins", properties, Utils.Converter.Split(GetAttribute("Margins", null)));
			LoadMargins("Margins", "Margins", properties);
			LoadPaddings("Paddings", properties, Utils.Converter.Split(GetAttribute("Paddings", null)));
			LoadPaddings("Paddings", "Paddings", properties);
			LoadBackground("Background", properties, Utils.Converter.Split(GetAttribute("Background", null)));
			LoadBackground("Background", "Background", properties);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					if (!Next())
						return;

					if (_quickTableContainerCellSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickTableContainerCellSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadAlignment("Alignment", "", properties); break; // Alignment
									case 3: LoadBorders("Borders", "", properties); break; // Borders
									case 4: LoadMargins("Margins", "", properties); break; // Margins
									case 5: LoadPaddings("Paddings", "", properties); break; // Paddings
									case 6: LoadBackground("Background", "", properties); break; // Background
									// A QuickText child adds text from its Content attribute, null
									// when absent.
									case 7: LoadQuickText(cell.AddQuickText(GetAttribute("Content", null))); break; // QuickText
									case 8:
										{
											// QuickImage - Attributes
											string source = GetAttribute("Source", null);
											// The image converter and compressor come from compact
											// space-split attributes. GetImage then combines them
											// with the Source to produce the image.
											ImageConverter imageConverter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
											ImageCompressor imageCompressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
											Graphics.Image quickImage = GetImage(source, imageConverter, imageCompressor);
											LoadQuickImage(cell.AddQuickImage(quickImage));
											break;
										}
									// Nested quick lists and quick tables go back into this file's
									// loaders, so quick tables can nest through container cells.
									case 9: LoadQuickList(cell.AddQuickList()); break;
									case 10: LoadQuickTable(cell.AddQuickTable()); break;
									case 11: LoadText(cell.AddText()); break; // Text
									case 12:
										{
											// Image - Attributes
											string source = GetAttribute("Source", null);
											ImageConverter imageConverter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
											ImageCompressor imageCompressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
											Graphics.Image image = GetImage(source, imageConverter, imageCompressor);
											LoadImage(cell.AddImage(image));
											break;
										}
									case 13: LoadMetafile(cell.AddMetafile(GetMetafile(GetAttribute("Source", null)))); break; // Metafile
									case 14: LoadRule(cell.AddRule()); break; // Rule
									case 15: LoadGap(cell.AddGap()); break; // Gap
									case 16: LoadGroup(cell.AddGroup()); break; // Group
									case 17: LoadChain(cell.AddChain()); break; // Chain
									case 18: LoadBand(cell.AddBand()); break; // Band
									case 19: LoadTable(cell.AddTable()); break; // Table
									case 20: LoadGrid(cell.AddGrid()); break; // Grid
									case 21: LoadFlow(cell.AddFlow()); break; // Flow
									case 22: LoadList(cell.AddList()); break; // List
									case 23: LoadTree(cell.AddTree()); break; // Tree
									case 24: LoadSite(cell.AddSite()); break; // Site
									case 25: LoadCanvas(cell.AddCanvas()); break; // Canvas
									case 26: LoadRotator(cell.AddRotator()); break; // Rotator
									case 27: LoadContainer(cell.AddContainer(GetAttribute("Name", null))); break; // Container
									// The Container attribute names an entry in _containers, which
									// must resolve when this element is reached. Fit defaults to
									// false.
									case 28: LoadCondition(cell.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false))); break; // Condition
									case 29: LoadStretcher(cell.AddStretcher()); break; // Stretcher
									// Dummy and PageBreak carry no attributes and are added
									// directly.
									case 30: cell.AddDummy(); break; // Dummy
									case 31: cell.AddPageBreak(); break; // PageBreak
									case 32: LoadTOC(cell.AddTOC()); break; // TOC
									case 33: LoadIndex(cell.AddIndex()); break; // Index
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									// The cell's own end tag is symbol 1 in this table.
									case 1: active = false; break; // QuickTableCell
								}
								break;
						}
					}
				}
			}

			// End
			ContentAlignment contentAlignment = GetContentAlignment("Alignment", properties);
			Borders borders = GetBorders("Borders", properties);
			Margins margins = GetMargins("Margins", properties);
			Paddings paddings = GetPaddings("Paddings", properties);
			Background background = GetBackground("Background", properties);

			// Each layout object replaces the cell's own only when its Get* helper returned one.
			if (contentAlignment != null)
				cell.Alignment = contentAlignment;

			if (borders != null)
				cell.Borders = borders;

			if (margins != null)
				cell.Margins = margins;

			if (paddings != null)
				cell.Paddings = paddings;

			if (background != null)
				cell.Background = background;
		}
		private void LoadQuickTableDivider(IQuickTableDivider divider)
		{
			// Inner keeps its current value when absent. LoadHeight receives the current height as
			// its fallback.
			divider.Inner = GetAttribute("Inner", divider.Inner);
			divider.Height = LoadHeight(divider.Height);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					// Running out of input returns, leaving any cells added so far in place.
					if (!Next())
						return;

					if (_quickTableDividerSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickTableDividerSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									// Text cells take their Content attribute. Image cells build
									// an image from Source, Converter and Compressor. Container
									// cells are filled by LoadQuickTableContainerCell. Header and
									// footer accept the same three kinds.
									case 2: LoadQuickTableTextCell(divider.AddCell(GetAttribute("Content", null))); break; // TextCell
									case 3:
										{
											// ImageCell - Attributes
											string source = GetAttribute("Source", null);
											ImageConverter imageConverter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
											ImageCompressor imageCompressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
											Graphics.Image image = GetImage(source, imageConverter, imageCompressor);
											LoadQuickTableImageCell(divider.AddCell(image));
											break;
										}
									case 4: LoadQuickTableContainerCell(divider.AddCell()); break; // ContainerCell
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // QuickTableDivider
								}
								break;
						}
					}
				}
			}
		}
		private void LoadQuickTableFooter(IQuickTableFooter footer)
		{
			// Repeat keeps the footer's current value when absent.
			footer.Repeat = GetAttribute("Repeat", footer.Repeat);
			footer.Height = LoadHeight(footer.Height);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					if (!Next())
						return;

					if (_quickTableFooterSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickTableFooterSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									case 2: LoadQuickTableTextCell(footer.AddCell(GetAttribute("Content", null))); break; // TextCell
									case 3:
										{
											// ImageCell - Attributes
											string source = GetAttribute("Source", null);
											ImageConverter imageConverter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
											ImageCompressor imageCompressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
											Graphics.Image image = GetImage(source, imageConverter, imageCompressor);
											LoadQuickTableImageCell(footer.AddCell(image));
											break;
										}
									case 4: LoadQuickTableContainerCell(footer.AddCell()); break; // ContainerCell
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // QuickTableFooter
								}
								break;
						}
					}
				}
			}
		}
		private void LoadQuickTableHeader(IQuickTableHeader header)
		{
			// Repeat keeps the header's current value when absent. The height is read through
			// LoadHeight, as for the footer and divider.
			header.Repeat = GetAttribute("Repeat", header.Repeat);
			header.Height = LoadHeight(header.Height);

			// Elements
			if (!_reader.IsEmptyElement)
			{
				// Elements
				bool active = true;

				while (active)
				{
					if (!Next())
						return;

					if (_quickTableHeaderSymbols.ContainsKey(_reader.Name))
					{
						short symbol = _quickTableHeaderSymbols[_reader.Name];

						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (symbol)
								{
									// Cells are added to the header in document order, one per
									// TextCell, ImageCell or ContainerCell child.
									case 2: LoadQuickTableTextCell(header.AddCell(GetAttribute("Content", null))); break; // TextCell
									case 3:
										{
											// ImageCell - Attributes
											string source = GetAttribute("Source", null);
											ImageConverter imageConverter = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
											ImageCompressor imageCompressor = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
											Graphics.Image image = GetImage(source, imageConverter, imageCompressor);
											LoadQuickTableImageCell(header.AddCell(image));
											break;
										}
									case 4: LoadQuickTableContainerCell(header.AddCell()); break; // ContainerCell
								}
								break;
							case XmlNodeType.EndElement:
								switch (symbol)
								{
									case 1: active = false; break; // QuickTableHeader
								}
								break;
						}
					}
				}
			}
		}
		#endregion // Methods
	}
}
