/*
 * Builds report objects from the XML element under _reader: lists and their items, list patterns,
 * metafiles, section pages, page numbering, page sizes, passwords, vector paths, pattern
 * catalogues and named pens. Most loaders read simple attributes first and then gather compound
 * settings into a PropertyCollection keyed "Category.Name". That collection is filled in a fixed
 * order: a positional shorthand attribute split by Converter.Split, then dotted attributes such as
 * "Borders.Left", then child elements, so each later source overwrites the earlier one. Each
 * loader then walks child nodes with Next() until the end tag mapped to symbol 1 in its symbol
 * table. Only after that walk does it turn the collection into objects with the Get* helpers, and
 * it assigns only the results that are not null. Patterns and pens are stored in reader-wide
 * dictionaries so that elements read later can refer to them by key.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Tree;
using Infragistics.Documents.Reports.Report.Shapes;
using Infragistics.Documents.Reports.Report.Preferences;
using Infragistics.Documents.Reports.Report.Preferences.PDF;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Report.Index;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    internal partial class Reader
    {
        #region Methods

        #region Private methods

        /// <summary>
        /// Fills an existing list from the current element and recurses through LoadListItem for
        /// each item child. A pattern, if one is named, is applied first, so the list's own
        /// attributes and child elements read afterwards override the pattern's values. Bullets,
        /// borders, margins, paddings and background are assigned only at the end, after all
        /// children have been read.
        /// </summary>
        private void LoadList(IList list)
        {
            // A Pattern key that is absent from _listPatterns is ignored without error. Patterns
            // are only found if LoadPatterns has already registered them earlier in the document.
            string listPatternKey = GetAttribute("Pattern", null);
            if (listPatternKey != null && _listPatterns.ContainsKey(listPatternKey))
                list.ApplyPattern(_listPatterns[listPatternKey]);
            // Each current value of the list is passed as the fallback, so an attribute that is
            // missing leaves the property unchanged, including any value the pattern just set.
            list.StartNumber = GetAttribute("StartNumber", list.StartNumber);
            list.Interval = GetAttribute("Interval", list.Interval);
            list.Width = LoadWidth(list.Width);
            list.Height = LoadHeight(list.Height);
            list.KeepSolid = GetAttribute("KeepSolid", list.KeepSolid);

            // Collects the compound settings for this list under keys such as "Bullets.Type" or
            // "Margins.Left" until they are converted at the end of the method.
            PropertyCollection listProperties = new PropertyCollection();
            // The value "Default" resets bullets and borders to freshly constructed objects at
            // once. For margins, paddings and background it only skips the shorthand. In every
            // case the dotted attributes and child elements read below can still add keys, and
            // GetListBullets or GetBorders at the end may then replace that reset object.
            if (ContainsAttribute("Bullets", "Default"))
                list.Bullets = new Infragistics.Documents.Reports.Report.List.Bullets();
            else LoadListBullets("Bullets", listProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Bullets", null)));
            if (ContainsAttribute("Borders", "Default"))
                list.Borders = new Borders();
            else LoadBorders("Borders", listProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Borders", null)));
            if (!ContainsAttribute("Margins", "Default"))
                LoadMargins("Margins", listProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Margins", null)));
            if (!ContainsAttribute("Paddings", "Default"))
                LoadPaddings("Paddings", listProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Paddings", null)));
            if (!ContainsAttribute("Background", "Default"))
                LoadBackground("Background", listProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Background", null)));
            // The dotted-attribute pass runs after the shorthand, so Bullets="Circle" together
            // with Bullets.Type="Square" ends up as "Square".
            LoadListBullets("Bullets", "Bullets", listProperties);
            LoadBorders("Borders", "Borders", listProperties);
            LoadMargins("Margins", "Margins", listProperties);
            LoadPaddings("Paddings", "Paddings", listProperties);
            LoadBackground("Background", "Background", listProperties);

            // An empty element such as <List/> has no end tag, so the child loop is skipped.
            // Entering the loop in that case would consume the siblings of the list.
            if (!_reader.IsEmptyElement)
            {
                bool inside = true;
                while (inside)
                {
                    // If the input ends before the closing tag, the method returns here and none
                    // of the collected bullets, borders, margins, paddings or background are
                    // assigned.
                    if (!Next())
                        return;
                    // Node names that are not in _listSymbols are skipped, which includes end tags
                    // of nested elements with other names.
                    if (_listSymbols.ContainsKey(_reader.Name))
                    {
                        short symbol = _listSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (symbol)
                                {
                                    // Child elements use an empty path, so their plain attribute
                                    // names (Type, Style and so on) are read straight from the
                                    // child and override both the shorthand and the dotted
                                    // attributes.
                                    case 2: LoadListBullets("Bullets", "", listProperties);
                                        break;
                                    case 3: LoadBorders("Borders", "", listProperties);
                                        break;
                                    case 4: LoadMargins("Margins", "", listProperties);
                                        break;
                                    case 5: LoadPaddings("Paddings", "", listProperties);
                                        break;
                                    case 6: LoadBackground("Background", "", listProperties);
                                        break;
                                    // The item is added to the list before it is loaded, so the
                                    // item order follows document order. LoadListItem consumes the
                                    // item's content up to its end tag before this loop continues.
                                    case 7: LoadListItem(list.AddItem());
                                        break;
                                }
                                break;
                            // Symbol 1 in the table ends the loop only when it appears as an end
                            // tag. Start tags with that symbol fall through the inner switch
                            // unchanged.
                            case XmlNodeType.EndElement: if (symbol == 1)
                                    inside = false;
                                break;
                        }
                    }
                }
            }

            // Each Get* helper builds its object from the keys gathered so far. A null result
            // leaves the current value on the list, whether that came from the pattern or from a
            // "Default" reset.
            Bullets bullets = GetListBullets("Bullets", listProperties);
            Borders borders = GetBorders("Borders", listProperties);
            Margins margins = GetMargins("Margins", listProperties);
            Paddings paddings = GetPaddings("Paddings", listProperties);
            Background background = GetBackground("Background", listProperties);
            if (bullets != null)
                list.Bullets = bullets;
            if (borders != null)
                list.Borders = borders;
            if (margins != null)
                list.Margins = margins;
            if (paddings != null)
                list.Paddings = paddings;
            if (background != null)
                list.Background = background;
        }

        /// <summary>
        /// Interprets the positional Bullets shorthand. One value sets the type, two add the style,
        /// and three add an indent converted with Converter.ToPoints. Any other count, including
        /// four or more values, sets nothing. For example, "Circle Bold 10" gives Type "Circle",
        /// Style "Bold" and Indent ToPoints("10").
        /// </summary>
        private static void LoadListBullets(string category, PropertyCollection properties, string[] values)
        {
            if (values == null || values.Length == 0)
                return;
            category += ".";
            switch (values.Length)
            {
                case 1:
                    properties.SetValue(category + "Type", values[0]);
                    break;
                case 2:
                    properties.SetValue(category + "Type", values[0]);
                    properties.SetValue(category + "Style", values[1]);
                    break;
                case 3:
                    properties.SetValue(category + "Type", values[0]);
                    properties.SetValue(category + "Style", values[1]);
                    properties.SetValue(category + "Indent", Converter.ToPoints(values[2]));
                    break;
            }
        }

        /// <summary>
        /// Reads bullet settings from attributes named path + key. A key is set only when its
        /// attribute exists, so settings stored earlier in the collection are not overwritten with
        /// defaults. With path "Bullets" the names read are Bullets.Type, Bullets.Style and so on.
        /// With an empty path they are Type, Style and so on.
        /// </summary>
        private void LoadListBullets(string category, string path, PropertyCollection properties)
        {
            category += ".";
            if (path.Length > 0) path += ".";
            if (ContainsAttribute(path + "Type"))
                properties.SetValue(category + "Type", GetAttribute(path + "Type", "BlackCircle"));
            if (ContainsAttribute(path + "Style"))
                properties.SetValue(category + "Style", GetAttribute(path + "Style", (string)null));
            if (ContainsAttribute(path + "Template"))
                properties.SetValue(category + "Template", GetAttribute(path + "Template", (string)null));
            if (ContainsAttribute(path + "Glyph"))
                properties.SetValue(category + "Glyph", GetAttribute(path + "Glyph", 0));
            if (ContainsAttribute(path + "Indent"))
                properties.SetValue(category + "Indent", GetAttribute(path + "Indent", 15.0f));
            if (ContainsAttribute(path + "OffsetX"))
                properties.SetValue(category + "OffsetX", GetAttribute(path + "OffsetX", 0.0f));
            if (ContainsAttribute(path + "OffsetY"))
                properties.SetValue(category + "OffsetY", GetAttribute(path + "OffsetY", 0.0f));
        }

        /// <summary>
        /// Loads one list item. It reads the keep flags, then dispatches each child element, in
        /// document order, to the matching Add* call on the item followed by the element's own
        /// loader. Several of those loaders (LoadList, LoadQuickList and others) recurse back into
        /// this reader, so nesting depth follows the XML.
        /// </summary>
        private void LoadListItem(IListItem item)
        {
            item.KeepSolid = GetAttribute("KeepSolid", item.KeepSolid);
            item.KeepWithNext = GetAttribute("KeepWithNext", item.KeepWithNext);
            // A self-closing item has no content and no end tag, so the method returns before
            // reading any further nodes.
            if (_reader.IsEmptyElement)
                return;

            while (true)
            {
                if (!Next())
                    return;
                if (_listItemSymbols.ContainsKey(_reader.Name))
                {
                    short symbol = _listItemSymbols[_reader.Name];
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (symbol)
                            {
                                case 2: LoadQuickText(item.AddQuickText(GetAttribute("Content", null)));
                                    break;
                                // Quick images and full images build the image object the same way
                                // from Source, Converter and Compressor. They differ only in the
                                // Add* method and the loader that receives the result.
                                case 3:
                                    string source1 = GetAttribute("Source", null);
                                    ImageConverter converter1 = LoadImageConverter(Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor compressor1 = LoadImageCompressor(Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Compressor", null)));
                                    Infragistics.Documents.Reports.Graphics.Image image1 = GetImage(source1, converter1, compressor1);
                                    LoadQuickImage(item.AddQuickImage(image1));
                                    break;
                                case 4: LoadQuickList(item.AddQuickList());
                                    break;
                                case 5: LoadQuickTable(item.AddQuickTable());
                                    break;
                                case 6: LoadText(item.AddText());
                                    break;
                                case 7:
                                    string source = GetAttribute("Source", null);
                                    ImageConverter converter = LoadImageConverter(Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor compressor = LoadImageCompressor(Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Compressor", null)));
                                    Infragistics.Documents.Reports.Graphics.Image image = GetImage(source, converter, compressor);
                                    LoadImage(item.AddImage(image));
                                    break;
                                case 8: LoadMetafile(item.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                    break;
                                case 9: LoadRule(item.AddRule());
                                    break;
                                case 10: LoadGap(item.AddGap());
                                    break;
                                case 11: LoadGroup(item.AddGroup());
                                    break;
                                case 12: LoadChain(item.AddChain());
                                    break;
                                case 13: LoadBand(item.AddBand());
                                    break;
                                case 14: LoadTable(item.AddTable());
                                    break;
                                case 15: LoadGrid(item.AddGrid());
                                    break;
                                case 16: LoadFlow(item.AddFlow());
                                    break;
                                case 17: LoadList(item.AddList());
                                    break;
                                case 18: LoadTree(item.AddTree());
                                    break;
                                case 19: LoadSite(item.AddSite());
                                    break;
                                case 20: LoadCanvas(item.AddCanvas());
                                    break;
                                case 21: LoadRotator(item.AddRotator());
                                    break;
                                case 22: LoadContainer(item.AddContainer(GetAttribute("Name", null)));
                                    break;
                                // The Container attribute is used as a key into _containers, so
                                // the named container has to be registered before this condition
                                // is read. The Fit flag defaults to false.
                                case 23: LoadCondition(item.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                    break;
                                case 24: LoadStretcher(item.AddStretcher());
                                    break;
                                // Dummies and page breaks have no attributes to load, so they are
                                // only added.
                                case 25: item.AddDummy();
                                    break;
                                case 26: item.AddPageBreak();
                                    break;
                                case 27: LoadTOC(item.AddTOC());
                                    break;
                                case 28: LoadIndex(item.AddIndex());
                                    break;
                            }
                            break;
                        // Unlike the list loop, this loop returns directly at its end tag because
                        // there is nothing left to assign afterwards.
                        case XmlNodeType.EndElement: if (symbol == 1)
                                return;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a reusable list pattern and registers it in _listPatterns under its Id, which
        /// LoadList looks up through its Pattern attribute. Unlike LoadList, there is no "Default"
        /// handling here: every shorthand is parsed, followed by the dotted attributes and then the
        /// child elements.
        /// </summary>
        private void LoadListPattern()
        {
            string patternKey = GetAttribute("Id", null);
            ListPattern pattern = new ListPattern();
            // Without attributes the pattern starts numbering at 1 and uses an Interval of 5.0.
            pattern.StartNumber = GetAttribute("StartNumber", 1);
            pattern.Interval = GetAttribute("Interval", 5.0f);
            PropertyCollection patternProperties = new PropertyCollection();
            LoadListBullets("Bullets", patternProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Bullets", null)));
            LoadListBullets("Bullets", "Bullets", patternProperties);
            LoadBorders("Borders", patternProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", patternProperties);
            LoadMargins("Margins", patternProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", patternProperties);
            LoadPaddings("Paddings", patternProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", patternProperties);
            LoadBackground("Background", patternProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", patternProperties);

            if (!_reader.IsEmptyElement)
            {
                bool inside = true;
                while (inside)
                {
                    // If the input ends early, the method returns before the pattern is added to
                    // _listPatterns, so later lists cannot find it under this Id.
                    if (!Next())
                        return;
                    if (_listPatternSymbols.ContainsKey(_reader.Name))
                    {
                        short symbol = _listPatternSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (symbol)
                                {
                                    case 2: LoadListBullets("Bullets", "", patternProperties);
                                        break;
                                    case 3: LoadBorders("Borders", "", patternProperties);
                                        break;
                                    case 4: LoadMargins("Margins", "", patternProperties);
                                        break;
                                    case 5: LoadPaddings("Paddings", "", patternProperties);
                                        break;
                                    case 6: LoadBackground("Background", "", patternProperties);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement: if (symbol == 1)
                                    inside = false;
                                break;
                        }
                    }
                }
            }

            Bullets bullets = GetListBullets("Bullets", patternProperties);
            Borders borders = GetBorders("Borders", patternProperties);
            Margins margins = GetMargins("Margins", patternProperties);
            Paddings paddings = GetPaddings("Paddings", patternProperties);
            Background background = GetBackground("Background", patternProperties);
            if (bullets != null)
                pattern.Bullets = bullets;
            if (borders != null)
                pattern.Borders = borders;
            if (margins != null)
                pattern.Margins = margins;
            if (paddings != null)
                pattern.Paddings = paddings;
            if (background != null)
                pattern.Background = background;

            // The pattern is registered only after all of its children have been read, so it is
            // complete by the time any list refers to it.
            _listPatterns.Add(patternKey, pattern);
        }

        /// <summary>
        /// Parses a positional six-value matrix. The first four values are plain numbers parsed
        /// with Converter.NumberFormatInfo, and the last two are offsets converted with
        /// Converter.ToPoints. Fewer than six values set nothing, and values past the sixth are
        /// ignored. For example, "1 0 0 1 10 20" is the identity matrix moved by ToPoints("10") and
        /// ToPoints("20").
        /// </summary>
        private static void LoadMatrix(string category, PropertyCollection properties, string[] values)
        {
            if (values == null || values.Length < 6)
                return;

            category += ".";
            properties.SetValue(category + "M11", Convert.ToSingle(values[0], Converter.NumberFormatInfo));
            properties.SetValue(category + "M12", Convert.ToSingle(values[1], Converter.NumberFormatInfo));
            properties.SetValue(category + "M21", Convert.ToSingle(values[2], Converter.NumberFormatInfo));
            properties.SetValue(category + "M22", Convert.ToSingle(values[3], Converter.NumberFormatInfo));
            properties.SetValue(category + "OffsetX", Converter.ToPoints(values[4]));
            properties.SetValue(category + "OffsetY", Converter.ToPoints(values[5]));
        }

        /// <summary>
        /// Unlike the other dotted readers, this one writes all six keys every time. A missing
        /// attribute keeps the value already in the collection or, if there is none, the identity
        /// default (M11 and M22 are 1, everything else 0). The stored values are cast to float, so
        /// whatever sits under these keys has to be a float.
        /// </summary>
        private void LoadMatrix(string category, string path, PropertyCollection properties)
        {
            category += ".";
            if (path.Length > 0) path += ".";
            properties.SetValue(category + "M11", GetAttribute(path + "M11", (float)properties.GetValue(category + "M11", 1.0f)));
            properties.SetValue(category + "M12", GetAttribute(path + "M12", (float)properties.GetValue(category + "M12", 0.0f)));
            properties.SetValue(category + "M21", GetAttribute(path + "M21", (float)properties.GetValue(category + "M21", 0.0f)));
            properties.SetValue(category + "M22", GetAttribute(path + "M22", (float)properties.GetValue(category + "M22", 1.0f)));
            properties.SetValue(category + "OffsetX", GetAttribute(path + "OffsetX", (float)properties.GetValue(category + "OffsetX", 0.0f)));
            properties.SetValue(category + "OffsetY", GetAttribute(path + "OffsetY", (float)properties.GetValue(category + "OffsetY", 0.0f)));
        }

        /// <summary>
        /// Loads a metafile's width and its box settings: borders, margins, paddings and
        /// background. The order is shorthand, then dotted attributes, then child elements, so a
        /// later source overrides an earlier one. Only the width is read here.
        /// </summary>
        private void LoadMetafile(IMetafile metafile)
        {
            metafile.Width = LoadWidth(metafile.Width);

            PropertyCollection metafileProperties = new PropertyCollection();
            LoadBorders("Borders", metafileProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Borders", null)));
            LoadBorders("Borders", "Borders", metafileProperties);
            LoadMargins("Margins", metafileProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", metafileProperties);
            LoadPaddings("Paddings", metafileProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", metafileProperties);
            LoadBackground("Background", metafileProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", metafileProperties);

            // Children are read only for non-empty elements. If the input ends early, the method
            // returns before any of the box settings are assigned.
            if (!_reader.IsEmptyElement)
            {
                bool inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (_metafileSymbols.ContainsKey(_reader.Name))
                    {
                        short symbol = _metafileSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (symbol)
                                {
                                    case 2: LoadBorders("Borders", "", metafileProperties);
                                        break;
                                    case 3: LoadMargins("Margins", "", metafileProperties);
                                        break;
                                    case 4: LoadPaddings("Paddings", "", metafileProperties);
                                        break;
                                    case 5: LoadBackground("Background", "", metafileProperties);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement: if (symbol == 1)
                                    inside = false;
                                break;
                        }
                    }
                }
            }

            Borders borders = GetBorders("Borders", metafileProperties);
            Margins margins = GetMargins("Margins", metafileProperties);
            Paddings paddings = GetPaddings("Paddings", metafileProperties);
            Background background = GetBackground("Background", metafileProperties);
            if (borders != null)
                metafile.Borders = borders;
            if (margins != null)
                metafile.Margins = margins;
            if (paddings != null)
                metafile.Paddings = paddings;
            if (background != null)
                metafile.Background = background;
        }

        /// <summary>
        /// Expands the positional Paddings shorthand. One value applies to all four sides. Two
        /// values give the horizontal then the vertical padding. Four values give left, right, top
        /// and bottom. A count of three, or more than four, sets nothing. For example, "2 4" gives
        /// Left and Right of ToPoints("2") and Top and Bottom of ToPoints("4").
        /// </summary>
        private static void LoadPaddings(string category, PropertyCollection properties, string[] values)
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
        /// Horizontal and Vertical are applied before the single sides, so a side attribute wins
        /// over them. For example, Horizontal=5 with Left=2 gives Left 2 and Right 5.
        /// </summary>
        private void LoadPaddings(string category, string path, PropertyCollection properties)
        {
            category += ".";
            if (path.Length > 0) path += ".";
            if (ContainsAttribute(path + "Horizontal"))
            {
                float horizontalPadding = GetAttribute(path + "Horizontal", 0.0f);
                properties.SetValue(category + "Left", horizontalPadding);
                properties.SetValue(category + "Right", horizontalPadding);
            }
            if (ContainsAttribute(path + "Vertical"))
            {
                float verticalPadding = GetAttribute(path + "Vertical", 0.0f);
                properties.SetValue(category + "Top", verticalPadding);
                properties.SetValue(category + "Bottom", verticalPadding);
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
        /// Loads a section page: its size and blank flag, its box settings, and any positioned
        /// content or shapes among its children. Content is added in document order. Borders,
        /// margins, paddings and background are assigned only after the closing tag.
        /// </summary>
        private void LoadPage(ISectionPage page)
        {
            // Blank falls back to false rather than to the page's current value, so a page without
            // the attribute is always marked as not blank.
            page.Blank = GetAttribute("Blank", false);
            page.Width = GetAttribute("Width", page.Width);
            page.Height = GetAttribute("Height", page.Height);

            PropertyCollection pageProperties = new PropertyCollection();
            // Only borders are reset to a new object for "Default". For margins, paddings and
            // background the value "Default" only skips the shorthand, and the dotted attributes
            // and child elements are still read.
            if (ContainsAttribute("Borders", "Default"))
                page.Borders = new Borders();
            else LoadBorders("Borders", pageProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Borders", null)));
            if (!ContainsAttribute("Margins", "Default"))
                LoadMargins("Margins", pageProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Margins", null)));
            if (!ContainsAttribute("Paddings", "Default"))
                LoadPaddings("Paddings", pageProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Paddings", null)));
            if (!ContainsAttribute("Background", "Default"))
                LoadBackground("Background", pageProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBorders("Borders", "Borders", pageProperties);
            LoadMargins("Margins", "Margins", pageProperties);
            LoadPaddings("Paddings", "Paddings", pageProperties);
            LoadBackground("Background", "Background", pageProperties);

            if (!_reader.IsEmptyElement)
            {
                bool inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (_pageSymbols.ContainsKey(_reader.Name))
                    {
                        short symbol = _pageSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (symbol)
                                {
                                    case 2: LoadBorders("Borders", "", pageProperties);
                                        break;
                                    case 3: LoadMargins("Margins", "", pageProperties);
                                        break;
                                    case 4: LoadPaddings("Paddings", "", pageProperties);
                                        break;
                                    case 5: LoadBackground("Background", "", pageProperties);
                                        break;
                                    // Positioned content reads Left, Top and Angle from the child
                                    // element, each defaulting to 0, and passes them to the page's
                                    // Add* call before the child's own loader runs.
                                    case 6: LoadText(page.AddText(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 7:
                                        string source = GetAttribute("Source", null);
                                        ImageConverter converter = LoadImageConverter(Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Converter", null)));
                                        ImageCompressor compressor = LoadImageCompressor(Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Compressor", null)));
                                        Infragistics.Documents.Reports.Graphics.Image image = GetImage(source, converter, compressor);
                                        LoadImage(page.AddImage(image, GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 8: LoadMetafile(page.AddMetafile(GetMetafile(GetAttribute("Source", null)), GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 9: LoadRule(page.AddRule(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 10: LoadGroup(page.AddGroup(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 11: LoadBand(page.AddBand(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 12: LoadTable(page.AddTable(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 13: LoadGrid(page.AddGrid(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 14: LoadFlow(page.AddFlow(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 15: LoadList(page.AddList(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 16: LoadTree(page.AddTree(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    case 17: LoadSite(page.AddSite(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                    // Shapes are added through page.Shapes without any position
                                    // arguments. Their placement comes from each shape's own
                                    // loader.
                                    case 18: LoadLabel(page.Shapes.AddLabel());
                                        break;
                                    case 19: LoadLine(page.Shapes.AddLine());
                                        break;
                                    case 20: LoadPolyline(page.Shapes.AddPolyline());
                                        break;
                                    case 21: LoadPolygon(page.Shapes.AddPolygon());
                                        break;
                                    case 22: LoadRectangle(page.Shapes.AddRectangle());
                                        break;
                                    case 23: LoadEllipse(page.Shapes.AddEllipse());
                                        break;
                                    case 24: LoadArc(page.Shapes.AddArc());
                                        break;
                                    case 25: LoadPie(page.Shapes.AddPie());
                                        break;
                                    case 26: LoadPath(page.Shapes.AddPath());
                                        break;
                                    case 27: LoadCanvas(page.AddCanvas(GetAttribute("Left", 0.0f), GetAttribute("Top", 0.0f), GetAttribute("Angle", 0.0f)));
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement: if (symbol == 1)
                                    inside = false;
                                break;
                        }
                    }
                }
            }

            Borders borders = GetBorders("Borders", pageProperties);
            Margins margins = GetMargins("Margins", pageProperties);
            Paddings paddings = GetPaddings("Paddings", pageProperties);
            Background background = GetBackground("Background", pageProperties);
            if (borders != null)
                page.Borders = borders;
            if (margins != null)
                page.Margins = margins;
            if (paddings != null)
                page.Paddings = paddings;
            if (background != null)
                page.Background = background;
        }

        /// <summary>
        /// Creates a new PageNumbering and fills it from the current element, and the method always
        /// returns it. If the input ends before the closing tag, the partly loaded object is
        /// returned without its alignment.
        /// </summary>
        private PageNumbering LoadPageNumbering()
        {
            PageNumbering numbering = new PageNumbering();
            numbering.Style = LoadStyle(numbering.Style);
            numbering.Template = GetAttribute("Template", numbering.Template);
            // Enum.Parse is called with ignoreCase set to false, so the format name has to match a
            // PageNumberFormat member exactly, including its case, or an exception is thrown. A
            // missing attribute parses as "Decimal".
            numbering.Format = (PageNumberFormat)Enum.Parse(typeof(PageNumberFormat), GetAttribute("Format", "Decimal"), false);
            numbering.First = GetAttribute("First", numbering.First);
            numbering.Continue = GetAttribute("Continue", numbering.Continue);
            numbering.SkipFirst = GetAttribute("SkipFirst", numbering.SkipFirst);
            numbering.OffsetX = GetAttribute("OffsetX", numbering.OffsetX);
            numbering.OffsetY = GetAttribute("OffsetY", numbering.OffsetY);
            PropertyCollection numberingProperties = new PropertyCollection();
            // Alignment uses the same shorthand, dotted-attribute and child-element order as the
            // box settings. It is applied only when GetPageNumberAlignment returns a non-null
            // result.
            LoadAlignment("Alignment", numberingProperties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Alignment", null)));
            LoadAlignment("Alignment", "Alignment", numberingProperties);

            if (!_reader.IsEmptyElement)
            {
                bool inside = true;
                while (inside)
                {
                    if (!Next())
                        return numbering;
                    if (_pageNumberingSymbols.ContainsKey(_reader.Name))
                    {
                        short symbol = _pageNumberingSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element: if (symbol == 2)
                                    LoadAlignment("Alignment", "", numberingProperties);
                                break;
                            case XmlNodeType.EndElement: if (symbol == 1)
                                    inside = false;
                                break;
                        }
                    }
                }
            }

            PageNumberAlignment alignment = GetPageNumberAlignment("Alignment", numberingProperties);
            if (alignment != null)
                numbering.Alignment = alignment;
            return numbering;
        }

        /// <summary>
        /// A single value is looked up by name through PageSizes.GetPageSize, and an unknown name
        /// sets nothing. Two values are an explicit width and height converted with
        /// Converter.ToPoints. Any other count is ignored.
        /// </summary>
        private static void LoadPageSize(string category, PropertyCollection properties, string[] values)
        {
            if (values == null || values.Length == 0)
                return;

            category += ".";
            switch (values.Length)
            {
                case 1:
                    PageSize pageSize = PageSizes.GetPageSize(values[0]);
                    if (pageSize != null)
                    {
                        properties.SetValue(category + "Width", pageSize.Width);
                        properties.SetValue(category + "Height", pageSize.Height);
                    }
                    break;
                case 2:
                    properties.SetValue(category + "Width", Converter.ToPoints(values[0]));
                    properties.SetValue(category + "Height", Converter.ToPoints(values[1]));
                    break;
            }
        }

        /// <summary>
        /// Each dimension is written only when its attribute exists. The Letter dimensions serve
        /// only as the fallback passed to GetAttribute.
        /// </summary>
        private void LoadPageSize(string category, string path, PropertyCollection properties)
        {
            category += ".";
            if (path.Length > 0) path += ".";
            if (ContainsAttribute(path + "Width"))
                properties.SetValue(category + "Width", GetAttribute(path + "Width", PageSizes.Letter.Width));
            if (ContainsAttribute(path + "Height"))
                properties.SetValue(category + "Height", GetAttribute(path + "Height", PageSizes.Letter.Height));
        }

        /// <summary>
        /// Missing attributes keep the password's current owner and user values.
        /// </summary>
        private void LoadPassword(IPassword password)
        {
            password.Owner = GetAttribute("Owner", password.Owner);
            password.User = GetAttribute("User", password.User);
        }

        /// <summary>
        /// Loads a vector path. The pen and brush come from attributes and child elements. Drawing
        /// commands are child elements applied in document order, so the sequence of MoveTo,
        /// LineTo, CurveTo and ClosePath children defines the outline exactly as written.
        /// </summary>
        private void LoadPath(IPath path)
        {
            PropertyCollection properties = new PropertyCollection();
            LoadPen("Pen", properties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Pen", null)));
            LoadPen("Pen", "Pen", properties);
            LoadBrush("Brush", properties, Infragistics.Documents.Reports.Utils.Converter.Split(GetAttribute("Brush", null)));
            LoadBrush("Brush", "Brush", properties);
            if (!_reader.IsEmptyElement)
            {
                bool inside = true;
                while (inside)
                {
                    if (!Next())
                        return;
                    if (_pathSymbols.ContainsKey(_reader.Name))
                    {
                        short symbol = _pathSymbols[_reader.Name];
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (symbol)
                                {
                                    case 2: LoadPen("Pen", "", properties);
                                        break;
                                    case 3: LoadBrush("Brush", "", properties);
                                        break;
                                    // Missing coordinates default to 0, so a bare MoveTo or LineTo
                                    // element goes to the origin.
                                    case 4: float xmt = GetAttribute("X", 0.0f);
                                        float ymt = GetAttribute("Y", 0.0f);
                                        path.MoveTo(xmt, ymt);
                                        break;
                                    case 5: float xlt = GetAttribute("X", 0.0f);
                                        float ylt = GetAttribute("Y", 0.0f);
                                        path.LineTo(xlt, ylt);
                                        break;
                                    // CurveTo takes three points: (X1,Y1), (X2,Y2) and the end
                                    // point (X3,Y3), each coordinate defaulting to 0.
                                    case 6: float xct1 = GetAttribute("X1", 0.0f);
                                        float yct1 = GetAttribute("Y1", 0.0f);
                                        float xct2 = GetAttribute("X2", 0.0f);
                                        float yct2 = GetAttribute("Y2", 0.0f);
                                        float xct3 = GetAttribute("X3", 0.0f);
                                        float yct3 = GetAttribute("Y3", 0.0f);
                                        path.CurveTo(xct1, yct1, xct2, yct2, xct3, yct3);
                                        break;
                                    case 7: path.ClosePath();
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement: if (symbol == 1)
                                    inside = false;
                                break;
                        }
                    }
                }
            }
            // The pen and brush are assigned whatever GetPen and GetBrush return, with no null
            // check. The early return above skips these two assignments as well.
            path.Pen = GetPen("Pen", properties);
            path.Brush = GetBrush("Brush", properties);
        }

        /// <summary>
        /// Dispatches every pattern definition in a patterns block to its own loader, each of which
        /// stores its pattern for later lookup by key. The block has to be read before any element
        /// that names one of these patterns.
        /// </summary>
        private void LoadPatterns()
        {
            if (_reader.IsEmptyElement)
                return;
            while (true)
            {
                if (!Next())
                    return;
                if (_patternsSymbols.ContainsKey(_reader.Name))
                {
                    short symbol = _patternsSymbols[_reader.Name];
                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (symbol)
                            {
                                case 2: LoadTextPattern();
                                    break;
                                case 3: LoadTablePattern();
                                    break;
                                case 4: LoadGridPattern();
                                    break;
                                case 5: LoadFlowPattern();
                                    break;
                                case 6: LoadListPattern();
                                    break;
                                case 7: LoadTreePattern();
                                    break;
                            }
                            break;
                        // Returns at the block's own end tag. Nested end tags are either handled
                        // by the pattern loaders or ignored here.
                        case XmlNodeType.EndElement: if (symbol == 1)
                                return;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a named pen in _linkedPens. The pen's properties are read from plain attribute
        /// names on this element because the path is empty.
        /// </summary>
        private void LoadPen()
        {
            string penKey = GetAttribute("Id", null);
            // A missing, empty or already registered Id throws ArgumentException with "Id" as the
            // message, so every pen key is unique and not empty.
            if (string.IsNullOrEmpty(penKey) || _linkedPens.ContainsKey(penKey))
                throw new ArgumentException("Id");
            PropertyCollection properties = new PropertyCollection();
            LoadPen("Pen", "", properties);
            Pen pen = GetPen("Pen", properties);
            // If GetPen returns null, nothing is registered under the key.
            if (pen != null)
                _linkedPens.Add(penKey, pen);
        }

        #endregion Private methods

        #endregion Methods
    }
}
