/*
 * Turns XML report markup into live report objects: groups, section headers and footers, images,
 * index alphabets and levels, document info, labels, lines and line numbering. Each loader first
 * reads attributes from the element the shared _reader is on. Composite settings such as borders,
 * margins or indents are gathered into a PropertyCollection from a shorthand attribute, then from
 * prefixed attributes, then from child elements. If the element is not self-closing, the loader
 * walks its children with Next and looks each name up in a per-element symbol table of short
 * codes, recursing into other loaders that consume their own subtree. Code 1 marks the element's
 * own end tag, which stops the walk; the collected properties are then turned into objects and
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using  Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.IO;
using Infragistics.Documents.Reports.Report.Preferences.PDF;
using Infragistics.Documents.Reports.Report.Preferences.XPS;
using Infragistics.Documents.Reports.Report.Section;
using  Infragistics.Documents.Reports.Report.Shapes;
using  Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Report;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
	internal partial class Reader
	{
        /// <summary>
        /// Reads one group element and its whole subtree into group, leaving _reader on the group's
        /// end tag (or on the self-closing element). Nested &lt;Group&gt; children recurse, so each
        /// call consumes exactly one level.
        /// </summary>
        private void LoadGroup(IGroup group)
        {
            // Enum.Parse is case-sensitive here (ignoreCase false). An unknown name throws instead
            // of falling back to "Vertical", which is used only when the attribute is missing.
            group.Layout = (Layout)Enum.Parse(typeof(Layout), GetAttribute("Layout", "Vertical"), false);
            // Width and height pass the current values as defaults, so a missing attribute keeps
            // what the group already has.
            group.Width = LoadWidth(group.Width);
            group.Height = LoadHeight(group.Height);
            group.KeepSolid = GetAttribute("KeepSolid", group.KeepSolid);
            
            // Collects alignment, borders, margins, paddings and background from three sources in
            // this order: the shorthand list attribute (e.g. Margins="…"), prefixed attributes on
            // this element (path "Margins"), and later any child element (empty path). They are
            // only turned into objects after the children have been read.
            PropertyCollection contanierProperties = new PropertyCollection();
            LoadAlignment("Alignment", contanierProperties, Converter.Split(GetAttribute("Alignment", null)));
            LoadAlignment("Alignment", "Alignment", contanierProperties);
            LoadBorders("Borders", contanierProperties, Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", contanierProperties);
            LoadMargins("Margins", contanierProperties, Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", contanierProperties);
            LoadPaddings("Paddings", contanierProperties, Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", contanierProperties);
            LoadBackground("Background", contanierProperties, Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", contanierProperties);

            // A self-closing <Group/> has no children and no end tag. Without this check the loop
            // would read on into the following siblings.
            if (!_reader.IsEmptyElement)
            {
                bool sentinel = true;
                while (sentinel)
                {
                    // When Next reports false, the method returns at once and skips the property
                    // assignment at the end.
                    if (!Next())
                        return;

                    // Nodes whose name is not in _groupSymbols are passed over without effect, so
                    // unknown elements are tolerated, but their own children are still visited by
                    // this loop.
                    if (_groupSymbols.ContainsKey(_reader.Name))
                    {
                        // Code 1 is the group element's own name. On an Element node it means a
                        // nested group. On an EndElement it can only be this group's end tag,
                        // because every nested group consumes its own end tag inside the recursive
                        // call.
                        short value = _groupSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (value)
                                {
                                    case 1: // <Group>
                                        LoadGroup(group.AddGroup());
                                        break;

                                    case 2: // <Alignment>
                                        LoadAlignment("Alignment", "", contanierProperties);
                                        break;

                                    case 3: // <Borders>
                                        LoadBorders("Borders", "", contanierProperties);
                                        break;

                                    case 4: // <Margins>
                                        LoadMargins("Margins", "", contanierProperties);
                                        break;

                                    case 5: // <Paddings>
                                        LoadPaddings("Paddings", "", contanierProperties);
                                        break;

                                    case 6: // <Background>
                                        LoadBackground("Background", "", contanierProperties);
                                        break;

                                    case 7: // <QuickText>
                                        LoadQuickText(group.AddQuickText(GetAttribute("Content", null)));
                                        break;

                                    case 8: // <QuickImage>
                                        // All image attributes must be read here, while _reader is
                                        // still on the <QuickImage> element; the loaders called
                                        // below move the reader forward.
                                        String source = GetAttribute("Source", null);
                                        ImageConverter converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                        ImageCompressor compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                        Image image = GetImage(source, converter, compressor);
                                        LoadQuickImage(group.AddQuickImage(image));
                                        break;

                                    case 9: // <QuickList>
                                        LoadQuickList(group.AddQuickList());
                                        break;

                                    case 10: // <QuickTable>
                                        LoadQuickTable(group.AddQuickTable());
                                        break;

                                    case 11: // <Text>
                                        LoadText(group.AddText());
                                        break;

                                    case 12: // <Image>
                                        // These locals were declared in the <QuickImage> case. C#
                                        // scopes variables over the whole switch block, so this
                                        // case reuses them and assigns each one before use.
                                        source = GetAttribute("Source", null);
                                        converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                        compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                        image = GetImage(source, converter, compressor);
                                        LoadImage(group.AddImage(image));
                                        break;

                                    case 13: // <Metafile>
                                        LoadMetafile(group.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                        break;

                                    case 14: // <Rule>
                                        LoadRule(group.AddRule());
                                        break;

                                    case 15: // <Gap>
                                        LoadGap(group.AddGap());
                                        break;

                                    case 16: // <Chain>
                                        LoadChain(group.AddChain());
                                        break;

                                    case 17: // <Band>
                                        LoadBand(group.AddBand());
                                        break;

                                    case 18: // <Table>
                                        LoadTable(group.AddTable());
                                        break;

                                    case 19: // <Grid>
                                        LoadGrid(group.AddGrid());
                                        break;

                                    case 20: // <Flow>
                                        LoadFlow(group.AddFlow());
                                        break;

                                    case 21: // <List>
                                        LoadList(group.AddList());
                                        break;

                                    case 22: // <Tree>
                                        LoadTree(group.AddTree());
                                        break;

                                    case 23: // <Site>
                                        LoadSite(group.AddSite());
                                        break;

                                    case 24: // <Canvas>
                                        LoadCanvas(group.AddCanvas());
                                        break;

                                    case 25: // <Rotator>
                                        LoadRotator(group.AddRotator());
                                        break;

                                    case 26: // <Container>
                                        LoadContainer(group.AddContainer(GetAttribute("Name", null)));
                                        break;

                                    case 27: // <Condition>
                                        // The condition refers to a container by its Name
                                        // attribute through _containers. That container must
                                        // therefore already be registered when the <Condition>
                                        // element is reached. Fit defaults to false.
                                        LoadCondition(group.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                        break;

                                    case 28: // <Stretcher>
                                        LoadStretcher(group.AddStretcher());
                                        break;

                                    case 29: // <Dummy>
                                        // Dummy and page break take no attributes; nothing is read
                                        // from the element itself.
                                        group.AddDummy();
                                        break;

                                    case 30: // <PageBreak>
                                        group.AddPageBreak();
                                        break;

                                    case 31: // <TOC>
                                        LoadTOC(group.AddTOC());
                                        break;

                                    case 32: // <Index>
                                        LoadIndex(group.AddIndex());
                                        break;
                                }
                                break;

                            // End tags of other known elements are ignored here. Only this group's
                            // own end tag (code 1) ends the loop.
                            case XmlNodeType.EndElement:
                                if (value == 1) // </Group>
                                    sentinel = false;
                                break;
                        }
                    }
                }
            }

            // Each getter builds an object from whatever keys the three sources set. A null result
            // leaves the group's existing value in place rather than clearing it.
            ContentAlignment alignment = GetContentAlignment("Alignment", contanierProperties);
            Borders borders = GetBorders("Borders", contanierProperties);
            Margins margins = GetMargins("Margins", contanierProperties);
            Paddings paddings = GetPaddings("Paddings", contanierProperties);
            Background background = GetBackground("Background", contanierProperties);

            if (alignment != null)
                group.Alignment = alignment;

            if (borders != null)
                group.Borders = borders;

            if (margins != null)
                group.Margins = margins;

            if (paddings != null)
                group.Paddings = paddings;
            if (background != null)
                group.Background = background;
        }

        /// <summary>
        /// Loads a header or footer, since both share code 1 for their end tag in _headerSymbols.
        /// Height defaults to 0 rather than to the current value, while Repeat keeps its current
        /// value when absent.
        /// </summary>
        private void LoadHeader(ISectionHeader header)
        {
            header.Height = GetAttribute("Height", 0.0f);
            header.Repeat = GetAttribute("Repeat", header.Repeat);
            // A self-closing header has no children, so return before reading past it.
            if (_reader.IsEmptyElement)
                return;

            while (true)
            {
                if (!Next())
                    return;

                if (_headerSymbols.ContainsKey(_reader.Name))
                {
                    short value = _headerSymbols[_reader.Name];
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (value)
                            {
                                case 2: // <Text>
                                    // Content placed in a header is positioned absolutely: Left,
                                    // Top and Angle are read from the child element and default to
                                    // 0 when missing.
                                    LoadText(header.AddText(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 3: // <Image>
                                    string source = GetAttribute("Source", null);
                                    ImageConverter converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", null)));
                                    Image image = GetImage(source, converter, compressor);
                                    LoadImage(header.AddImage(image, GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 4: // <Metafile>
                                    LoadMetafile(header.AddMetafile(GetMetafile(GetAttribute("Source", null)), GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 5: // <Rule>
                                    LoadRule(header.AddRule(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 6: // <Group>
                                    LoadGroup(header.AddGroup(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 7: // <Band>
                                    LoadBand(header.AddBand(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 8: // <Table>
                                    LoadTable(header.AddTable(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 9: // <Grid>
                                    LoadGrid(header.AddGrid(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 10: // <Flow>
                                    LoadFlow(header.AddFlow(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 11: // <List>
                                    LoadList(header.AddList(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 12: // <Tree>
                                    LoadTree(header.AddTree(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 13: // <Site>
                                    LoadSite(header.AddSite(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;

                                case 14: // <Label>
                                    // Shapes are added through header.Shapes with no position
                                    // arguments. Their coordinates come from their own loaders
                                    // (e.g. X/Y for labels, X1..Y2 for lines).
                                    LoadLabel(header.Shapes.AddLabel());
                                    break;

                                case 15: // <Line>
                                    LoadLine(header.Shapes.AddLine());
                                    break;

                                case 16: // <Polyline>
                                    LoadPolyline(header.Shapes.AddPolyline());
                                    break;

                                case 17: // <Polygon>
                                    LoadPolygon(header.Shapes.AddPolygon());
                                    break;

                                case 18: // <Rectangle>
                                    LoadRectangle(header.Shapes.AddRectangle());
                                    break;

                                case 19: // <Ellipse>
                                    LoadEllipse(header.Shapes.AddEllipse());
                                    break;

                                case 20: // <Arc>
                                    LoadArc(header.Shapes.AddArc());
                                    break;

                                case 21: // <Pie>
                                    LoadPie(header.Shapes.AddPie());
                                    break;

                                case 22: // <Path>
                                    LoadPath(header.Shapes.AddPath());
                                    break;
                                case 23: // <Canvas>
                                    LoadCanvas(header.AddCanvas(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                    break;
                            }
                            break;

                        case XmlNodeType.EndElement:
                            // Reached only for the header's or footer's own end tag, because
                            // nested content loaders consume their own end tags.
                            if (value == 1) // </Header> or </Footer>
                                return;
                            break;
                    }
                }
            }
        }

		/// <summary>
		/// Parses the Height attribute, returning defaultValue when it is absent. Matching is
		/// case-sensitive. "Max" and "Auto" give the shared instances. "P% [a, b]" gives a relative
		/// height with two extra point values, "P%" gives a relative height, and anything else is a
		/// fixed height converted with Converter.ToPoints.
		/// </summary>
		private Height LoadHeight(Height defaultValue)
		{
			// Reads the raw string directly from _reader, because the forms are told apart by text
			// before any number is parsed.
			string heightStr = _reader.GetAttribute("Height");
            if (heightStr != null)
            {
                if (heightStr.Equals("Max"))
                    return MaxHeight.Instance;
                else if (heightStr.Equals("Auto"))
                    return AutoHeight.Instance;
				else if (heightStr.EndsWith("]"))
				{
					// Bracket form, e.g. "50% [10, 20]" (length 12): percentIndex is 2, so percent
					// is "50"; openBracketIndex is 4, so the substring starts at 5 with length
					// 12-4-2=6, giving "10, 20". The text needs a '%' before the '[' and at least
					// two items in the list.
					int percentIndex = heightStr.IndexOf('%');
					int openBracketIndex = heightStr.IndexOf('[');
					string percent = heightStr.Substring(0, percentIndex).Trim();
					string metricsStr = heightStr.Substring(openBracketIndex + 1, heightStr.Length - openBracketIndex - 2).Trim();
					string[] metricsValues = Converter.Split(metricsStr);

					// The percentage is parsed with Converter.NumberFormatInfo, so the result does
					// not depend on the current culture's decimal separator.
					return new RelativeHeight(Convert.ToSingle(percent, Converter.NumberFormatInfo),
						Converter.ToPoints(metricsValues[0]),
						Converter.ToPoints(metricsValues[1]));
				}
				else if (heightStr.EndsWith("%"))
				{
					// Plain percent form: e.g. "75 %" has the trailing '%' cut off and is trimmed
					// to "75", which becomes RelativeHeight(75).
					heightStr = heightStr.Substring(0, heightStr.Length - 1);
					heightStr = heightStr.Trim();
					return new RelativeHeight(Convert.ToSingle(heightStr, Converter.NumberFormatInfo));
				}
				else
				{
					// Any other text, including a bare number, goes through Converter.ToPoints as
					// a fixed height.
					return new FixedHeight(Converter.ToPoints(heightStr));
				}
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Applies one shorthand border value list to both the left and right sides. The side name
		/// is appended straight onto category, with no dot.
		/// </summary>
		private void LoadHorizontalBorders(string category, PropertyCollection properties, string[] values)
		{
			// A missing attribute gives a null or empty list, which leaves properties untouched.
			if (values == null || values.Length == 0)
				return;

			LoadBorder(category + "Left", properties, values);
			LoadBorder(category + "Right", properties, values);
		}

		/// <summary>
		/// Prefixed-attribute form: the same path is passed for both sides, and LoadBorder resolves
		/// each side from it.
		/// </summary>
		private void LoadHorizontalBorders(string category, string path, PropertyCollection properties)
		{

			LoadBorder(category + "Left", path, properties);
			LoadBorder(category + "Right", path, properties);
		}


		/// <summary>
		/// Shorthand margins for left and right only. One value sets both sides, and two values set
		/// left then right. E.g. "5, 10" gives category.Left=ToPoints("5") and
		/// category.Right=ToPoints("10"). Any other count is ignored.
		/// </summary>
		private static void LoadHorizontalMargins(string category, PropertyCollection properties, string[] values)
		{
			if (values == null || values.Length == 0)
				return;

			category += ".";

			switch (values.Length)
			{
				case 1:
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[0]));
					break;

				case 2:
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[1]));
					break;
			}
		}

		/// <summary>
		/// With path "Margins" this reads attributes "Margins.Left" and "Margins.Right". With an
		/// empty path, used on a child element, it reads plain "Left" and "Right". Only attributes
		/// that are present are written, and they are read as floats through GetAttribute rather
		/// than through Converter.ToPoints.
		/// </summary>
		private void LoadHorizontalMargins(string category, string path, PropertyCollection properties)
		{

			category += ".";
			if (path.Length > 0)
				path += ".";

			if (ContainsAttribute(path + "Left"))
				properties.SetValue(category + "Left", GetAttribute(path + "Left", 0.0f));

			if (ContainsAttribute(path + "Right"))
				properties.SetValue(category + "Right", GetAttribute(path + "Right", 0.0f));
		}

        /// <summary>
        /// Loads the settings of an image element that has already been added. Every attribute must
        /// be read before the child loop moves the reader. It follows the same three-source pattern
        /// as LoadGroup, without alignment.
        /// </summary>
        private void LoadImage(IImage image)
        {
            string color = GetAttribute("TransparentColor", null);

            // SetTransparentColor is called only when the attribute exists, so the image's current
            // transparency is otherwise untouched.
            if (color != null)
                image.SetTransparentColor(color);
            // Alpha, KeepRatio, Width and Height each fall back to the image's current value.
            image.Alpha = GetAttribute("Alpha", image.Alpha);
            image.KeepRatio = GetAttribute("KeepRatio", image.KeepRatio);
            image.Width = LoadWidth(image.Width);
            image.Height = LoadHeight(image.Height);
            PropertyCollection imageProperties = new PropertyCollection();
            LoadBorders("Borders", imageProperties, Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", imageProperties);
            LoadMargins("Margins", imageProperties, Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", imageProperties);
            LoadPaddings("Paddings", imageProperties, Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", imageProperties);
            LoadBackground("Background", imageProperties, Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", imageProperties);


            if (!_reader.IsEmptyElement)
            {
                bool sentinel = true;
                while (sentinel)
                {
                    if (!Next())
                        return;


                    // Codes 2–5 in _imageSymbols are the child elements for borders, margins,
                    // paddings and background; code 1 is the image's own name.
                    if (_imageSymbols.ContainsKey(_reader.Name))
                    {
                        short value = _imageSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (value)
                                {
                                    case 2: // <Borders>
                                        LoadBorders("Borders", "", imageProperties);
                                        break;

                                    case 3: // <Margins>
                                        LoadMargins("Margins", "", imageProperties);
                                        break;

                                    case 4: // <Paddings>
                                        LoadPaddings("Paddings", "", imageProperties);
                                        break;

                                    case 5: // <Background>
                                        LoadBackground("Background", "", imageProperties);
                                        break;
                                }
                                break;

                            case XmlNodeType.EndElement:
                                if (value == 1) // </Image>
                                    sentinel = false;
                                break;
                        }
                    }
                }
            }


            // As for groups, a null result keeps the image's existing setting.
            Borders borders = GetBorders("Borders", imageProperties);
            Margins margins = GetMargins("Margins", imageProperties);
            Paddings paddings = GetPaddings("Paddings", imageProperties);
            Background backgroung = GetBackground("Background", imageProperties);

            if (borders != null)
                image.Borders = borders;

            if (margins != null)
                image.Margins = margins;

            if (paddings != null)
                image.Paddings = paddings;
            if (backgroung != null)
                image.Background = backgroung;
        }

		/// <summary>
		/// Turns the split Compressor attribute into a compressor. No value gives the shared JPEG
		/// instance. The first item is parsed case-sensitively as a CompressorType name, and an
		/// unknown name throws.
		/// </summary>
		private static ImageCompressor LoadImageCompressor(string[] values)
		{
			if (values == null || values.Length == 0)
			{
				return ImageCompressors.JPEG;
			}
			else
			{
				switch ((CompressorType)Enum.Parse(typeof(CompressorType), values[0], false))
				{
					case CompressorType.JPEG:
						// E.g. "JPEG, 80": a second item builds a new JPEGCompressor from
						// Convert.ToInt32("80"), while plain "JPEG" reuses the shared instance.
						if (values.Length == 1)
							return ImageCompressors.JPEG;

						return new JPEGCompressor(Convert.ToInt32(values[1]));

					case CompressorType.Flate:
						return ImageCompressors.Flate;
				}

				// Reached for any CompressorType other than JPEG or Flate, which falls back to
				// JPEG.
				return ImageCompressors.JPEG;
			}
		}

		/// <summary>
		/// Turns the split Converter attribute into a converter, defaulting to the shared RGB
		/// instance when nothing is given. The first item must be an exact ConverterType name.
		/// </summary>
		private static ImageConverter LoadImageConverter(string[] values)
		{
			if (values == null || values.Length == 0)
			{
				return ImageConverters.RGB;
			}
			else
			{
				switch ((ConverterType)Enum.Parse(typeof(ConverterType), values[0], false))
				{
					case ConverterType.RGB:
						return ImageConverters.RGB;

					case ConverterType.Grey:
						return ImageConverters.Grey;

					case ConverterType.BW:
						// For BW, the item count picks the constructor. One item gives the shared
						// instance. Two items, e.g. "BW, 128", pass Convert.ToInt32 of the second
						// item. Three items add Convert.ToBoolean of the third, which accepts
						// "true" or "false". Four or more items break out and fall back to RGB.
						switch (values.Length)
						{
							case 1:
								return ImageConverters.BW;

							case 2:
								return new BWImageConverter(Convert.ToInt32(values[1]));

							case 3:
								return new BWImageConverter(Convert.ToInt32(values[1]), Convert.ToBoolean(values[2]));
						}
						break;
				}

				return ImageConverters.RGB;
			}
		}
		
		/// <summary>
		/// Shorthand indents in four directions. One value sets all four sides. Two values give
		/// horizontal then vertical, e.g. "2, 4" sets Left=Right=ToPoints("2") and
		/// Top=Bottom=ToPoints("4"). Four values give left, right, top, bottom. A count of 3 or
		/// more than 4 is ignored.
		/// </summary>
		private static void LoadIndents(string category, PropertyCollection properties, string[] values)
		{
			if (values == null || values.Length == 0)
				return;

			category += ".";

			switch (values.Length)
			{
				case 1:
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Top", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Bottom", Converter.ToPoints(values[0]));
					break;

				case 2:
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Top", Converter.ToPoints(values[1]));
					properties.SetValue(category + "Bottom", Converter.ToPoints(values[1]));
					break;

				case 4:
					properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
					properties.SetValue(category + "Right", Converter.ToPoints(values[1]));
					properties.SetValue(category + "Top", Converter.ToPoints(values[2]));
					properties.SetValue(category + "Bottom", Converter.ToPoints(values[3]));
					break;
			}
		}

		/// <summary>
		/// Prefixed-attribute indents. Horizontal and Vertical are written before the single sides,
		/// so on the same element "Left" is written after "Horizontal" for that key. As with
		/// margins, values are read as floats without Converter.ToPoints.
		/// </summary>
		private void LoadIndents(string category, string path, PropertyCollection properties)
		{

			category += ".";
			if (path.Length > 0)
				path += ".";

			if (ContainsAttribute(path + "Horizontal"))
			{
				float horizontal = GetAttribute(path + "Horizontal", 0.0f);
				properties.SetValue(category + "Left", horizontal);
				properties.SetValue(category + "Right", horizontal);
			}

			if (ContainsAttribute(path + "Vertical"))
			{
				float vertical = GetAttribute(path + "Vertical", 0.0f);
				properties.SetValue(category + "Top", vertical);
				properties.SetValue(category + "Bottom", vertical);
			}

			if (ContainsAttribute(path + "Left"))
				properties.SetValue(category + "Left", GetAttribute(path + "Left", 0.0f));

			if (ContainsAttribute(path + "Right"))
				properties.SetValue(category + "Right", GetAttribute(path + "Right", 0.0f));

			if (ContainsAttribute(path + "Top"))
				properties.SetValue(category + "Top", GetAttribute(path + "Top", 0.0f));

			if (ContainsAttribute(path + "Bottom"))
				properties.SetValue(category + "Bottom", GetAttribute(path + "Bottom", 0.0f));
		}

		/// <summary>
		/// Loads an index element. It has no attributes of its own and only dispatches its
		/// &lt;Alphabet&gt; and &lt;Level&gt; children.
		/// </summary>
		private void LoadIndex(IIndex index)
		{
			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				if (!Next())
					return;

				if (_indexSymbols.ContainsKey(_reader.Name))
				{
					short value = _indexSymbols[_reader.Name];
					switch (_reader.NodeType)
					{
						case XmlNodeType.Element:
							switch (value)
							{
								case 2: // <Alphabet>
									// The alphabet object is owned by the index and loaded in
									// place. Each <Level> instead adds a new level, so levels are
									// created in document order.
									LoadIndexAlphabet(index.Alphabet);
									break;

								case 3: // <Level>
									LoadIndexLevel(index.AddLevel());
									break;
							}
							break;

						case XmlNodeType.EndElement:
							if (value == 1) // </Index>
								return;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Loads the index alphabet's style, alignment and indents. Indents come from the shorthand
		/// attribute, then from "Indents.*" attributes, then from an &lt;Indents&gt; child.
		/// </summary>
		private void LoadIndexAlphabet(IAlphabet alphabet)
		{
			alphabet.Style = LoadStyle(alphabet.Style);

			// The default is the current alignment's name, so a missing attribute round-trips the
			// existing value through Enum.Parse. An unknown name throws, because the parse is
			// case-sensitive.
			alphabet.Alignment = (AlphabetAlignment)Enum.Parse(typeof(AlphabetAlignment), GetAttribute("Alignment", alphabet.Alignment.ToString()), false);

			PropertyCollection alphabetProperties = new PropertyCollection();
			LoadIndents("Indents", alphabetProperties, Converter.Split(GetAttribute("Indents", null)));
			LoadIndents("Indents", "Indents", alphabetProperties);

			if (!_reader.IsEmptyElement)
			{
				bool sentinel = true;
				while (sentinel)
				{
					if (!Next())
						return;

					if (_indexAlphabetSymbols.ContainsKey(_reader.Name))
					{
						short value = _indexAlphabetSymbols[_reader.Name];
						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (value)
								{
									case 2: // <Indents>
										LoadIndents("Indents", "", alphabetProperties);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								if (value == 1) // </Alphabet>
									sentinel = false;
								break;
						}
					}
				}
			}

			// A null result from GetIndents leaves the alphabet's indents unchanged.
			Indents indents = GetIndents("Indents", alphabetProperties);
			if (indents != null)
				alphabet.Indents = indents;
		}

		/// <summary>
		/// Same pattern as the alphabet for a single index level, minus alignment: style, then
		/// indents from the three sources, with existing indents kept when none are given.
		/// </summary>
		private void LoadIndexLevel(IIndexLevel level)
		{
			level.Style = LoadStyle(level.Style);

			PropertyCollection levelProperties = new PropertyCollection();
			LoadIndents("Indents", levelProperties, Converter.Split(GetAttribute("Indents", null)));
			LoadIndents("Indents", "Indents", levelProperties);

			if (!_reader.IsEmptyElement)
			{
				bool sentinel = true;
				while (sentinel)
				{
					if (!Next())
						return;

					if (_indexLevelSymbols.ContainsKey(_reader.Name))
					{
						short value = _indexLevelSymbols[_reader.Name];
						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (value)
								{
									case 2: // <Indents>
										LoadIndents("Indents", "", levelProperties);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								if (value == 1) // </Level>
									sentinel = false;
								break;
						}
					}
				}
			}

			Indents indents = GetIndents("Indents", levelProperties);
			if (indents != null)
				level.Indents = indents;
		}

		/// <summary>
		/// Copies document metadata attributes onto info. Each one defaults to its current value,
		/// so only attributes present in the XML change anything. Then every &lt;Property&gt; child
		/// adds a custom property.
		/// </summary>
		private void LoadInfo(IInfo info)
		{
			info.Title = GetAttribute("Title", info.Title);
			info.Subject = GetAttribute("Subject", info.Subject);
			info.Author = GetAttribute("Author", info.Author);
			info.Manager = GetAttribute("Manager", info.Manager);
			info.Company = GetAttribute("Company", info.Company);
			info.Creator = GetAttribute("Creator", info.Creator);
			info.Copyright = GetAttribute("Copyright", info.Copyright);
			info.Category = GetAttribute("Category", info.Category);
			info.Keywords = GetAttribute("Keywords", info.Keywords);
			info.Comments = GetAttribute("Comments", info.Comments);
			info.Created = GetAttribute("Created", info.Created);
			info.Modified = GetAttribute("Modified", info.Modified);

			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				if (!Next())
					return;

				if (_infoSymbols.ContainsKey(_reader.Name))
				{
					short value = _infoSymbols[_reader.Name];
					switch (_reader.NodeType)
					{
						case XmlNodeType.Element:
							// Properties are added in document order through LoadInfoProperty;
							// other known child elements are ignored.
							if (value == 2) // <Property>
								LoadInfoProperty(info);
							break;

						case XmlNodeType.EndElement:
							if (value == 1) // </Info>
								return;
							break;
					}
				}
			}
		}

		/// <summary>
		/// PDF-specific info. AuthorType defaults to "Author" rather than to the current value, so
		/// a missing attribute resets it. ShowCreator keeps its current value.
		/// </summary>
		private void LoadInfo(IPdfInfo info)
		{
			info.AuthorType = (AuthorType)Enum.Parse(typeof(AuthorType), GetAttribute("AuthorType", "Author"), false);
			info.ShowCreator = GetAttribute("ShowCreator", info.ShowCreator);
		}

		private void LoadInfo(IXpsInfo info)
		{
			// XPS-specific info. A missing CreatorType resets to "Creator", and an unknown name
			// throws.
			info.CreatorType = (CreatorType)Enum.Parse(typeof(CreatorType), GetAttribute("CreatorType", "Creator"), false);
		}

		private void LoadInfoProperty(IInfo info)
		{
			// A missing Name or Value is passed as an empty string, so a property is always added
			// for each <Property> element.
			string name = GetAttribute("Name", String.Empty);
			string propValue = GetAttribute("Value", String.Empty);

			info.AddProperty(name, propValue);
		}

		/// <summary>
		/// Appends the contents of an &lt;Italic&gt; element to text. The style is rebuilt with the
		/// Italic flag OR-ed into the inherited font style, while the brush and hyperlink are kept.
		/// Nested formatting elements receive this italic style, so e.g. &lt;Bold&gt; inside
		/// &lt;Italic&gt; renders bold italic.
		/// </summary>
		private void LoadItalicText(IText text, Infragistics.Documents.Reports.Report.Text.Style style, Infragistics.Documents.Reports.Report.Text.Hyperlink hyperlink)
		{
			Infragistics.Documents.Reports.Graphics.Font font = style.Font;
			Brush brush = style.Brush;

			// The caller's style object is not changed; style is reassigned locally to the new
			// italic one.
			style = GetStyle(GetFont(font.Name, font.Size, font.Style | FontStyle.Italic, null), brush);

			if (_reader.IsEmptyElement)
				return;

			while (true)
			{
				// Returns quietly at the end of input instead of looping forever.
				if (_reader.EOF)
					return;

				// Uses _reader.Read rather than Next, so that text and whitespace nodes inside the
				// element are seen and become content.
				_reader.Read();
				switch (_reader.NodeType)
				{
					case XmlNodeType.Text:
					case XmlNodeType.Whitespace:
						// Plain Whitespace nodes are kept as content so the spaces between words
						// and nested runs survive; SignificantWhitespace nodes, by contrast, are
						// skipped below.
						text.AddContent(_reader.Value, style, hyperlink);
						break;

					case XmlNodeType.Element:
						if (_italicTextSymbols.ContainsKey(_reader.Name))
						{
							switch (_italicTextSymbols[_reader.Name])
							{
								case 2: // <Bold>
									LoadBoldText(text, style, hyperlink);
									break;

								case 3: // <Underlined>
									LoadUnderlinedText(text, style, hyperlink);
									break;

								case 4: // <AllCaps>
									LoadAllCapsText(text, style, hyperlink);
									break;

								case 5: // <SmallCaps>
									LoadSmallCapsText(text, style, hyperlink);
									break;

								case 6: // <Injector>
									LoadTextInjector(text, style, hyperlink);
									break;
							}
						}
						break;

					case XmlNodeType.EndElement:
						// Only the closing </Italic> (code 1) ends the run. End tags of nested
						// elements have already been consumed by their own loaders.
						if (_italicTextSymbols.ContainsKey(_reader.Name) && _italicTextSymbols[_reader.Name] == 1) // </Italic>
							return;

						break;

					case XmlNodeType.Attribute:
						break;

					case XmlNodeType.SignificantWhitespace:
						break;
				}
			}
		}

		/// <summary>
		/// Loads a shape label from its position, text and angle, defaulting to 0 and null. Font
		/// and brush come from shorthand attributes, prefixed attributes and child elements.
		/// </summary>
		private void LoadLabel(ILabel label)
		{
			label.X = GetAttribute("X", 0.0f);
			label.Y = GetAttribute("Y", 0.0f);
			label.Text = GetAttribute("Text", null);
			label.Angle = GetAttribute("Angle", 0.0f);


			PropertyCollection labelProperties = new PropertyCollection();
			LoadFont("Font",labelProperties, Converter.Split(GetAttribute("Font", null)));
			LoadFont("Font", "Font", labelProperties);
			LoadBrush("Brush", labelProperties, Converter.Split(GetAttribute("Brush", null)));
			LoadBrush("Brush", "Brush", labelProperties);

			if (!_reader.IsEmptyElement)
			{
				bool sentinel = true;
				while (sentinel)
				{
					if (!Next())
						return;

					if (_labelSymbols.ContainsKey(_reader.Name))
					{
						short value = _labelSymbols[_reader.Name];
						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (value)
								{
									case 2: // <Font>
										LoadFont("Font", "", labelProperties);
										break;

									case 3: // <Brush>
										LoadBrush("Brush", "", labelProperties);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								if (value == 1) // </Label>
									sentinel = false;
								break;
						}
					}
				}
			}

			// Unlike groups and images, font and brush are assigned even when the getters return
			// null.
			label.Font = GetFont("Font", labelProperties);
			label.Brush = GetBrush("Brush", labelProperties);
		}

		/// <summary>
		/// Loads a line's endpoints, each defaulting to 0. The pen comes only from the shorthand
		/// Pen attribute and an optional &lt;Pen&gt; child; there is no prefixed-attribute pass
		/// here.
		/// </summary>
		private void LoadLine(ILine line)
		{
			line.X1 = GetAttribute("X1", 0.0f);
			line.Y1 = GetAttribute("Y1", 0.0f);
			line.X2 = GetAttribute("X2", 0.0f);
			line.Y2 = GetAttribute("Y2", 0.0f);

			PropertyCollection lineProperties = new PropertyCollection();
			LoadPen("Pen", lineProperties, Converter.Split(GetAttribute("Pen", null)));

			if (!_reader.IsEmptyElement)
			{
				bool sentinel = true;
				while (sentinel)
				{
					if (!Next())
						return;

					if (_lineSymbols.ContainsKey(_reader.Name))
					{
						short value = _lineSymbols[_reader.Name];
						switch (_reader.NodeType)
						{
							case XmlNodeType.Element:
								if (value == 2) // <Pen>
									LoadPen("Pen", "", lineProperties);
								break;

							case XmlNodeType.EndElement:
								if (value == 1) // </Line>
									sentinel = false;
								break;
						}
					}
				}
			}

			// The pen is assigned unconditionally from whatever the two sources collected.
			line.Pen = GetPen("Pen", lineProperties);
		}

		/// <summary>
		/// Builds a new numbering object from the current element's style and attributes, each
		/// defaulting to the new object's own value. It does not move _reader past any children,
		/// and the caller attaches the result.
		/// </summary>
		private SectionLineNumbering LoadLineNumbering()
		{
			SectionLineNumbering lineNumbering = new SectionLineNumbering();

			lineNumbering.Style = LoadStyle(lineNumbering.Style);

			lineNumbering.First = GetAttribute("First", lineNumbering.First);
			lineNumbering.Continue = GetAttribute("Continue", lineNumbering.Continue);
			lineNumbering.OffsetX = GetAttribute("OffsetX", lineNumbering.OffsetX);
			lineNumbering.OffsetY = GetAttribute("OffsetY", lineNumbering.OffsetY);

			return lineNumbering;
		}
	}
}
