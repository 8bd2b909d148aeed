/*
 * Reads parts of an XML report description into the report model: bold text runs, bookmark levels,
 * border settings and named brushes. Every loader works on the shared _reader, which must sit on
 * the loader's start element when it is called. A loader returns at once for an empty element.
 * Otherwise it steps through child nodes, looks up each node name in a per-section symbol table to
 * get a numeric code, and returns at the end tag whose code is 1. Border and brush settings go
 * into a PropertyCollection under dotted keys built from a category prefix; the compact attribute
 * strings are applied first, then single attributes, then child elements. Brushes loaded with an
 * Id are kept in _linkedBrushes, where later brush values written as '#' plus that Id can refer to
 * them.
 */
using System;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    internal partial class Reader
    {
        #region Texts

        /// <summary>
        /// Adds the content of a bold element to text, using a bold variant of the incoming style;
        /// the caller's style object is left unchanged because only the local parameter is
        /// reassigned.
        /// </summary>
        private void LoadBoldText(IText text, Text.Style style, Text.Hyperlink hyperlink)
        {
            // The font and brush are read before style is reassigned, because the new style is
            // built from them.
            Font baseFont = style.Font;
            Brush defaultBrush = style.Brush;

            // OR-ing in FontStyle.Bold keeps any italic or underline flags already in the base
            // style; for example, an italic font becomes bold italic at the same name and size.
            style = GetStyle(GetFont(baseFont.Name, baseFont.Size, baseFont.Style | FontStyle.Bold, null), defaultBrush);

            // A self-closing element has no content and no end tag, so the loop below would
            // otherwise read past it looking for its end.
            if (_reader.IsEmptyElement)
                return;

            // This loop calls _reader.Read directly rather than Next, so text and whitespace nodes
            // reach the switch and are kept as content.
            while (!_reader.EOF)
            {
                _reader.Read();

                switch (_reader.NodeType)
                {
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:
                        // Whitespace is added as content too, so spaces between nested formatting
                        // elements are not lost.
                        text.AddContent(_reader.Value, style, hyperlink);
                        break;

                    // Nested formatting elements get the bold style as their base, so their
                    // effects stack, for example bold plus italic; the hyperlink is passed down
                    // unchanged, and element names not in the table are skipped.
                    case XmlNodeType.Element:
                        if (_boldTextSymbols.ContainsKey(_reader.Name))
                        {
                            switch (_boldTextSymbols[_reader.Name])
                            {
                                case 2: LoadItalicText(text, style, hyperlink); break;
                                case 3: LoadUnderlinedText(text, style, hyperlink); break;
                                case 4: LoadAllCapsText(text, style, hyperlink); break;
                                case 5: LoadSmallCapsText(text, style, hyperlink); break;
                                case 6:
                                    LoadTextInjector(text, style, hyperlink);
                                    break;
                            }
                        }
                        break;

                    // Only the end tag with code 1 ends this run; end tags of nested elements are
                    // consumed by their own loaders, and any other end tags are ignored.
                    case XmlNodeType.EndElement:
                        if (_boldTextSymbols.ContainsKey(_reader.Name) && _boldTextSymbols[_reader.Name] == 1)
                            return;
                        break;
                }
            }
        }

        #endregion // Texts 

        #region Bookmarks

        /// <summary>
        /// Reads the bookmarks section, adding one bookmark level to the report for each child
        /// element whose code is 2.
        /// </summary>
        private void LoadBookmarks()
        {
            if (_reader.IsEmptyElement)
                return;

            // Next advances the shared reader; nodes whose names are not in _bookmarksSymbols are
            // skipped without effect.
            while (Next())
            {
                if (_bookmarksSymbols.ContainsKey(_reader.Name))
                {
                    short level = _bookmarksSymbols[_reader.Name];

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // A missing Opened attribute counts as false, so the new level starts
                            // closed.
                            if (level == 2)
                                _report.Bookmarks.AddLevel(GetAttribute("Opened", false));
                            break;

                        case XmlNodeType.EndElement:
                            // Code 1 marks the end tag of the bookmarks element itself, which ends
                            // the section.
                            if (level == 1) return;
                            break;
                    }
                }
            }
        }

        #endregion // Bookmarks

        #region Borders

        /// <summary>
        /// A border is stored the same way as a pen, so both overloads pass straight to LoadPen
        /// with the border's category.
        /// </summary>
        private void LoadBorder(string category, PropertyCollection properties, string[] values)
        {
            LoadPen(category, properties, values);
        }

        private void LoadBorder(string category, string path, PropertyCollection properties)
        {
            LoadPen(category, path, properties);
        }

        /// <summary>
        /// Applies one compact border value list to all four sides; a null or empty list leaves the
        /// collection unchanged.
        /// </summary>
        private void LoadBorders(string category, PropertyCollection properties, string[] values)
        {
            if (values == null || values.Length == 0)
                return;

            // The dot makes the side keys nested under the category; for example, category
            // "Border" gives "Border.Left", "Border.Right", "Border.Top" and "Border.Bottom".
            category += ".";

            LoadBorder(category + "Left", properties, values);
            LoadBorder(category + "Right", properties, values);
            LoadBorder(category + "Top", properties, values);
            LoadBorder(category + "Bottom", properties, values);
            // Only a four-value list is also passed on to the corners.
            if (values.Length == 4)
                LoadCorners(category + "Corners", properties, values);
        }

        /// <summary>
        /// Gathers all border settings for category from the current element's attributes (prefixed
        /// with path) and, at top level, from its child elements.
        /// </summary>
        private void LoadBorders(string category, string path, PropertyCollection properties)
        {
            category += ".";

            LoadBorder(category + "Left", path, properties);
            LoadBorder(category + "Right", path, properties);
            LoadBorder(category + "Top", path, properties);
            LoadBorder(category + "Bottom", path, properties);

            // An empty path means plain attribute names on the current element; a non-empty one
            // becomes a dotted prefix for every attribute name below.
            if (path.Length > 0)
                path += ".";

            // Horizontal and vertical inner borders are read first as a compact split value and
            // then as separate prefixed attributes.
            LoadHorizontalBorders(category, properties, Converter.Split(GetAttribute(path + "Horizontal", (string)null)));
            LoadHorizontalBorders(category, path + "Horizontal", properties);
            LoadVerticalBorders(category, properties, Converter.Split(GetAttribute(path + "Vertical", (string)null)));
            LoadVerticalBorders(category, path + "Vertical", properties);

            // Each side is read after the general settings above, so a side given in its own right
            // is applied last for that side.
            LoadBorder(category + "Left", properties, Converter.Split(GetAttribute(path + "Left", (string)null)));
            LoadBorder(category + "Left", path + "Left", properties);
            LoadBorder(category + "Right", properties, Converter.Split(GetAttribute(path + "Right", (string)null)));
            LoadBorder(category + "Right", path + "Right", properties);
            LoadBorder(category + "Top", properties, Converter.Split(GetAttribute(path + "Top", (string)null)));
            LoadBorder(category + "Top", path + "Top", properties);
            LoadBorder(category + "Bottom", properties, Converter.Split(GetAttribute(path + "Bottom", (string)null)));
            LoadBorder(category + "Bottom", path + "Bottom", properties);

            // Corners follow the same two-step pattern: compact value first, then the prefixed
            // attributes.
            LoadCorners(category + "Corners", properties, Converter.Split(GetAttribute(path + "Corners", (string)null)));
            LoadCorners(category + "Corners", path + "Corners", properties);

            // Child elements are read only for a top-level call; a prefixed call reads attributes
            // off a parent element, whose children belong to that parent's loader.
            if (!_reader.IsEmptyElement && path.Length == 0)
            {
                while (Next())
                {
                    if (_bordersSymbols.ContainsKey(_reader.Name))
                    {
                        short level = _bordersSymbols[_reader.Name];

                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (level)
                                {
                                    case 2: LoadHorizontalBorders(category, path, properties); break;
                                    case 3: LoadVerticalBorders(category, path, properties); break;
                                    case 4: LoadBorder(category + "Left", path, properties); break;
                                    case 5: LoadBorder(category + "Right", path, properties); break;
                                    case 6: LoadBorder(category + "Top", path, properties); break;
                                    case 7: LoadBorder(category + "Bottom", path, properties); break;
                                    case 8: LoadCorners(category + "Corners", path, properties); break;
                                }
                                break;

                            case XmlNodeType.EndElement:
                                if (level == 1) return;
                                break;
                        }
                    }
                }
            }
        }

        #endregion // Borders

        #region Brushes

        /// <summary>
        /// Reads one named brush from the brushes section and stores it in _linkedBrushes under its
        /// Id attribute.
        /// </summary>
        private void LoadBrush()
        {
            string id = GetAttribute("Id", (string)null);

            // An Id that is missing, empty or already used throws ArgumentException, so each Id
            // maps to exactly one brush.
            if (string.IsNullOrEmpty(id) || _linkedBrushes.ContainsKey(id))
                throw new ArgumentException("Id");

            PropertyCollection properties = new PropertyCollection();
            // An empty path makes LoadBrush read plain attribute names on this element and then
            // its child elements, with keys under "Brush.".
            LoadBrush("Brush", "", properties);

            Brush brush = GetBrush("Brush", properties);
            // When GetBrush returns null, no entry is added, and later '#' references to this Id
            // are not resolved.
            if (brush != null)
                _linkedBrushes.Add(id, brush);
        }

        /// <summary>
        /// Turns a compact brush value list into brush properties; the number of values chooses the
        /// brush type, and lists of other lengths leave the collection unchanged.
        /// </summary>
        private void LoadBrush(string category, PropertyCollection properties, string[] values)
        {
            if (values == null)
                return;

            category += ".";
            // Cases with one or two values break out of the switch early when they resolve to a
            // linked brush; otherwise they produce a solid colour.
            switch (values.Length)
            {
                case 1:
                case 2:
                    {
                        string value = values[0];
                        // A leading '#' names a linked brush; if the name after it is not in
                        // _linkedBrushes, the whole value, '#' included, is parsed as a colour.
                        if (value[0] == '#')
                        {
                            string id = value.Substring(1);
                            if (_linkedBrushes.ContainsKey(id))
                            {
                                properties.SetValue(category + "Id", id);
                                break;
                            }
                        }
                        // For example, {"Red"} gives Type SolidColor with Color Red, and {"Red",
                        // "true"} also stores Sealed as the string "true".
                        properties.SetValue(category + "Type", "SolidColor");
                        properties.SetValue(category + "Color", Color.Parse(value));
                        if (values.Length > 1)
                            properties.SetValue(category + "Sealed", values[1]);
                    }
                    break;
                // Three values mean a linear gradient: start colour, end colour and Sealed, with
                // no Angle key set here.
                case 3:
                    properties.SetValue(category + "Type", "LinearGradient");
                    properties.SetValue(category + "StartColor", Color.Parse(values[0]));
                    properties.SetValue(category + "EndColor", Color.Parse(values[1]));
                    properties.SetValue(category + "Sealed", values[2]);
                    break;
                // With four values, a first value that exactly matches a System.Drawing HatchStyle
                // name chooses a hatch; for example, {"Cross", "Black", "White", "false"} gives a
                // Cross hatch.
                case 4:
                    if (Enum.IsDefined(typeof(System.Drawing.Drawing2D.HatchStyle), values[0]))
                    {
                        properties.SetValue(category + "Type", "Hatch");
                        properties.SetValue(category + "Style", values[0]);
                        properties.SetValue(category + "ForeColor", Color.Parse(values[1]));
                        properties.SetValue(category + "BackColor", Color.Parse(values[2]));
                        properties.SetValue(category + "Sealed", values[3]);
                    }
                    else
                    {
                        // Otherwise the four values are a linear gradient with an angle; for
                        // example, {"Red", "Blue", "45", "false"} sets Angle to 45, parsed with
                        // Converter.NumberFormatInfo.
                        properties.SetValue(category + "Type", "LinearGradient");
                        properties.SetValue(category + "StartColor", Color.Parse(values[0]));
                        properties.SetValue(category + "EndColor", Color.Parse(values[1]));
                        properties.SetValue(category + "Angle", Convert.ToSingle(values[2], Converter.NumberFormatInfo));
                        properties.SetValue(category + "Sealed", values[3]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills brush properties for category from single attributes prefixed with path, then at
        /// top level from child elements; each attribute falls back to the value already in the
        /// collection, so it overrides only what it names.
        /// </summary>
        private void LoadBrush(string category, string path, PropertyCollection properties)
        {
            category += ".";
            // With path "Fill", attributes are read as "Fill.Type", "Fill.Color" and so on; with
            // an empty path they are read as "Type", "Color".
            if (path.Length > 0)
                path += ".";

            // When a linked Id is already set, for example by the compact '#' form, the attribute
            // block is skipped, but child elements are still read below.
            if (!properties.ContainsKey(category + "Id"))
            {
                // The first character of a Reference value is dropped before lookup; a reference
                // to an unknown Id adds nothing.
                string name = GetAttribute(path + "Reference", (string)null);
                if (name != null)
                {
                    string id = name.Substring(1);
                    if (_linkedBrushes.ContainsKey(id))
                        properties.SetValue(category + "Id", id);
                }
                else
                {
                    // The type comes from the Type attribute, then from a type already stored, and
                    // is SolidColor when neither exists.
                    String type = GetAttribute(path + "Type", properties.GetValue(category + "Type", "SolidColor"));
                    // A solid brush with no Color attribute returns at once; the child element
                    // loop is skipped as well, so those properties come only from earlier sources.
                    if (type == "SolidColor" && !ContainsAttribute(path + "Color"))
                        return;

                    properties.SetValue(category + "Type", type);
                    
                    // The type string is matched case-sensitively against BrushType; a name that
                    // does not match makes Enum.Parse throw ArgumentException.
                    switch ((BrushType)Enum.Parse( typeof( BrushType ), type, false ) )
                    {
                        case BrushType.SolidColor:
                            properties.SetValue(category + "Color", GetAttribute(path + "Color", properties.GetValue(category + "Color", Colors.Black)));
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            break;
                        case BrushType.Hatch:
                            properties.SetValue(category + "Style", GetAttribute(path + "Style", properties.GetValue(category + "Style", "Cross")));
                            properties.SetValue(category + "ForeColor", GetAttribute(path + "ForeColor", properties.GetValue(category + "ForeColor", Colors.Black)));
                            properties.SetValue(category + "BackColor", GetAttribute(path + "BackColor", properties.GetValue(category + "BackColor", Colors.Black)));
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            break;
                        case BrushType.LinearGradient:
                            properties.SetValue(category + "StartColor", GetAttribute(path + "StartColor", properties.GetValue(category + "StartColor", Colors.Black)));
                            properties.SetValue(category + "EndColor", GetAttribute(path + "EndColor", properties.GetValue(category + "EndColor", Colors.Black)));
                            properties.SetValue(category + "Angle", GetAttribute(path + "Angle", properties.GetValue(category + "Angle", 0f)));
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            break;
                        case BrushType.LinearGradientDirect:
                            LoadRectangle(category + "Rectangle", properties, Converter.Split(GetAttribute(path + "Rectangle", (string)null)));
                            this.LoadRectangle(category + "Rectangle", path + "Rectangle", properties);
                            LoadMatrix(category + "Transform", properties, Converter.Split(GetAttribute(path + "Transform", (string)null)));
                            this.LoadMatrix(category + "Transform", path + "Transform", properties);
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            break;
                        case BrushType.RadialGradient:
                            properties.SetValue(category + "StartColor", GetAttribute(path + "StartColor", properties.GetValue(category + "StartColor", Colors.Black)));
                            properties.SetValue(category + "EndColor", GetAttribute(path + "EndColor", properties.GetValue(category + "EndColor", Colors.Black)));
                            properties.SetValue(category + "Angle", GetAttribute(path + "Angle", properties.GetValue(category + "Angle", 0f)));
                            // The centre and the focus are first set to (0.5, 0.5), and then the
                            // compact value and the prefixed attributes are read over them.
                            SetPoint(category + "Center", properties, 0.5f, 0.5f);
                            LoadPoint(category + "Center", properties, Converter.Split(GetAttribute(path + "Center", (string)null)));
                            this.LoadPoint(category + "Center", path + "Center", properties);
                            properties.SetValue(category + "RadiusX", GetAttribute(path + "RadiusX", properties.GetValue(category + "RadiusX", 0.5f)));
                            properties.SetValue(category + "RadiusY", GetAttribute(path + "RadiusY", properties.GetValue(category + "RadiusY", 0.5f)));
                            SetPoint(category + "Focus", properties, 0.5f, 0.5f);
                            LoadPoint(category + "Focus", properties, Converter.Split(GetAttribute(path + "Focus", (string)null)));
                            this.LoadPoint(category + "Focus", path + "Focus", properties);
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            properties.SetValue(category + "Circular", GetAttribute(path + "Circular", properties.GetValue(category + "Circular", false)));
                            break;
                        case BrushType.RadialGradientDirect:
                            SetPoint(category + "Center", properties, 0.5f, 0.5f);
                            LoadPoint(category + "Center", properties, Converter.Split(GetAttribute(path + "Center", (string)null)));
                            this.LoadPoint(category + "Center", path + "Center", properties);
                            properties.SetValue(category + "RadiusX", GetAttribute(path + "RadiusX", properties.GetValue(category + "RadiusX", 0.5f)));
                            properties.SetValue(category + "RadiusY", GetAttribute(path + "RadiusY", properties.GetValue(category + "RadiusY", 0.5f)));
                            SetPoint(category + "Focus", properties, 0.5f, 0.5f);
                            LoadPoint(category + "Focus", properties, Converter.Split(GetAttribute(path + "Focus", (string)null)));
                            this.LoadPoint(category + "Focus", path + "Focus", properties);
                            LoadMatrix(category + "Transform", properties, Converter.Split(GetAttribute(path + "Transform", (string)null)));
                            this.LoadMatrix(category + "Transform", path + "Transform", properties);
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            properties.SetValue(category + "Circular", GetAttribute(path + "Circular", properties.GetValue(category + "Circular", false)));
                            break;
                        case BrushType.Texture:
                            properties.SetValue(category + "Source", GetAttribute(path + "Source", properties.GetValue(category + "Source", (string)null)));
                            properties.SetValue(category + "Converter", GetAttribute(path + "Converter", properties.GetValue(category + "Converter", (string)null)));
                            properties.SetValue(category + "Compressor", GetAttribute(path + "Compressor", properties.GetValue(category + "Compressor", (string)null)));
                            properties.SetValue(category + "Angle", GetAttribute(path + "Angle", properties.GetValue(category + "Angle", 0f)));
                            properties.SetValue(category + "ScaleX", GetAttribute(path + "ScaleX", properties.GetValue(category + "ScaleX", 1f)));
                            properties.SetValue(category + "ScaleY", GetAttribute(path + "ScaleY", properties.GetValue(category + "ScaleY", 1f)));
                            properties.SetValue(category + "OffsetX", GetAttribute(path + "OffsetX", properties.GetValue(category + "OffsetX", 0f)));
                            properties.SetValue(category + "OffsetY", GetAttribute(path + "OffsetY", properties.GetValue(category + "OffsetY", 0f)));
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            break;
                        case BrushType.TextureDirect:
                            properties.SetValue(category + "Source", GetAttribute(path + "Source", properties.GetValue(category + "Source", (string)null)));
                            properties.SetValue(category + "Converter", GetAttribute(path + "Converter", properties.GetValue(category + "Converter", (string)null)));
                            properties.SetValue(category + "Compressor", GetAttribute(path + "Compressor", properties.GetValue(category + "Compressor", (string)null)));
                            LoadMatrix(category + "Transform", properties, Converter.Split(GetAttribute(path + "Transform", (string)null)));
                            this.LoadMatrix(category + "Transform", path + "Transform", properties);
                            properties.SetValue(category + "Sealed", GetAttribute(path + "Sealed", properties.GetValue(category + "Sealed", false)));
                            break;
                    }
                }
            }

            // Child elements belong only to a brush element read at top level; a prefixed brush is
            // made of attributes on a parent element.
            if (_reader.IsEmptyElement || path.Length > 0)
                return;

            // Codes 2 to 6 load a blend, centre, focus, rectangle or transform from a child
            // element; code 1 is the brush element's own end tag.
            while (Next())
            {
                if (_brushSymbols.ContainsKey(_reader.Name))
                {
                    short level = _brushSymbols[_reader.Name];

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (level)
                            {
                                // Child points, rectangles and transforms are read with an empty
                                // path, meaning plain attribute names on the child element, and
                                // they are applied after the attribute values.
                                case 2: properties.SetValue(category + "Blend", LoadBlend()); break;
                                case 3: this.LoadPoint(category + "Center", "", properties); break;
                                case 4: this.LoadPoint(category + "Focus", "", properties); break;
                                case 5: this.LoadRectangle(category + "Rectangle", "", properties); break;
                                case 6: this.LoadMatrix(category + "Transform", "", properties); break;
                            }
                            break;

                        case XmlNodeType.EndElement:
                            if (level == 1) return;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the brushes section, loading each child element with code 2 as a named brush until
        /// the section's end tag.
        /// </summary>
        private void LoadBrushes()
        {
            if (_reader.IsEmptyElement)
                return;

            while (Next())
            {
                if (_brushesSymbols.ContainsKey(_reader.Name))
                {
                    short level = _brushesSymbols[_reader.Name];

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Brushes are registered in document order, so a '#' reference inside
                            // a brush can resolve only to a brush defined before it.
                            if (level == 2)
                                LoadBrush();
                            break;

                        case XmlNodeType.EndElement:
                            if (level == 1) return;
                            break;
                    }
                }
            }
        }

        #endregion // Brushes
    }
}
