/*
 * Reads the text-related parts of a report XML document into report text objects, paragraph
 * patterns and table-of-contents levels. LoadText is the entry point for a text element: it
 * applies a named pattern, then style, scalar attributes and layout properties, and then walks the
 * element's children. Inline children are dispatched through per-element symbol tables to
 * LoadTextBlock, LoadTextLink, LoadTextBody and the small loaders, which add content to the IText
 * with an inherited style and hyperlink. All methods share the _reader cursor: each is entered
 * positioned on its element's start tag and consumes nodes up to the matching closing tag.
 */
using System;
using System.Xml;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using Font = Infragistics.Documents.Reports.Graphics.Font;
using Brush = Infragistics.Documents.Reports.Graphics.Brush;
using Size = Infragistics.Documents.Reports.Graphics.Size;
using Image = Infragistics.Documents.Reports.Graphics.Image;

namespace Infragistics.Documents.Reports.Report.IO.XML {    
	using Indents = Infragistics.Documents.Reports.Report.Text.Indents;
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    #region Reader

    internal partial class Reader {

        #region LoadText

        /// <summary>
        /// Layering order matters here: the pattern is applied first so that every later attribute
        /// overrides pattern values. The scalar attributes default to the text's current values, so
        /// an absent attribute keeps what the pattern set.
        /// </summary>
        private void LoadText(Text.IText text) {

            #region pattern.
            // A Pattern name with no registered pattern is silently ignored. Patterns are only
            // found if LoadTextPattern ran earlier for that Id.
            string pattern = GetAttribute("Pattern", (string)null);
            if (pattern != null && _textPatterns.ContainsKey(pattern)) {
                text.ApplyPattern(_textPatterns[pattern]);
            }
            #endregion
            #region style.
            // The style starts from the text's resolved style, so LoadStyle only changes what the
            // element's attributes specify.
            Text.Style style = LoadStyle(text.StyleResolved);
            // Font and Brush are parsed through a temporary PropertyCollection. A missing one
            // keeps the current style's value, and GetStyle then combines the pair into the final
            // style.
            if (ContainsAttribute("Font") || ContainsAttribute("Brush")) {
                Font font = style.Font;
                Brush brush = style.Brush;
                PropertyCollection properties = new PropertyCollection();
                if (ContainsAttribute("Font")) {
                    LoadFont("Font", properties, Converter.Split(GetAttribute("Font", (string)null)));
                    font = GetFont("Font", properties);
                }
                if (ContainsAttribute("Brush")) {
                    LoadBrush("Brush", properties, Converter.Split(GetAttribute("Brush", (string)null)));
                    brush = GetBrush("Brush", properties);
                }
                style = GetStyle(font, brush);
                // The collection is scratch space only. Font and brush were already extracted, so
                // clearing it drops nothing that is used later.
                properties.Clear();
            }
            // This same style object is captured for the body loop, so text nodes use it and not
            // any later change to text.Style.
            text.Style = style;
            #endregion
            #region other properties.
            // When Heading is absent, the default is the current heading's name, which parses back
            // to the same value. Enum.Parse is case-sensitive here and throws on an unknown name.
            text.Heading = (TextHeading)Enum.Parse(typeof(TextHeading), GetAttribute("Heading", text.Heading.ToString()), false);
            text.Caption = GetAttribute("Caption", text.Caption);
            text.Interval = GetAttribute("Interval", text.Interval);
            text.Width = LoadWidth(text.Width);
            text.Height = LoadHeight(text.Height);
            text.KeepSolid = GetAttribute("KeepSolid", text.KeepSolid);
            #endregion
            #region alignment, indents, tabs, borders, margins, paddings and background.
            // Layout properties are built in three layers inside properties2: the shorthand
            // attributes are read first, then the dotted attributes such as Alignment.Left, then
            // child elements while walking the body. Each later layer overwrites the keys set by
            // an earlier one.
            PropertyCollection properties2 = new PropertyCollection();
            if (!ContainsAttribute("Alignment", "Default")) {
                LoadAlignment("Alignment", properties2, Converter.Split(GetAttribute("Alignment", (string)null)));
            }
            if (!ContainsAttribute("Indents", "Default")) {
                LoadTextIndents("Indents", properties2, Converter.Split(GetAttribute("Indents", (string)null)));
            }
            if (!ContainsAttribute("Tabs", "Default")) {
                LoadTextTabs("Tabs", properties2, Converter.Split(GetAttribute("Tabs", (string)null)));
            }
            // Borders differ from the other categories: when the Default check succeeds, the text
            // receives a fresh Borders object instead of keeping its current borders.
            if (ContainsAttribute("Borders", "Default")) {
                text.Borders = new Borders();
            } else {
                LoadBorders("Borders", properties2, Converter.Split(GetAttribute("Borders", (string)null)));
            }
            if (!ContainsAttribute("Margins", "Default")) {
                LoadMargins("Margins", properties2, Converter.Split(GetAttribute("Margins", (string)null)));
            }
            if (!ContainsAttribute("Paddings", "Default")) {
                LoadPaddings("Paddings", properties2, Converter.Split(GetAttribute("Paddings", (string)null)));
            }
            if (!ContainsAttribute("Background", "Default")) {
                LoadBackground("Background", properties2, Converter.Split(GetAttribute("Background", (string)null)));
            }
            // The path argument names the attribute prefix. Passing "Alignment" reads attributes
            // like Alignment.X on this element, while the body loop passes "" to read plain
            // attributes on a child element.
            LoadAlignment("Alignment", "Alignment", properties2);
            LoadTextIndents("Indents", "Indents", properties2);
            LoadTextTabs("Tabs", "Tabs", properties2);
            LoadBorders("Borders", "Borders", properties2);
            LoadMargins("Margins", "Margins", properties2);
            LoadPaddings("Paddings", "Paddings", properties2);
            LoadBackground("Background", "Background", properties2);
            #endregion
            #region body, ...
            // An empty element has no body nodes, so reading past it would consume the parent's
            // content.
            if (!_reader.IsEmptyElement) {
                // Whitespace must be reported as nodes while inside a text body, because spaces
                // between words and inline elements are real content passed to AddContent.
                _reader.WhitespaceHandling = System.Xml.WhitespaceHandling.All;
                bool error = false;
                bool looping = true;
                while (looping) {
                    // Reaching end of input without the closing tag ends the loop instead of
                    // spinning.
                    if (_reader.EOF) {
                        break;
                    }
                    _reader.Read();
                    switch (_reader.NodeType) {
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:
                        if (!error) {
                            text.AddContent(_reader.Value, style, (Text.Hyperlink)null);
                        }
                        break;
                    case XmlNodeType.Element:
                        // Element names not in _textSymbols are skipped, but their inner text
                        // nodes still reach the Text case and are added as content.
                        if (_textSymbols.ContainsKey(_reader.Name)) {
                            switch (_textSymbols[_reader.Name]) {
                            case 2: LoadAlignment("Alignment", "", properties2); break;
                            case 3: LoadTextIndents("Indents", "", properties2); break;
                            case 4: LoadTextTabs("Tabs", "", properties2); break;
                            case 5: LoadBorders("Borders", "", properties2); break;
                            case 6: LoadMargins("Margins", "", properties2); break;
                            case 7: LoadPaddings("Paddings", "", properties2); break;
                            case 8: LoadBackground("Background", "", properties2); break;
                            case 9: text.LineNumbering = LoadTextLineNumbering(); break;
                            case 10: text.FirstLetter = LoadTextFirstLetter(); break;
                            // The first code-11 element replaces everything: content added so far
                            // is cleared and LoadTextBody fills the text. The flag then blocks all
                            // further text nodes and inline elements, so a second code-11 element
                            // is ignored. Codes 2 to 10 still apply afterwards, because they only
                            // set properties.
                            case 11:
                            if (!error) {
                                error = true; 
                                text.Clear();
                                LoadTextBody(text);
                            }
                            break;
                            case 12: if (!error) { LoadTextLink(text, style); } break;
                            case 13: if (!error) { LoadTextBlock(text, style, (Text.Hyperlink)null); } break;
                            case 14: if (!error) { LoadTextMergeCode(text, style, (Text.Hyperlink)null); } break;
                            case 15: if (!error) { LoadTextDateTime(text, style, (Text.Hyperlink)null); } break;
                            case 16: if (!error) { LoadTextPageNumber(text, style, (Text.Hyperlink)null); } break;
                            case 17: if (!error) { LoadTextLeader(text, style, (Text.Hyperlink)null); } break;
                            case 18: if (!error) { LoadTextTarget(text); } break;
                            case 19: if (!error) { LoadTextImage(text, (Text.Hyperlink)null); } break;
                            case 20: if (!error) { LoadBoldText(text, style, (Text.Hyperlink)null); } break;
                            case 21: if (!error) { LoadItalicText(text, style, (Text.Hyperlink)null); } break;
                            case 22: if (!error) { LoadUnderlinedText(text, style, (Text.Hyperlink)null); } break;
                            case 23: if (!error) { LoadAllCapsText(text, style, (Text.Hyperlink)null); } break;
                            case 24: if (!error) { LoadSmallCapsText(text, style, (Text.Hyperlink)null); } break;
                            case 25: if (!error) { LoadTextInjector(text, style, (Text.Hyperlink)null); } break;
                            }
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Only a closing tag whose name maps to code 1 ends the loop. Closing tags
                        // of other names are passed over.
                        if (_textSymbols.ContainsKey(_reader.Name) && _textSymbols[_reader.Name] == 1) {
                            looping = false;
                        }
                        break;
                    }
                }
                // Whitespace handling is set back to None, not to any earlier setting, so later
                // parsing sees no whitespace nodes.
                _reader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            }
            #endregion
            #region apply ...
            // Each getter builds one object from its category's keys. A null result leaves the
            // text's current value in place, which keeps pattern values when nothing in the XML
            // set that category.
            TextAlignment alignment = GetTextAlignment("Alignment", properties2);
            Text.Indents indents = GetTextIndents("Indents", properties2);
            Text.Tabs tabs = GetTextTabs("Tabs", properties2);
            Borders borders = GetBorders("Borders", properties2);
            Margins margins = GetMargins("Margins", properties2);
            Paddings paddings = GetPaddings("Paddings", properties2);
            Background background = GetBackground("Background", properties2);

            if (alignment != null) text.Alignment = alignment;
            if (indents != null) text.Indents = indents;
            if (tabs != null) text.Tabs = tabs;
            if (borders != null) text.Borders = borders;
            if (margins != null) text.Margins = margins;
            if (paddings != null) text.Paddings = paddings;
            if (background != null) text.Background = background;
            #endregion
        }

        #endregion

        #region LoadTextBlock

        /// <summary>
        /// Reads an inline run whose own style attributes refine the inherited style, and adds its
        /// text and nested inline elements under the given hyperlink. A nested link starts its own
        /// hyperlink instead.
        /// </summary>
        private void LoadTextBlock(Text.IText text, Text.Style style, Text.Hyperlink hyperlink) {
            #region style.
            // Unlike LoadText, the scratch collection below is not cleared, which has no effect
            // because it is local and discarded.
            style = LoadStyle(style);
            if (ContainsAttribute("Font") || ContainsAttribute("Brush")) {
                Font font = style.Font;
                Brush brush = style.Brush;
                PropertyCollection properties = new PropertyCollection();
                if (ContainsAttribute("Font")) {
                    LoadFont("Font", properties, Converter.Split(GetAttribute("Font", (string)null)));
                    font = GetFont("Font", properties);
                }
                if (ContainsAttribute("Brush")) {
                    LoadBrush("Brush", properties, Converter.Split(GetAttribute("Brush", (string)null)));
                    brush = GetBrush("Brush", properties);
                }
                style = GetStyle(font, brush);
            }
            #endregion

            #region body.
            // A self-closing block carries only style, so there is nothing to add.
            if (_reader.IsEmptyElement) return;
            while (true) {
                if (_reader.EOF) break;
                _reader.Read();
                switch (_reader.NodeType) {
                case XmlNodeType.Text:
                case XmlNodeType.Whitespace:
                    text.AddContent(_reader.Value, style, hyperlink);
                    break;
                case XmlNodeType.Element:
                    if (_textBlockSymbols.ContainsKey(_reader.Name)) {
                        switch (_textBlockSymbols[_reader.Name]) {
                        case 2: LoadTextMergeCode(text, style, hyperlink); break;
                        case 3: LoadTextDateTime(text, style, hyperlink); break;
                        case 4: LoadTextPageNumber(text, style, hyperlink); break;
                        case 5: LoadTextLeader(text, style, hyperlink); break;
                        case 6: LoadTextTarget(text); break;
                        case 7: LoadTextImage(text, hyperlink); break;
                        case 8: LoadTextLink(text, style); break;
                        case 9: LoadBoldText(text, style, hyperlink); break;
                        case 10: LoadItalicText(text, style, hyperlink); break;
                        case 11: LoadUnderlinedText(text, style, hyperlink); break;
                        case 12: LoadAllCapsText(text, style, hyperlink); break;
                        case 13: LoadSmallCapsText(text, style, hyperlink); break;
                        case 14: LoadTextInjector(text, style, hyperlink); break;
                        }
                    }
                    break;
                case XmlNodeType.EndElement:
                    // Returning on the code-1 closing tag leaves the reader on that tag, so the
                    // caller's loop resumes with the next sibling node.
                    if (_textBlockSymbols.ContainsKey(_reader.Name) && _textBlockSymbols[_reader.Name] == 1) return;
                    break;
                }
            }
            #endregion
        }

        #endregion
        #region LoadTextBody

        /// <summary>
        /// Fills the text from a body element with no hyperlink. Each run and inline element takes
        /// text.StyleResolved, which is read again per node, not captured once.
        /// </summary>
        private void LoadTextBody(Text.IText text) {
            #region body.
            if (_reader.IsEmptyElement) return;
            while (true) {
                if (_reader.EOF) break;
                _reader.Read();
                switch (_reader.NodeType) {
                case XmlNodeType.Text:
                case XmlNodeType.Whitespace:
                    text.AddContent(_reader.Value, text.StyleResolved, (Text.Hyperlink)null);
                    break;
                case XmlNodeType.Element:
                    if (_textBodySymbols.ContainsKey(_reader.Name)) {
                        switch (_textBodySymbols[_reader.Name]) {
                        case 2: LoadTextLink(text, text.StyleResolved); break;
                        case 3: LoadTextBlock(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 4: LoadTextMergeCode(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 5: LoadTextDateTime(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 6: LoadTextPageNumber(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 7: LoadTextLeader(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 8: LoadTextTarget(text); break;
                        case 9: LoadTextImage(text, (Text.Hyperlink)null); break;
                        case 10: LoadBoldText(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 11: LoadItalicText(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 12: LoadUnderlinedText(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 13: LoadAllCapsText(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 14: LoadSmallCapsText(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        case 15: LoadTextInjector(text, text.StyleResolved, (Text.Hyperlink)null); break;
                        }
                    }
                    break;
                case XmlNodeType.EndElement:
                    if (_textBodySymbols.ContainsKey(_reader.Name) && _textBodySymbols[_reader.Name] == 1) return;
                    break;
                }
            }
            #endregion
        }

        #endregion
        #region LoadTextDateTime

        /// <summary>
        /// A missing Format attribute passes null to AddDateTime. The style is refined from the
        /// element's own attributes before the field is added.
        /// </summary>
        private void LoadTextDateTime(Text.IText text, Text.Style style, Text.Hyperlink hyperlink) {
            string format = GetAttribute("Format", (string)null);
            style = LoadStyle(style);
            text.AddDateTime(format, style, hyperlink);
        }

        #endregion
        #region LoadTextFirstLetter

        /// <summary>
        /// Builds a first-letter setting from the element's style attributes and Indents, read in
        /// shorthand, dotted and child-element layers. It uses the generic LoadIndents, not
        /// LoadTextIndents.
        /// </summary>
        private Text.FirstLetter LoadTextFirstLetter() {
            #region style, ...
            Text.FirstLetter firstLetter = new Text.FirstLetter();
            firstLetter.Style = LoadStyle(firstLetter.Style);
            PropertyCollection properties = new PropertyCollection();
            LoadIndents("Indents", properties, Converter.Split(GetAttribute("Indents", (string)null)));
            LoadIndents("Indents", "Indents", properties);
            #endregion
            #region body, ...
            if (!_reader.IsEmptyElement) {
                bool looping = true;
                while (looping) {
                    // If Next reports no further node, the object is returned at once, so indents
                    // gathered so far are not applied to it.
                    if (!Next()) return firstLetter;
                    if (_textFirstLetterSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _textFirstLetterSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                        case XmlNodeType.Element:
                            // The break follows the if, so it runs whatever the symbol is. Other
                            // element codes are just skipped.
                            if (symbol == 2) LoadIndents("Indents", "", properties); break;
                        case XmlNodeType.EndElement:
                            if (symbol == 1) looping = false; break;
                        }
                    }
                }
            }
            // A null result means no indents were specified, and the default FirstLetter indents
            // stay unchanged.
            Indents indents = GetIndents("Indents", properties);
            if (indents != null) firstLetter.Indents = indents;
            return firstLetter;
            #endregion
        }

        #endregion
        #region LoadTextImage

        /// <summary>
        /// The image is loaded before its size is read, because the default width and height come
        /// from its pixel size converted to points. For example, an image 96 pixels wide with no
        /// Width attribute gets Converter.PixelsToPoints(96).
        /// </summary>
        private void LoadTextImage(Text.IText text, Text.Hyperlink hyperlink) {
            string source = GetAttribute("Source", (string)null);
            ImageConverter converter = LoadImageConverter(Converter.Split(GetAttribute("Converter", (string)null)));
            ImageCompressor compressor = LoadImageCompressor(Converter.Split(GetAttribute("Compressor", (string)null)));
            Image image = GetImage(source, converter, compressor);
            float width = GetAttribute("Width", Converter.PixelsToPoints(image.Width));
            float height = GetAttribute("Height", Converter.PixelsToPoints(image.Height));
            PropertyCollection properties = new PropertyCollection();
            LoadIndents("Indents", properties, Converter.Split(GetAttribute("Indents", (string)null)));
            LoadIndents("Indents", "Indents", properties); Indents indents = GetIndents("Indents", properties);
            // Alignment defaults to Bottom when absent. The parse is case-sensitive.
            ImageAlignment alignment = (ImageAlignment)Enum.Parse(typeof(ImageAlignment), GetAttribute("Alignment", "Bottom"), false);
            text.AddContent(image, new Size(width, height), indents, alignment, hyperlink);
        }

        /// <summary>
        /// Expands the shorthand Indents attribute by value count. One value sets First, Left and
        /// Right alike; two values set Left then Right and leave First unset; three values set
        /// First, Left and Right in order. For example, "5 10" stores Indents.Left = ToPoints("5")
        /// and Indents.Right = ToPoints("10"). Any other count stores nothing.
        /// </summary>
        private static void LoadTextIndents(string category, PropertyCollection properties, string[] values) {
            if (values == null || values.Length == 0) return;
            category += ".";
            switch (values.Length) {
            case 1:
                properties.SetValue(category + "First", Converter.ToPoints(values[0]));
                properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
                properties.SetValue(category + "Right", Converter.ToPoints(values[0]));
                return;
            case 2:
                properties.SetValue(category + "Left", Converter.ToPoints(values[0]));
                properties.SetValue(category + "Right", Converter.ToPoints(values[1]));
                return;
            case 3:
                properties.SetValue(category + "First", Converter.ToPoints(values[0]));
                properties.SetValue(category + "Left", Converter.ToPoints(values[1]));
                properties.SetValue(category + "Right", Converter.ToPoints(values[2]));
                return;
            }
        }

        /// <summary>
        /// Reads the individual First, Left and Right attributes, with a path prefix such as
        /// "Indents." or none when reading a child element. Only attributes that are present are
        /// stored, so absent ones keep earlier shorthand values. These values are read as plain
        /// floats, not through Converter.ToPoints.
        /// </summary>
        private void LoadTextIndents(string category, string path, PropertyCollection properties) {
            category += ".";
            if (path.Length > 0) path += ".";
            if (ContainsAttribute(path + "First")) properties.SetValue(category + "First", GetAttribute(path + "First", 0f));
            if (ContainsAttribute(path + "Left")) properties.SetValue(category + "Left", GetAttribute(path + "Left", 0f));
            if (ContainsAttribute(path + "Right")) properties.SetValue(category + "Right", GetAttribute(path + "Right", 0f));
        }

        #endregion
        #region LoadTextInjector

        /// <summary>
        /// Hands the element to the report's callback under its Name, so the callback can add
        /// content itself. With no callback set, the element adds nothing.
        /// </summary>
        private void LoadTextInjector(Text.IText text, Text.Style style, Text.Hyperlink hyperlink) {
            string name = GetAttribute("Name", (string)null);
            if (_report.Callback != null) {
                _report.Callback.OnInjector(name, text, style, hyperlink);
            }
        }

        #endregion
        #region LoadTextLeader

        /// <summary>
        /// Format defaults to Dots when absent, and the leader's style is refined from the
        /// element's own attributes.
        /// </summary>
        private void LoadTextLeader(Text.IText text, Text.Style style, Text.Hyperlink hyperlink) {
            LeaderFormat format = (LeaderFormat)Enum.Parse(typeof(LeaderFormat), GetAttribute("Format", "Dots"), false);
            style = LoadStyle(style);
            text.AddLeader(format, style, hyperlink);
        }

        #endregion
        #region LoadTextLineNumbering

        /// <summary>
        /// Each numbering attribute defaults to the new object's current value, so only attributes
        /// that are present change it. No child elements are read.
        /// </summary>
        private Text.TextLineNumbering LoadTextLineNumbering() {
            #region line numbering.
            Text.TextLineNumbering lineNumbering = new Text.TextLineNumbering();
            lineNumbering.Style = LoadStyle(lineNumbering.Style);
            lineNumbering.First = GetAttribute("First", lineNumbering.First);
            lineNumbering.OffsetX = GetAttribute("OffsetX", lineNumbering.OffsetX);
            lineNumbering.OffsetY = GetAttribute("OffsetY", lineNumbering.OffsetY);
            #endregion
            return lineNumbering;
        }

        #endregion
        #region LoadTextLink

        /// <summary>
        /// Reference becomes the hyperlink shared by every run and inline element inside the link.
        /// The link table has no entry for a nested link, so links do not nest.
        /// </summary>
        private void LoadTextLink(Text.IText text, Text.Style style) {
            Text.Hyperlink hyperlink = new Text.Hyperlink(GetAttribute("Reference", (string)null));
            style = LoadStyle(style);
            #region body.
            // A self-closing link adds no content, so a hyperlink without text produces nothing in
            // the output.
            if (_reader.IsEmptyElement) return;
            while (true) {
                if (_reader.EOF) break;
                _reader.Read();
                switch (_reader.NodeType) {
                case XmlNodeType.Text:
                case XmlNodeType.Whitespace:
                    text.AddContent(_reader.Value, style, hyperlink);
                    break;
                case XmlNodeType.Element:
                    if (_textLinkSymbols.ContainsKey(_reader.Name)) {
                        switch (_textLinkSymbols[_reader.Name]) {
                        case 2: LoadTextBlock(text, style, hyperlink); break;
                        case 3: LoadTextMergeCode(text, style, hyperlink); break;
                        case 4: LoadTextDateTime(text, style, hyperlink); break;
                        case 5: LoadTextPageNumber(text, style, hyperlink); break;
                        case 6: LoadTextLeader(text, style, hyperlink); break;
                        case 7: LoadTextTarget(text); break;
                        case 8: LoadTextImage(text, hyperlink); break;
                        case 9: LoadBoldText(text, style, hyperlink); break;
                        case 10: LoadItalicText(text, style, hyperlink); break;
                        case 11: LoadUnderlinedText(text, style, hyperlink); break;
                        case 12: LoadAllCapsText(text, style, hyperlink); break;
                        case 13: LoadSmallCapsText(text, style, hyperlink); break;
                        case 14: LoadTextInjector(text, style, hyperlink); break;
                        }
                    }
                    break;
                case XmlNodeType.EndElement:
                    if (_textLinkSymbols.ContainsKey(_reader.Name) && _textLinkSymbols[_reader.Name] == 1) return;
                    break;
                }
            }
            #endregion
        }

        #endregion
        #region LoadTextMergeCode

        /// <summary>
        /// Name is null when the attribute is absent, and it is passed to AddMergeCode as is.
        /// </summary>
        private void LoadTextMergeCode(Text.IText text, Text.Style style, Text.Hyperlink hyperlink) {
            string name = GetAttribute("Name", (string)null);
            style = LoadStyle(style);
            text.AddMergeCode(name, style, hyperlink);
        }

        #endregion
        #region LoadTextPageNumber

        /// <summary>
        /// Format defaults to Decimal. Enum.Parse throws when the name does not match a
        /// PageNumberFormat member exactly.
        /// </summary>
        private void LoadTextPageNumber(Text.IText text, Text.Style style, Text.Hyperlink hyperlink) {
            PageNumberFormat format = (PageNumberFormat)Enum.Parse(typeof(PageNumberFormat), GetAttribute("Format", "Decimal"), false);
            style = LoadStyle(style);
            text.AddPageNumber(format, style, hyperlink);
        }

        #endregion
        #region LoadTextPattern

        /// <summary>
        /// Builds a reusable paragraph pattern and registers it under its Id, for LoadText to apply
        /// by name. Heading and Interval fall back to Normal and 0 rather than to pattern defaults.
        /// Unlike LoadText, every layout category is read unconditionally, with no Default check.
        /// </summary>
        private void LoadTextPattern() {
            #region style, ...
            string id = GetAttribute("Id", (string)null);
            Text.TextPattern pattern = new Text.TextPattern();
            pattern.Style = LoadStyle(pattern.Style);
            pattern.Heading = (TextHeading)Enum.Parse(typeof(TextHeading), GetAttribute("Heading", "Normal"), false);
            pattern.Interval = GetAttribute("Interval", 0f);
            PropertyCollection properties = new PropertyCollection();
            LoadAlignment("Alignment", properties, Converter.Split(GetAttribute("Alignment", (string)null)));
            LoadAlignment("Alignment", "Alignment", properties);
            LoadTextIndents("Indents", properties, Converter.Split(GetAttribute("Indents", (string)null)));
            LoadTextIndents("Indents", "Indents", properties);
            LoadTextTabs("Tabs", properties, Converter.Split(GetAttribute("Tabs", (string)null)));
            LoadTextTabs("Tabs", "Tabs", properties);
            LoadBorders("Borders", properties, Converter.Split(GetAttribute("Borders", (string)null)));
            LoadBorders("Borders", "Borders", properties);
            LoadMargins("Margins", properties, Converter.Split(GetAttribute("Margins", (string)null)));
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Converter.Split(GetAttribute("Paddings", (string)null)));
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Converter.Split(GetAttribute("Background", (string)null)));
            LoadBackground("Background", "Background", properties);
            #endregion
            #region body.
            if (!_reader.IsEmptyElement) {
                bool looping = true;
                while (looping) {
                    // Running out of nodes returns before the pattern is added to _textPatterns,
                    // so a truncated pattern is never registered.
                    if (!Next()) return;
                    if (_textPatternSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _textPatternSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                        case XmlNodeType.Element:
                            switch (symbol) {
                            case 2: LoadAlignment("Alignment", "", properties); break;
                            case 3: LoadTextIndents("Indents", "", properties); break;
                            case 4: LoadTextTabs("Tabs", "", properties); break;
                            case 5: LoadBorders("Borders", "", properties); break;
                            case 6: LoadMargins("Margins", "", properties); break;
                            case 7: LoadPaddings("Paddings", "", properties); break;
                            case 8: LoadBackground("Background", "", properties); break;
                            }
                                // This break ends the Element case after the inner switch, so
                                // child elements with unlisted codes are ignored.
                                break;
                        case XmlNodeType.EndElement:
                            if (symbol == 1) looping = false; break;
                        }
                    }
                }
            }
            #endregion
            #region apply ...
            TextAlignment alignment = GetTextAlignment("Alignment", properties);
            Text.Indents indents = GetTextIndents("Indents", properties);
            Text.Tabs tabs = GetTextTabs("Tabs", properties);
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (alignment != null) pattern.Alignment = alignment;
            if (indents != null) pattern.Indents = indents;
            if (tabs != null) pattern.Tabs = tabs;
            if (borders != null) pattern.Borders = borders;
            if (margins != null) pattern.Margins = margins;
            if (paddings != null) pattern.Paddings = paddings;
            if (background != null) pattern.Background = background;
            #endregion
            // Text elements can only reference this pattern after this point, since LoadText looks
            // the Id up when it runs.
            _textPatterns.Add(id, pattern);
        }

        #endregion
        #region LoadTextTab

        private void LoadTextTab(Text.Tabs tabs) {
            #region tab.
            // Without attributes a tab stop sits at offset 35 with a Spaces leader.
            float offset = GetAttribute("Offset", 35f);
            LeaderFormat leader = (LeaderFormat)Enum.Parse(typeof(LeaderFormat), GetAttribute("Leader", "Spaces"), false);
            tabs.AddTab(offset, leader);
            #endregion
        }

        /// <summary>
        /// Reads the shorthand Tabs attribute into the default tab. The first value is an offset
        /// converted with ToPoints, the optional second is a case-sensitive LeaderFormat name, and
        /// further values are ignored. For example, "20 Dots" sets the default offset to
        /// ToPoints("20") and the leader to Dots.
        /// </summary>
        private static void LoadTextTabs(string category, PropertyCollection properties, string[] values) {
            if (values == null) return;
            int count = values.Length;
            if (count == 0) return;
            Text.Tabs tabs;
            tabs = (Text.Tabs)properties.GetValue(category, (object)null);
            // The SetValue after the if runs in both cases, so the collection always holds the
            // tabs object once any value is given.
            if (tabs == null) tabs = new Text.Tabs(); properties.SetValue(category, tabs);
            tabs.Default.Offset = Converter.ToPoints(values[0]);
            if (count == 1) return;
            tabs.Default.Leader = (LeaderFormat)Enum.Parse(typeof(LeaderFormat), values[1], false);
        }

        /// <summary>
        /// With a dotted prefix, the tabs are stored only when an Offset or Leader attribute is
        /// present. With an empty path the call is reading a Tabs child element: the tabs are
        /// stored at once and nested tab elements add explicit stops through LoadTextTab.
        /// </summary>
        private void LoadTextTabs(string category, string path, PropertyCollection properties) {
            if (path.Length > 0) path += ".";
            Text.Tabs tabs;
            // Reuses tabs already made by the shorthand, so the dotted and child-element layers
            // add to them instead of replacing them.
            tabs = (Text.Tabs)properties.GetValue(category, (object)null);
            if (tabs == null) tabs = new Text.Tabs();
            if (ContainsAttribute(path + "Offset")) {
                tabs.Default.Offset = GetAttribute(path + "Offset", tabs.Default.Offset);
                properties.SetValue(category, tabs);
            }
            if (ContainsAttribute(path + "Leader")) {
                // The current leader's name is the fallback, though it is never used because the
                // attribute was just checked to exist.
                tabs.Default.Leader = (LeaderFormat)Enum.Parse(typeof(LeaderFormat), GetAttribute(path + "Leader", tabs.Default.Leader.ToString()), false);
                properties.SetValue(category, tabs);
            }
            if (path.Length == 0) {
                properties.SetValue(category, tabs);
                #region body.
                if (!_reader.IsEmptyElement) {
                    while (true) {
                        if (!Next()) return;
                        if (_textTabsSymbols.ContainsKey(_reader.Name)) {
                            short symbol = _textTabsSymbols[_reader.Name];
                            switch (_reader.NodeType) {
                            case XmlNodeType.Element:
                                if (symbol == 2) LoadTextTab(tabs); break;
                            case XmlNodeType.EndElement:
                                // Returning on the code-1 closing tag ends reading of this Tabs
                                // element, leaving the caller's loop to continue after it.
                                if (symbol == 1) return; break;
                            }
                        }
                    }
                }
                #endregion
            }
        }

        #endregion
        #region LoadTextTarget

        /// <summary>
        /// Both attributes may be absent, in which case null is passed to AddTarget.
        /// </summary>
        private void LoadTextTarget(Text.IText text) {
            string name = GetAttribute("Name", (string)null);
            string caption = GetAttribute("Caption", (string)null);
            text.AddTarget(name, caption);
        }

        #endregion
        #region LoadTOC

        /// <summary>
        /// Adds one level to the TOC for each code-2 child element, in document order, and loads
        /// each through LoadTOCLevel. Other elements are skipped.
        /// </summary>
        private void LoadTOC(TOC.ITOC toc) {
            #region level 0.
            if (_reader.IsEmptyElement) return;
            while (true) {
                if (!Next()) return;
                if (_tocSymbols.ContainsKey(_reader.Name)) {
                    short symbol = _tocSymbols[_reader.Name];
                    switch (_reader.NodeType) {
                    case XmlNodeType.Element:
                        if (symbol == 2) LoadTOCLevel(toc.AddLevel());
                        break;
                    case XmlNodeType.EndElement:
                        if (symbol == 1) return; break;
                    }
                }
            }
            #endregion
        }

        #endregion
        #region LoadTOCLevel

        /// <summary>
        /// Sets the level's style and leader, with Dots as the default leader, then gathers indents
        /// in shorthand, dotted and child-element layers. If Next runs out before the closing tag,
        /// the method returns without applying the indents.
        /// </summary>
        private void LoadTOCLevel(TOC.ILevel level) {
            #region style, ...
            level.Style = LoadStyle(level.Style);
            level.Leader = (LeaderFormat)Enum.Parse(typeof(LeaderFormat), GetAttribute("Leader", "Dots"), false);
            PropertyCollection properties = new PropertyCollection();
            LoadIndents("Indents", properties, Converter.Split(GetAttribute("Indents", (string)null)));
            LoadIndents("Indents", "Indents", properties);
            #endregion
            #region body, ...
            if (!_reader.IsEmptyElement) {
                bool looping = true;
                while (looping) {
                    if (!Next()) return;
                    if (_tocLevelSymbols.ContainsKey(_reader.Name)) {
                        short symbol = _tocLevelSymbols[_reader.Name];
                        switch (_reader.NodeType) {
                        case XmlNodeType.Element:
                            if (symbol == 2) LoadIndents("Indents", "", properties); break;
                        case XmlNodeType.EndElement:
                            if (symbol == 1) looping = false; break;
                        }
                    }
                }
            }
            // The level keeps its existing indents when no indent attribute or element was found.
            Indents indents = GetIndents("Indents", properties);
            if (indents != null) level.Indents = indents;
            #endregion
        }

        #endregion
    }

    #endregion
}
