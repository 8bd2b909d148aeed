/*
 * Reads a report description from XML into the report object model. Attributes and dotted property
 * keys become graphics and layout objects. Read resets every lookup table, then walks the stream
 * with Next and hands each element named Report or Fragment to its loader. The typed GetAttribute
 * helpers read the current element's attributes and fall back to a default when one is absent. The
 * Get* builders take a category prefix and a PropertyCollection and read keys such as
 * "Border.Left.Color"; most return null when none of their keys exist, and fonts, pens, solid
 * brushes, images, metafiles and inline styles are cached so equal descriptions share one
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Utils;
using Image = Infragistics.Documents.Reports.Graphics.Image;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Indents = Infragistics.Documents.Reports.Report.Text.Indents;
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
	internal partial class Reader
	{
		/// <summary>
		/// Keeps the report whose FontLoader, ImageLoader, MetafileLoader and PathResolver decide
		/// how font, image and metafile sources are opened.
		/// </summary>
		public Reader(Report report)
		{
			_report = report;
		}

		/// <summary>
		/// Chains to the report-only constructor, so _report is set before the container is stored.
		/// </summary>
		public Reader(Report report, Container container) : this(report)
		{
			_container = container;
		}

		/// <summary>
		/// Each call builds fresh lookup tables, so linked objects and cached instances from an
		/// earlier Read are not visible to this one. The capacity of 25 only sizes the dictionaries
		/// up front and sets no limit.
		/// </summary>
		public void Read(XmlTextReader reader)
		{
			_reader = reader;
			_resources = new Dictionary<string, byte[]>(25);
			_linkedColors = new Dictionary<string, Color>(25);
			_linkedPens = new Dictionary<string, Pen>(25);
			_linkedBrushes = new Dictionary<string, Brush>(25);
			_linkedFonts = new Dictionary<string, Font>(25);
			_inlineStyles = new Dictionary<ShortStyleHashKey, Style>(25);
			_fonts = new Dictionary<FontHashKey, Font>(25);
			_brushes = new Dictionary<Color, Brush>(25);
			_pens = new Dictionary<Pen.HashKey, Pen>(25);
			_images = new Dictionary<Image.HashKey, Image>(25);
			_metafiles = new Dictionary<string, Metafile>(25);
			_containers = new Dictionary<string, IContainer>(25);
			_styles = new Dictionary<string, Style>(25);			
			_textPatterns = new Dictionary<string, TextPattern>(25);
			_tablePatterns = new Dictionary<string, TablePattern>(25);
			_gridPatterns = new Dictionary<string, GridPattern>(25);
			_flowPatterns = new Dictionary<string, FlowPattern>(25);
			_listPatterns = new Dictionary<string, ListPattern>(25);
			_treePatterns = new Dictionary<string, TreePattern>(25);

			// The loop ends only when Next returns false. Elements named neither Report nor
			// Fragment are passed over, and the two checks are separate ifs rather than an else
			// chain.
			while (true)
			{
				if (!Next())
					return;
				if (_reader.Name == "Report")
					LoadReport();
				if (_reader.Name == "Fragment")
					LoadFragment();
			}
		}

		/// <summary>
		/// Returns true whenever the attribute is present, even with an empty value, because only a
		/// null from XmlTextReader.GetAttribute means absent.
		/// </summary>
		private bool ContainsAttribute(string name)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
				return true;
			return false;
		}

		/// <summary>
		/// Plain string equality against the raw attribute, so passing null as value returns true
		/// exactly when the attribute is missing.
		/// </summary>
		private bool ContainsAttribute(string name, string value)
		{
			if (value == _reader.GetAttribute(name))
				return true;
			return false;
		}

		private string GetAttribute(string name, string defaultValue)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
				return value;
			return defaultValue;
		}

		/// <summary>
		/// Convert.ToInt32 throws FormatException for a present but non-numeric value; the default
		/// is used only when the attribute is absent.
		/// </summary>
		private int GetAttribute(string name, int defaultValue)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
				return Convert.ToInt32(value);
			return defaultValue;
		}
		
		/// <summary>
		/// A present value goes through Converter.ToPoints rather than float parsing, so this
		/// overload applies that converter's rules to every float attribute it reads.
		/// </summary>
		private float GetAttribute(string name, float defaultValue)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
				return Converter.ToPoints(value);
			return defaultValue;
		}

		/// <summary>
		/// Convert.ToBoolean accepts "True" or "False" in any letter case and throws for anything
		/// else, such as "1" or "yes".
		/// </summary>
		private bool GetAttribute(string name, bool defaultValue)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
				return Convert.ToBoolean(value);
			return defaultValue;
		}

		/// <summary>
		/// Parsing uses the shared Converter.DateTimeFormatInfo, so the result does not depend on
		/// the current thread culture.
		/// </summary>
		private DateTime GetAttribute(string name, DateTime defaultValue)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
				return Convert.ToDateTime(value, Converter.DateTimeFormatInfo);
			return defaultValue;
		}

		// Generic so that a null default binds to the string overload: T cannot be inferred from null.
		private T GetAttribute<T>(string name, T defaultValue) where T : Color
		{
			return (T)GetColorAttribute(name, defaultValue);
		}

		/// <summary>
		/// A value starting with '#' first names a linked color, so "#accent" looks up "accent" in
		/// _linkedColors. When no linked color matches, the whole string, '#' included, goes to
		/// Color.Parse, and a null from Parse falls back to defaultValue.
		/// </summary>
		private Color GetColorAttribute(string name, Color defaultValue)
		{
			string value = _reader.GetAttribute(name);
			if (value != null)
			{
				string id;
				if (value[0] == '#')
				{
					id = value.Substring(1);
					if (_linkedColors.ContainsKey(id))
						return _linkedColors[id];
				}
                Color result = Color.Parse(value);
				if (result != null) { return result; }
            }
            
			return defaultValue;
		}

		#region LoadComponents

		/// <summary>
		/// Returns null when GetBrush finds neither an Id nor a Type key under the category, so
		/// callers can tell "not specified" from a real background.
		/// </summary>
		private Background GetBackground(string category, PropertyCollection properties)
		{
			Brush brush = GetBrush(category, properties);
			if (brush != null)
				return new Background(brush);
			return null;
		}

		/// <summary>
		/// A null pen (no Id and no pen keys under the category) yields a null border instead of a
		/// default one.
		/// </summary>
		private Border GetBorder(string category, PropertyCollection properties)
		{
			Pen pen = GetPen(category, properties);
			if (pen != null)
				return new Border(pen);
			return null;
		}

		/// <summary>
		/// Each side is read under its own sub-prefix. For category "Borders", the left pen comes
		/// from keys such as "Borders.Left.Color" and the corners from
		/// "Borders.Corners.TopLeft.Radius". A Borders object is built only if at least one part
		/// exists, and sides that are absent keep whatever the Borders constructor sets.
		/// </summary>
		private Borders GetBorders(string category, PropertyCollection properties)
		{
			category += ".";
			Border left = GetBorder(category + "Left", properties);
			Border right = GetBorder(category + "Right", properties);
			Border top = GetBorder(category + "Top", properties);
			Border bottom = GetBorder(category + "Bottom", properties);
			Corners corners = GetCorners(category + "Corners", properties);

			if (left != null || right != null || top != null || bottom != null || corners != null)
			{
				Borders borders = new Borders();
				if (left != null) borders.Left = left;
				if (right != null) borders.Right = right;
				if (top != null) borders.Top = top;
				if (bottom != null) borders.Bottom = bottom;
				if (corners != null) borders.Corners = corners;
				return borders;
			}
			return null;
		}

		/// <summary>
		/// Unsealed solid brushes are shared per color for the rest of this Read, so every request
		/// for the same color returns the same instance.
		/// </summary>
		private Brush GetBrush(Color color)
		{
			if (_brushes.ContainsKey(color))
			{
				return _brushes[color];
			}
			else
			{
				SolidColorBrush brush = new SolidColorBrush(color);
				_brushes.Add(color, brush);
				return brush;
			}
		}

		/// <summary>
		/// An Id key wins over every other key and returns the brush registered in _linkedBrushes.
		/// Otherwise the Type key selects the kind of brush. Without either key the result is null.
		/// </summary>
		private Brush GetBrush(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Id"))
			{
				string id = properties.GetValue(category + "Id",(string)null);
				return _linkedBrushes[id];
			}

			if (properties.ContainsKey(category + "Type"))
			{
				string type = properties.GetValue(category + "Type", "SolidColor");
				bool seal = properties.GetValue(category + "Sealed", false);

				// Enum.Parse is called with ignoreCase false, so the type name must match a
				// BrushType member exactly; an unknown name throws ArgumentException.
				switch ((BrushType)Enum.Parse(typeof(BrushType), type, false))
				{
					case BrushType.SolidColor:
						{
							Color color = properties.GetValue(category + "Color", Colors.Black);

							Brush brush = null;
							// For a sealed solid brush, the predefined brush registered under the
							// color's name is tried first. When that gives null, the cached
							// per-color brush from GetBrush(Color) is returned instead.
							if (seal)
								brush = Brushes.GetBrush(color.Name);

							return brush ?? GetBrush(color);
						}
					case BrushType.Hatch:
						{
							// The hatch style name is parsed case-sensitively into
							// System.Drawing's HatchStyle, with "Cross" used when no Style key
							// exists.
							System.Drawing.Drawing2D.HatchStyle hatchStyle = (System.Drawing.Drawing2D.HatchStyle) Enum.Parse(typeof (System.Drawing.Drawing2D.HatchStyle),
																			properties.GetValue(category + "Style", "Cross"), false);
							Color foreColor = properties.GetValue(category + "ForeColor", Colors.Black);
							Color backColor = properties.GetValue(category + "BackColor", Colors.Black);
							HatchBrush brush = new HatchBrush(hatchStyle, foreColor, backColor);
							if (seal)
								brush.Seal();
							return brush;
						}
					case BrushType.LinearGradient:
						{
							float angle = properties.GetValue(category + "Angle", 0f);
							// A stored ColorBlend takes priority. The StartColor and EndColor keys
							// are read only when no blend is present.
							ColorBlend blend = (ColorBlend) properties.GetValue(category + "Blend", (object)null);

							if (blend == null)
							{
								Color startColor = properties.GetValue(category + "StartColor", Colors.Black);
								Color endColor = properties.GetValue(category + "EndColor", Colors.Black);
								LinearGradientBrush brush = new LinearGradientBrush(startColor, endColor, angle);
								if (seal)
									brush.Seal();
								return brush;
							}
							else
							{
								LinearGradientBrush brush = new LinearGradientBrush(blend, angle);
								if (seal)
									brush.Seal();
								return brush;
							}
						}
					// The direct form needs a blend. When the Blend key is missing, the case
					// breaks out of the switch and the method returns null.
					case BrushType.LinearGradientDirect:
						{
							ColorBlend blend = (ColorBlend) properties.GetValue(category + "Blend", (object)null);
							if (blend != null)
							{
								// GetRectangle and GetMatrix never return null: missing keys give
								// a zero rectangle and the identity matrix.
								Rectangle rectangle = GetRectangle(category + "Rectangle", properties);
								Matrix matrix = GetMatrix(category + "Transform", properties);
								LinearGradientDirectBrush brush = new LinearGradientDirectBrush(blend, rectangle,
																								matrix);
								if (seal)
									brush.Seal();
								return brush;
							}
						}
						break;
					// Center and Focus default to (0,0) when their X and Y keys are absent. Both
					// radii default to 0.5, and they are applied after construction for either
					// blend path.
					case BrushType.RadialGradient:
						{
							bool circular = properties.GetValue(category + "Circular", false);
							float angle = properties.GetValue(category + "Angle", 0f);
							ColorBlend blend = (ColorBlend) properties.GetValue(category + "Blend", (object)null);
							RadialGradientBrush brush;
							if (blend == null)
							{
								Color startColor = properties.GetValue(category + "StartColor", Colors.Black);
								Color endColor = properties.GetValue(category + "EndColor", Colors.Black);
								brush = new RadialGradientBrush(startColor, endColor, angle);
							}
							else
							{
								brush = new RadialGradientBrush(blend, angle);
							}
							brush.Center = GetPoint(category + "Center", properties);
							brush.RadiusX = properties.GetValue(category + "RadiusX", 0.5f);
							brush.RadiusY = properties.GetValue(category + "RadiusY", 0.5f);
							brush.Focus = GetPoint(category + "Focus", properties);
							brush.Circular = circular;
							if (seal)
								brush.Seal();
							return brush;
						}
					// Like the linear direct case, a missing Blend key falls through to the final
					// return null.
					case BrushType.RadialGradientDirect:
						{
							ColorBlend blend = (ColorBlend) properties.GetValue(category + "Blend", (object)null);
							if (blend != null)
							{
								Point center = GetPoint(category + "Center", properties);
								float radiusX = properties.GetValue(category + "RadiusX", 0.5f);
								float radiusY = properties.GetValue(category + "RadiusY", 0.5f);
								Point focus = GetPoint(category + "Focus", properties);
								Matrix matrix = GetMatrix(category + "Transform", properties);
								RadialGradientDirectBrush brush = new RadialGradientDirectBrush(blend, center, radiusX,
																								radiusY, focus, matrix);
								bool circular = properties.GetValue(category + "Circular", false);
								brush.Circular = circular;
								if (seal)
									brush.Seal();
								return brush;
							}
						}
						break;
					// The Converter and Compressor values are split by Converter.Split before
					// loading. The image is then fetched through GetImage, so identical source,
					// converter and compressor reuse one Image. Scale defaults to 1 and angle and
					// offsets default to 0.
					case BrushType.Texture:
						{
							string source = properties.GetValue(category + "Source", (string)null);
							ImageConverter converter =
								LoadImageConverter(
									Converter.Split(properties.GetValue(category + "Converter", (string)null)));
							ImageCompressor compressor =
								LoadImageCompressor(Converter.Split(properties.GetValue(category + "Compressor", (string)null)));
							Image image = GetImage(source, converter, compressor);
							float angle = properties.GetValue(category + "Angle", 0f);
							float scaleX = properties.GetValue(category + "ScaleX", 1f);
							float scaleY = properties.GetValue(category + "ScaleY", 1f);
							float offsetX = properties.GetValue(category + "OffsetX", 0f);
							float offsetY = properties.GetValue(category + "OffsetY", 0f);
							TextureBrush brush = new TextureBrush(image, angle, scaleX, scaleY, offsetX, offsetY);
							if (seal)
								brush.Seal();
							return brush;
						}
					// Shares the image lookup with the Texture case but takes its placement from a
					// Transform matrix instead of angle, scale and offset keys.
					case BrushType.TextureDirect:
						{
							string source = properties.GetValue(category + "Source", (string)null);
							ImageConverter converter =
								LoadImageConverter(
									Converter.Split(properties.GetValue(category + "Converter", (string)null)));
							ImageCompressor compressor =
								LoadImageCompressor(Converter.Split(properties.GetValue(category + "Compressor", (string)null)));
							Image image = GetImage(source, converter, compressor);
							Matrix matrix = GetMatrix(category + "Transform", properties);
							TextureDirectBrush brush = new TextureDirectBrush(image, matrix);
							if (seal)
								brush.Seal();
							return brush;
						}
				}
			}
            
			return null;
		}

        /// <summary>
        /// Either key alone is enough to build an alignment; the missing one defaults to Left
        /// horizontally or Top vertically. Names are parsed case-sensitively.
        /// </summary>
        private static ContentAlignment GetContentAlignment(string category, PropertyCollection properties)
        {
            category += ".";

            if (properties.ContainsKey(category + "Horizontal") ||
                properties.ContainsKey(category + "Vertical"))
            {
                Alignment horizontal =
                    (Alignment)
                    Enum.Parse(typeof(Alignment), properties.GetValue(category + "Horizontal",
                                                                      "Left"), false);
                Alignment vertical =
                    (Alignment)Enum.Parse(typeof(Alignment), properties.GetValue(category + "Vertical",
                                                                    "Top"), false);
                return new ContentAlignment(horizontal, vertical);
            }
            return null;
        }

		/// <summary>
		/// A corner exists if it has a pen or a Radius key. With only a radius, the pen defaults to
		/// Pens.Black; with only a pen, the radius defaults to 0. The pen lookup uses the category
		/// before the dot is appended, because GetPen adds its own dot.
		/// </summary>
		private Corner GetCorner(string category, PropertyCollection properties)
		{
			Pen pen = GetPen(category, properties);

			category += ".";
			if (pen == null && !properties.ContainsKey(category + "Radius"))
			{
				return null;
			}

			if (pen == null)
				pen = Pens.Black;
            
			float radius = properties.GetValue(category + "Radius", 0f);
			return new Corner(pen, radius);
		}

		/// <summary>
		/// Corner keys nest one level below the category, for example
		/// "Borders.Corners.BottomRight.Color". Corners that are absent are left at the Corners
		/// constructor's values.
		/// </summary>
		private Corners GetCorners(string category, PropertyCollection properties)
		{
			category += ".";
			Corner topLeft = GetCorner(category + "TopLeft", properties);
			Corner topRight = GetCorner(category + "TopRight", properties);
			Corner bottomLeft = GetCorner(category + "BottomLeft", properties);
			Corner bottomRight = GetCorner(category + "BottomRight", properties);

			if (topLeft != null || topRight != null || bottomLeft != null || bottomRight != null)
			{
				Corners corners = new Corners();
				if (topLeft != null) corners.TopLeft = topLeft;
				if (topRight != null) corners.TopRight = topRight;
				if (bottomLeft != null) corners.BottomLeft = bottomLeft;
				if (bottomRight != null) corners.BottomRight = bottomRight;
				return corners;
			}
			return null;
		}

		/// <summary>
		/// An Id key returns the linked font directly, and none of the Embed, Subset,
		/// EnableCIDFontRendering or Sealed keys below are applied to it. Otherwise the style flags
		/// are combined bit by bit: Bold and Underline set gives FontStyle.Bold |
		/// FontStyle.Underline on top of Regular.
		/// </summary>
		private Font GetFont(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Id"))
			{
				string id = properties.GetValue(category + "Id", (string)null);
				return _linkedFonts[id];
			}

			string source = properties.GetValue(category + "Source", (string)null);
			string name = properties.GetValue(category + "Name", "Arial");
			float size = properties.GetValue(category + "Size", 12f);

			FontStyle style = FontStyle.Regular;
			if (properties.GetValue(category + "Bold", false)) style |= FontStyle.Bold;
			if (properties.GetValue(category + "Italic", false)) style |= FontStyle.Italic;
			if (properties.GetValue(category + "Strikeout", false)) style |= FontStyle.Strikeout;
			if (properties.GetValue(category + "DoubleStrikeout", false)) style |= FontStyle.DoubleStrikeout;
			if (properties.GetValue(category + "Underline", false)) style |= FontStyle.Underline;
			if (properties.GetValue(category + "DoubleUnderline", false)) style |= FontStyle.DoubleUnderline;

			// The font may come from the shared cache, so the preference changes and sealing below
			// act on the instance every other matching request receives.
			Font font = GetFont(name, size, style, source);

			if (properties.ContainsKey(category + "Embed"))
				font.Preferences.Embed = properties.GetValue(category + "Embed", false);

			if (properties.ContainsKey(category + "Subset"))
				font.Preferences.Subset = properties.GetValue(category + "Subset", false);

			if (properties.ContainsKey(category + "EnableCIDFontRendering"))
				font.Preferences.EnableCIDFontRendering = properties.GetValue(category + "EnableCIDFontRendering", false);

			bool seal = properties.GetValue(category + "Sealed", false);
			if (seal)
				font.Seal();

			return font;
		}

		/// <summary>
		/// The cache key holds only name, size and style. A later request that matches these but
		/// names a different source gets the font built for the first source.
		/// </summary>
		private Font GetFont(string name, float size, FontStyle style, string source)
		{
			FontHashKey key = new FontHashKey(name, size, style);

			if (_fonts.ContainsKey(key))
			{
				return _fonts[key];
			}
			else
			{
				Font font;

				if (source != null)
				{
					// Source rules: "#id" reads embedded bytes from _resources. "Loader:x" hands
					// "x" to the report's FontLoader, because the 7-character prefix is removed.
					// Anything else is a path, resolved through PathResolver when the report has
					// one.
					if (source[0] == '#')
					{
						font = new Font(name, size, style, _resources[source.Substring(1)]);
					}
					else
					{
						if (_report.FontLoader != null && source.StartsWith("Loader:"))
						{
							// The loader's result replaces the name, size and style read from the
							// properties, yet it is still cached under that key.
							font = _report.FontLoader.Load(source.Substring(7));
						}
						else
						{
							if(_report.PathResolver != null)
								font = new Font(name, size, style, _report.PathResolver.Resolve(source));
							else
								font = new Font(name, size, style, source);
						}
					}
				}
				else
				{
					font = new Font(name, size, style);
				}

				_fonts.Add(key, font);
				return font;
			}
		}

		/// <summary>
		/// Either side present is enough; a missing side is 0. Only "Margins.Left" set to 10 gives
		/// left 10 and right 0.
		/// </summary>
		private static HorizontalMargins GetHorizontalMargins(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Left") ||
				properties.ContainsKey(category + "Right"))
			{
				float left = properties.GetValue(category + "Left", 0f);
				float right = properties.GetValue(category + "Right", 0f);
				return new HorizontalMargins(left, right);
			}
			return null;
		}

		/// <summary>
		/// Images are cached by source together with converter and compressor, so one file with two
		/// compressors gives two Image objects.
		/// </summary>
		private Image GetImage(string source, ImageConverter converter, ImageCompressor compressor)
		{
			Image.HashKey key = new Image.HashKey(source, converter, compressor);

			if (_images.ContainsKey(key))
			{
				return _images[key];
			} 
			else
			{
				Image image;
                // Sources follow the same "#id", "Loader:" and path rules as fonts, and a loader
                // receives the text after the 7-character prefix.
                if(source[0] == '#')
				{
					image = new Image(new MemoryStream(_resources[source.Substring(1)]));
				}
				else
				{
					if (_report.ImageLoader != null && source.StartsWith("Loader:"))
					{
						image = _report.ImageLoader.Load(source.Substring(7));
					}					
					else
					{
						if (_report.PathResolver != null)
							image = new Image(_report.PathResolver.Resolve(source));
						else
							image = new Image(source);
					}
				}
                
				// Converter and compressor are set on every new image, loader-produced ones
				// included, before it is cached.
				image.Preferences.Converter = converter;
				image.Preferences.Compressor = compressor;
				_images.Add(key, image);
				return image;
			}
		}

		/// <summary>
		/// Any of the four sides triggers construction, and the sides not given are 0.
		/// </summary>
		private static Indents GetIndents(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Left") ||
				properties.ContainsKey(category + "Right") ||
				properties.ContainsKey(category + "Top") ||
				properties.ContainsKey(category + "Bottom"))
			{
				float left = properties.GetValue(category + "Left", 0f);
				float right = properties.GetValue(category + "Right", 0f);
				float top = properties.GetValue(category + "Top", 0f);
				float bottom = properties.GetValue(category + "Bottom", 0f);
				return new Indents(left, right, top, bottom);
			}
			return null;
		}

		/// <summary>
		/// A Bullets object is built when any of the seven keys is present. Type defaults to
		/// BlackCircle, and the style id goes through GetStyle, which falls back to the default
		/// text style. The remaining settings keep the values the Bullets constructor chose unless
		/// a key overrides them.
		/// </summary>
		private Bullets GetListBullets(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Type") ||
				properties.ContainsKey(category + "Style") ||
				properties.ContainsKey(category + "Template") ||
				properties.ContainsKey(category + "Glyph") ||
				properties.ContainsKey(category + "Indent") ||
				properties.ContainsKey(category + "OffsetX") ||
				properties.ContainsKey(category + "OffsetY"))
			{
				BulletType type =
					(BulletType)
					Enum.Parse(typeof (BulletType), properties.GetValue(category + "Type", "BlackCircle"), false);
				Style style = GetStyle(properties.GetValue(category + "Style", (string)null));
				Bullets bullets = new Bullets(type, style);
				bullets.Template = properties.GetValue(category + "Template", bullets.Template);
				bullets.Glyph = properties.GetValue(category + "Glyph", bullets.Glyph);
				bullets.Indent = properties.GetValue(category + "Indent", bullets.Indent);
				bullets.OffsetX = properties.GetValue(category + "OffsetX", bullets.OffsetX);
				bullets.OffsetY = properties.GetValue(category + "OffsetY", bullets.OffsetY);
				return bullets;
			}
			return null;
		}

		/// <summary>
		/// Always returns a matrix. With no keys it is the identity (M11 = M22 = 1, everything else
		/// 0), so it can be passed to direct brushes unconditionally.
		/// </summary>
		private static Matrix GetMatrix(string category, PropertyCollection properties)
		{
			category += ".";
			float M11 = properties.GetValue(category + "M11", 1f);
			float M12 = properties.GetValue(category + "M12", 0f);
			float M21 = properties.GetValue(category + "M21", 0f);
			float M22 = properties.GetValue(category + "M22", 1f);
			float offsetX = properties.GetValue(category + "OffsetX", 0f);
			float offsetY = properties.GetValue(category + "OffsetY", 0f);
			return new Matrix(M11, M12, M21, M22, offsetX, offsetY);
		}

		/// <summary>
		/// Metafiles are cached by source string alone and follow the same "#id", "Loader:" and
		/// path resolution as images.
		/// </summary>
		private Metafile GetMetafile(string source)
		{
			if (_metafiles.ContainsKey(source))
			{
				return _metafiles[source];
			}
			else
			{
				Metafile metafile;
				if (source[0] == '#')
				{
					metafile = new Metafile(new MemoryStream(_resources[source.Substring(1)]));
				}
				else
				{
					if(_report.MetafileLoader != null && source.StartsWith("Loader:"))
					{
						metafile = _report.MetafileLoader.Load(source.Substring(7));
					}
					else
					{
						if(_report.PathResolver != null)
							metafile = new Metafile(_report.PathResolver.Resolve(source));
						else
							metafile = new Metafile(source);
					}
				}
				
                _metafiles.Add(source, metafile);
				return metafile;
			}
		}

		/// <summary>
		/// Same rule as indents and margins: any side key builds the object and missing sides are
		/// 0.
		/// </summary>
		private static Paddings GetPaddings(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Left") ||
				properties.ContainsKey(category + "Right") ||
				properties.ContainsKey(category + "Top") ||
				properties.ContainsKey(category + "Bottom"))
			{
				float left = properties.GetValue(category + "Left", 0f);
				float right = properties.GetValue(category + "Right", 0f);
				float top = properties.GetValue(category + "Top", 0f);
				float bottom = properties.GetValue(category + "Bottom", 0f);
				return new Paddings(left, right, top, bottom);
			}
			return null;
		}

		/// <summary>
		/// Unlike content and text alignment, a missing side defaults to Right horizontally and
		/// Bottom vertically.
		/// </summary>
		private static PageNumberAlignment GetPageNumberAlignment(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Horizontal") ||
				properties.ContainsKey(category + "Vertical"))
			{
				Alignment horizontal =
					(Alignment)
					Enum.Parse(typeof (Alignment), properties.GetValue(category + "Horizontal", "Right"),
								   false);
				Alignment vertical =
					(Alignment)
					Enum.Parse(typeof (Alignment), properties.GetValue(category + "Vertical", "Bottom"), false);
				return new PageNumberAlignment(horizontal, vertical);
			}
			return null;
		}

		/// <summary>
		/// A single given dimension is paired with the Letter page size for the other.
		/// "PageSize.Width" alone keeps Letter height.
		/// </summary>
		private static PageSize GetPageSize(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Width") ||
				properties.ContainsKey(category + "Height"))
			{
				float width = properties.GetValue(category + "Width", PageSizes.Letter.Width);
				float height = properties.GetValue(category + "Height", PageSizes.Letter.Height);
				return new PageSize(width, height);
			}
			return null;
		}

		/// <summary>
		/// An Id key returns a linked pen. Otherwise any one of the six pen keys builds a pen from
		/// defaults: black, width 1, Solid dash, Flat cap, Miter join and miter limit 10.
		/// </summary>
		private Pen GetPen(string category, PropertyCollection properties)
		{
			category += ".";

			if (properties.ContainsKey(category + "Id"))
			{
				string id = properties.GetValue(category + "Id", (string)null);
				return _linkedPens[id];
			}
			else if (properties.ContainsKey(category + "Color") ||
					 properties.ContainsKey(category + "Width") ||
					 properties.ContainsKey(category + "Style") ||
					 properties.ContainsKey(category + "Cap") ||
					 properties.ContainsKey(category + "Join") ||
					 properties.ContainsKey(category + "MiterLimit"))
			{
				Color color = properties.GetValue(category + "Color", Colors.Black);
				float width = properties.GetValue(category + "Width", 1f);
				DashStyle style =
					(DashStyle)
					Enum.Parse(typeof(DashStyle), properties.GetValue(category + "Style", "Solid"), false);
				LineCap cap = (LineCap)Enum.Parse(typeof(LineCap), properties.GetValue(category + "Cap", "Flat"), false);
				LineJoin join =
					(LineJoin)
					Enum.Parse(typeof(LineJoin), properties.GetValue(category + "Join", "Miter"), false);
				float miterLimit = properties.GetValue(category + "MiterLimit", 10f);
				// The pen comes from the per-Read cache, so sealing here seals the instance shared
				// by every equal description.
				Pen pen = GetPen(color, width, style, cap, join, miterLimit);
				bool seal = properties.GetValue(category + "Sealed", false);
				if (seal)
					pen.Seal();
				return pen;
			}
			return null;
		}

		/// <summary>
		/// All six drawing parameters make up the cache key, so pens that differ only in miter
		/// limit remain separate objects.
		/// </summary>
		private Pen GetPen(Color color, float width, DashStyle style, 
						   LineCap cap, LineJoin join, float miterLimit)
		{
			Pen.HashKey key = new Pen.HashKey(color, width, style, cap, join, miterLimit);
			if (_pens.ContainsKey(key))
			{
				return _pens[key];
			}
			else
			{
				Pen pen = new Pen(color, width, style, cap, join, miterLimit);
				_pens.Add(key, pen);
				return pen;
			}
		}

		/// <summary>
		/// Missing coordinates are 0, and a point is always returned even when neither key exists.
		/// </summary>
		private static Point GetPoint(string category, PropertyCollection properties)
		{
			category += ".";
			float x = properties.GetValue(category + "X", 0f);
			float y = properties.GetValue(category + "Y", 0f);
			return new Point(x, y);
		}

		private static Rectangle GetRectangle(string category, PropertyCollection properties)
		{
			category += ".";
			float x = properties.GetValue(category + "X", 0f);
			float y = properties.GetValue(category + "Y", 0f);
			float width = properties.GetValue(category + "Width", 0f);
			float height = properties.GetValue(category + "Height", 0f);
			return new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// Any side key present builds margins, and the others become 0.
		/// </summary>
		private static Margins GetMargins(string category, PropertyCollection properties)
		{
			category += ".";
			if (properties.ContainsKey(category + "Left") ||
				properties.ContainsKey(category + "Right") ||
				properties.ContainsKey(category + "Top") ||
				properties.ContainsKey(category + "Bottom"))
			{
				float left = properties.GetValue(category + "Left", 0f);
				float right = properties.GetValue(category + "Right", 0f);
				float top = properties.GetValue(category + "Top", 0f);
				float bottom = properties.GetValue(category + "Bottom", 0f);
				return new Margins(left, right, top, bottom);
			}
			return null;
		}

		/// <summary>
		/// A null or unregistered id falls back to Text.Text.DefaultStyle rather than null, so
		/// callers always get a usable style.
		/// </summary>
		private Style GetStyle(string id)
		{
			if (id != null && _styles.ContainsKey(id))
				return _styles[id];
			else
				return Text.Text.DefaultStyle;
		}

		/// <summary>
		/// Styles given inline are shared per font and brush pair for the rest of the Read.
		/// </summary>
		private Style GetStyle(Font font, Brush brush)
		{
			ShortStyleHashKey key = new ShortStyleHashKey(font, brush);
			if (_inlineStyles.ContainsKey(key))
			{
				return _inlineStyles[key];
			}
			else
			{
				Style style = new Style(font, brush);
				_inlineStyles.Add(key, style);
				return style;
			}
		}

		/// <summary>
		/// Mirrors GetContentAlignment: either key builds it, with Left and Top as defaults and
		/// case-sensitive names.
		/// </summary>
		private static TextAlignment GetTextAlignment(string category, PropertyCollection properties)
		{
			category += ".";

			if (properties.ContainsKey(category + "Horizontal") ||
				properties.ContainsKey(category + "Vertical"))
			{
				Alignment horizontal =
					(Alignment)
					Enum.Parse(typeof (Alignment), properties.GetValue(category + "Horizontal",
																	   "Left"), false);
				Alignment vertical =
					(Alignment)Enum.Parse(typeof(Alignment), properties.GetValue(category + "Vertical",
																	"Top"), false);
				return new TextAlignment(horizontal, vertical);
			}
			return null;
		}
		#endregion LoadComponents   
	}
}
