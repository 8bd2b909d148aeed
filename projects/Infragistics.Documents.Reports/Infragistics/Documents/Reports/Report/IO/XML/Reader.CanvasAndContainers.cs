/*
 * Rebuilds report elements from XML by moving the shared reader forward with Next and dispatching
 * on each node's name through per-element symbol tables. Every Load method follows one pattern:
 * read the element's own attributes, skip the child loop if the element is empty, then loop over
 * nodes, creating each child through the parent's Add method and recursing into that child's Load
 * method, until the end tag mapped to symbol 1 appears. Box properties are staged in a
 * PropertyCollection and applied after the loop. Containers are registered by name in a shared
 * dictionary that conditions read later, and colours go into a shared palette.
 */
using System;
using System.Reflection;
using System.Xml;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.IO.XML
{
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
	internal partial class Reader
	{
        #region Чтение документа

        /// <summary>
        /// Rebuilds a canvas from the current element. Box properties are gathered first and
        /// applied only after the closing tag, so nested child elements can override the values
        /// read from attributes.
        /// </summary>
        void LoadCanvas(ICanvas canvas)
        {
            // Width and Height come from the start tag's attributes, so this must run while the
            // reader still sits on the canvas start tag, before Next moves it to any child.
            canvas.Width = LoadWidth(canvas.Width);
            canvas.Height = LoadHeight(canvas.Height);

            // One collection stages every box category for this canvas; each key starts with its
            // category name, so Borders, Margins, Paddings and Background share the collection
            // without overwriting one another.
            PropertyCollection properties = new PropertyCollection();
            // Each box property is read twice into the same collection: first from a compact
            // attribute value, then from dotted attributes with the same prefix. Dotted attributes
            // are read second, so they override the compact form.
            LoadBorders("Borders", properties, Utils.Converter.Split(GetAttribute("Borders", null)));
            // The second call uses the category as the attribute path too, so it reads attributes
            // such as Borders followed by a dot and a part name, the same path form that
            // LoadCorner builds.
            LoadBorders("Borders", "Borders", properties);
            // Margins, Paddings and Background repeat the two-step read used for Borders, each
            // into the same shared collection.
            LoadMargins("Margins", properties, Utils.Converter.Split(GetAttribute("Margins", null)));
            LoadMargins("Margins", "Margins", properties);
            LoadPaddings("Paddings", properties, Utils.Converter.Split(GetAttribute("Paddings", null)));
            LoadPaddings("Paddings", "Paddings", properties);
            LoadBackground("Background", properties, Utils.Converter.Split(GetAttribute("Background", null)));
            LoadBackground("Background", "Background", properties);

            // An empty element has no closing tag. Reading children here would consume nodes that
            // belong to the parent.
            if (!_reader.IsEmptyElement)
            {
                // ok stays true until the canvas's own end tag arrives; clearing it instead of
                // returning lets control fall through to the code below that applies the staged
                // properties.
                bool ok = true;
                while (ok)
                {
                    // When the input ends before the canvas closes, the method returns early and
                    // the collected Borders, Margins, Paddings and Background are never applied.
                    if (!Next())
                        return;

                    // Names missing from the symbol table are skipped silently, so unknown
                    // elements and their attributes are ignored rather than rejected.
                    if (_canvasSymbols.ContainsKey(_reader.Name))
                    {
                        // The lookup runs for both start and end tags, so one id can mean a child
                        // opening or this canvas closing, depending on the node type checked next.
                        short id = _canvasSymbols[_reader.Name];

                        // NodeType separates an opening tag from a closing tag of the same name;
                        // any other node type reaches neither case and is passed over.
                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // An id with no case here, including 1 on an opening tag, does
                                // nothing and the loop moves on.
                                switch (id)
                                {
                                    // Child elements read with an empty path, so their attributes
                                    // carry no prefix. Because they come after the attribute
                                    // forms, they take precedence.
                                    case 2:
                                        LoadBorders("Borders", "", properties);
                                        break;
                                    case 3:
                                        LoadMargins("Margins", "", properties);
                                        break;
                                    case 4:
                                        LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 5:
                                        LoadBackground("Background", "", properties);
                                        break;

                                    // Font, Brush and Pen are set straight on the canvas in
                                    // document order, unlike the box properties. Each one affects
                                    // only the drawing commands that follow it.
                                    case 6:
                                        // Each Font element gets a fresh collection, so font keys
                                        // from an earlier Font element never carry over into this
                                        // one.
                                        PropertyCollection fontProperties = new PropertyCollection();
                                        // Only unprefixed attributes are read, so the font comes
                                        // solely from this child element's own attributes.
                                        LoadFont("Font", "", fontProperties);
                                        canvas.Font = GetFont("Font", fontProperties);
                                        break;
                                    // An explicit reset element clears the current font. Later
                                    // text then uses whatever the canvas falls back to.
                                    case 7:
                                        canvas.Font = null;
                                        break;
                                    case 8:
                                        // The brush follows the same fresh-collection pattern as
                                        // the font, so every Brush element is read on its own.
                                        PropertyCollection brushProperties = new PropertyCollection();
                                        LoadBrush("Brush", "", brushProperties);
                                        canvas.Brush = GetBrush("Brush", brushProperties);
                                        break;
                                    case 9:
                                        canvas.Brush = null;
                                        break;
                                    case 10:
                                        PropertyCollection penProperties = new PropertyCollection();
                                        LoadPen("Pen", "", penProperties);
                                        // LoadPen is called here in its path form, the same
                                        // overload that LoadCorner uses for dotted outline
                                        // attributes.
                                        canvas.Pen = GetPen("Pen", penProperties);
                                        break;
                                    case 11:
                                        canvas.Pen = null;
                                        break;
                                    case 12:
                                        // A missing X or Y is taken as 0, so an element with
                                        // neither attribute moves the text position to the origin.
                                        Single tpx = GetAttribute("X", 0f);
                                        Single tpy = GetAttribute("Y", 0f);
                                        canvas.TextPosition = new Point(tpx, tpy);
                                        break;
                                    case 13:
                                        // A missing Value sets the character spacing to 0.
                                        canvas.CharSpacing = GetAttribute("Value", 0f);
                                        break;
                                    // When Value is absent, this defaults to true, not false.
                                    case 14:
                                        canvas.AlternateFill = GetAttribute("Value", true);
                                        break;
                                    // Clip and state saves are passed through as they come.
                                    // Pairing each save with its restore is left to the document
                                    // order.
                                    case 15:
                                        // All four values default to 0, so a clip element with no
                                        // attributes saves a zero-size clip at the origin.
                                        Single scx = GetAttribute("X", 0f);
                                        Single scy = GetAttribute("Y", 0f);
                                        Single scw = GetAttribute("Width", 0f);
                                        Single sch = GetAttribute("Height", 0f);
                                        canvas.SaveClip(scx, scy, scw, sch);
                                        break;
                                    case 16:
                                        canvas.RestoreClip();
                                        break;
                                    case 17:
                                        canvas.SaveState();
                                        break;
                                    case 18:
                                        canvas.RestoreState();
                                        break;
                                    case 19:
                                        // Missing matrix attributes default to the identity
                                        // matrix, so an element with no attributes leaves the
                                        // transform unchanged.
                                        Single m11 = GetAttribute("M11", 1f);
                                        Single m12 = GetAttribute("M12", 0f);
                                        Single m21 = GetAttribute("M21", 0f);
                                        Single m22 = GetAttribute("M22", 1f);
                                        Single offx = GetAttribute("OffsetX", 0f);
                                        Single offy = GetAttribute("OffsetY", 0f);
                                        // The six values reach the Matrix constructor in the order
                                        // M11, M12, M21, M22, OffsetX, OffsetY; for example, an
                                        // element with only OffsetX 10 and OffsetY 20 yields the
                                        // matrix 1, 0, 0, 1, 10, 20.
                                        canvas.Transform(new Matrix(m11, m12, m21, m22, offx, offy));
                                        break;
                                    case 20:
                                        // When Reference is present it wins and any page target is
                                        // ignored. Otherwise the link points to a page and
                                        // position, defaulting to page 0 at 0,0.
                                        string sref = GetAttribute("Reference", null);

                                        if (sref != null)
                                            canvas.StartHyperlink(sref);
                                        else
                                        {
                                            // PageIndex is read as an int, while X and Y are read
                                            // as floats.
                                            int shpi = GetAttribute("PageIndex", 0);
                                            float shpx = GetAttribute("X", 0f);
                                            float shpy = GetAttribute("Y", 0f);
                                            canvas.StartHyperlink(shpi, shpx, shpy);
                                        }
                                        break;
                                    case 21:
                                        // Pause, resume and end read no attributes and are
                                        // forwarded as they arrive, so their order relative to
                                        // StartHyperlink is set by the document.
                                        canvas.PauseHyperlink();
                                        break;
                                    case 22:
                                        canvas.ResumeHyperlink();
                                        break;
                                    case 23:
                                        canvas.EndHyperlink();
                                        break;
                                    case 24:
                                        Single ax = GetAttribute("X", 0f);
                                        Single ay = GetAttribute("Y", 0f);
                                        Single aw = GetAttribute("Width", 0f);
                                        Single ah = GetAttribute("Height", 0f);
                                        // All four values default to 0, so an area element without
                                        // attributes is a zero-size rectangle at the origin.
                                        canvas.AddHyperlinkArea(ax, ay, aw, ah);
                                        break;
                                    case 25:
                                        // DrawString is positioned only when both X and Y are
                                        // present. With only one of them, the text is drawn at the
                                        // current text position.
                                        string dsv = GetAttribute("Text", null);
                                        if (ContainsAttribute("X") && ContainsAttribute("Y"))
                                        {
                                            Single dsx = GetAttribute("X", 0f);
                                            Single dsy = GetAttribute("Y", 0f);
                                            canvas.DrawString(dsx, dsy, dsv);
                                        }
                                        else
                                            canvas.DrawString(dsv);
                                        break;
                                    case 26:
                                        // A missing Value passes 0 to DrawSpacing.
                                        canvas.DrawSpacing(GetAttribute("Value", 0f));
                                        break;
                                    case 27:
                                        Single rx = GetAttribute("X", 0f);
                                        Single ry = GetAttribute("Y", 0f);
                                        Single rw = GetAttribute("Width", 0f);
                                        Single rh = GetAttribute("Height", 0f);
                                        // Mode must match a PaintMode member name exactly,
                                        // including case, or Enum.Parse throws. When Mode is
                                        // absent, Stroke is used.
                                        PaintMode rmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        // A rectangle element with no attributes is a zero-size
                                        // rectangle at the origin, drawn in the default Stroke
                                        // mode.
                                        canvas.DrawRectangle(rx, ry, rw, rh, rmode);
                                        break;
                                    case 28:
                                        Single srx = GetAttribute("X", 0f);
                                        Single sry = GetAttribute("Y", 0f);
                                        Single srw = GetAttribute("Width", 0f);
                                        Single srh = GetAttribute("Height", 0f);
                                        // EW and EH default to 0, like the rest of the geometry.
                                        Single srew = GetAttribute("EW", 0f);
                                        Single sreh = GetAttribute("EH", 0f);
                                        PaintMode srmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.DrawRoundedRect(srx, sry, srw, srh, srew, sreh, srmode);
                                        break;
                                    case 29:
                                        Single dlx1 = GetAttribute("X1", 0f);
                                        Single dly1 = GetAttribute("Y1", 0f);
                                        Single dlx2 = GetAttribute("X2", 0f);
                                        Single dly2 = GetAttribute("Y2", 0f);
                                        // Each endpoint coordinate defaults to 0 on its own, so a
                                        // line element with only X2 and Y2 starts at the origin.
                                        canvas.DrawLine(dlx1, dly1, dlx2, dly2);
                                        break;
                                    case 30:
                                    	// The Points attribute is parsed from a single string.
                                    	// When it is missing, null is passed to
                                    	// PointCollection.Parse.
                                    	PointCollection lcpoints = PointCollection.Parse(GetAttribute("Points", null));
                                        // ToArray turns the parsed collection into the Point array
                                        // that the canvas methods take.
                                        canvas.DrawLines(lcpoints.ToArray());
                                        break;
                                    case 31:
                                        PointCollection dppoints = PointCollection.Parse(GetAttribute("Points", null));
                                        PaintMode dpmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.DrawPolygon(dppoints.ToArray(), dpmode);
                                        break;
                                    case 32:
                                        Single dex = GetAttribute("X", 0f);
                                        Single dey = GetAttribute("Y", 0f);
                                        Single dew = GetAttribute("Width", 0f);
                                        Single deh = GetAttribute("Height", 0f);
                                        PaintMode demode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        // The ellipse is given by its bounding rectangle, whose
                                        // values all default to 0.
                                        canvas.DrawEllipse(dex, dey, dew, deh, demode);
                                        break;
                                    // Arc, pie and chord read the same six numbers plus a mode,
                                    // and differ only in which canvas method receives them.
                                    case 33:
                                        Single dax = GetAttribute("X", 0f);
                                        Single day = GetAttribute("Y", 0f);
                                        Single daw = GetAttribute("Width", 0f);
                                        Single dah = GetAttribute("Height", 0f);
                                        Single dasa = GetAttribute("StartAngle", 0f);
                                        Single daea = GetAttribute("EndAngle", 0f);
                                        PaintMode damode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.DrawArc(dax, day, daw, dah, dasa, daea, damode);
                                        break;
                                    case 34:
                                        Single dpx = GetAttribute("X", 0f);
                                        Single dpy = GetAttribute("Y", 0f);
                                        Single dpw = GetAttribute("Width", 0f);
                                        Single dph = GetAttribute("Height", 0f);
                                        Single dpsa = GetAttribute("StartAngle", 0f);
                                        Single dpea = GetAttribute("EndAngle", 0f);
                                        PaintMode dpmod = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.DrawPie(dpx, dpy, dpw, dph, dpsa, dpea, dpmod);
                                        break;
                                    case 35:
                                        Single cx = GetAttribute("X", 0f);
                                        Single cy = GetAttribute("Y", 0f);
                                        Single cw = GetAttribute("Width", 0f);
                                        Single ch = GetAttribute("Height", 0f);
                                        Single csa = GetAttribute("StartAngle", 0f);
                                        Single cea = GetAttribute("EndAngle", 0f);
                                        PaintMode cmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.DrawChord(cx, cy, cw, ch, csa, cea, cmode);
                                        break;
                                    case 36:
                                        PointCollection dcpoints = PointCollection.Parse(GetAttribute("Points", null));
                                        // Tension defaults to 0 when the attribute is absent.
                                        Single dctension = GetAttribute("Tension", 0f);
                                        // DrawCurve is called without a mode, so any Mode
                                        // attribute on an open curve element is never read.
                                        canvas.DrawCurve(dcpoints.ToArray(), dctension);
                                        break;
                                    case 37:
                                        PointCollection dccpoints = PointCollection.Parse(GetAttribute("Points", null));
                                        Single dcctension = GetAttribute("Tension", 0f);
                                        PaintMode dccmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        // Unlike the open curve, the closed curve also reads Mode
                                        // and passes it on.
                                        canvas.DrawClosedCurve(dccpoints.ToArray(), dcctension, dccmode);
                                        break;
                                    case 38:
                                        Single dbx1 = GetAttribute("X1", 0f);
                                        Single dby1 = GetAttribute("Y1", 0f);
                                        Single dbx2 = GetAttribute("X2", 0f);
                                        Single dby2 = GetAttribute("Y2", 0f);
                                        Single dbx3 = GetAttribute("X3", 0f);
                                        Single dby3 = GetAttribute("Y3", 0f);
                                        Single dbx4 = GetAttribute("X4", 0f);
                                        Single dby4 = GetAttribute("Y4", 0f);
                                        // All eight coordinates of the single Bezier default to 0
                                        // independently of one another.
                                        canvas.DrawBezier(dbx1, dby1, dbx2, dby2, dbx3, dby3, dbx4, dby4);
                                        break;
                                    case 39:
                                        PointCollection dbspoints = PointCollection.Parse(GetAttribute("Points", null));
                                        PaintMode dbsmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.DrawBeziers(dbspoints.ToArray(), dbsmode);
                                        break;
                                    // StartShape begins a path. The MoveTo, LineTo, CurveTo,
                                    // ClosePath and EndShape elements that follow feed into it in
                                    // document order.
                                    case 40:
                                        PaintMode ssmode = (PaintMode)Enum.Parse(typeof(PaintMode), GetAttribute("Mode", Graphics.PaintMode.Stroke.ToString()), false);
                                        canvas.StartShape(ssmode);
                                        break;
                                    case 41:
                                        Single mtx = GetAttribute("X", 0f);
                                        Single mty = GetAttribute("Y", 0f);
                                        // MoveTo and LineTo each default a missing coordinate to
                                        // 0.
                                        canvas.MoveTo(mtx, mty);
                                        break;
                                    case 42:
                                        Single ltx = GetAttribute("X", 0f);
                                        Single lty = GetAttribute("Y", 0f);
                                        canvas.LineTo(ltx, lty);
                                        break;
                                    case 43:
                                        Single ctx1 = GetAttribute("X1", 0f);
                                        Single cty1 = GetAttribute("Y1", 0f);
                                        Single ctx2 = GetAttribute("X2", 0f);
                                        Single cty2 = GetAttribute("Y2", 0f);
                                        Single ctx3 = GetAttribute("X3", 0f);
                                        Single cty3 = GetAttribute("Y3", 0f);
                                        // CurveTo takes three points only; the curve starts from
                                        // wherever the path currently stands, set by the preceding
                                        // MoveTo, LineTo or CurveTo.
                                        canvas.CurveTo(ctx1, cty1, ctx2, cty2, ctx3, cty3);
                                        break;
                                    case 44:
                                        // ClosePath and EndShape read no attributes.
                                        canvas.ClosePath();
                                        break;
                                    case 45:
                                        canvas.EndShape();
                                        break;
                                    case 46:
                                        // Source is read as given, or null when the attribute is
                                        // missing, and goes straight to GetImage.
                                        string sdii = GetAttribute("Source", null);
                                        // The Converter and Compressor attributes use the same
                                        // compact form as the box properties and are split before
                                        // loading.
                                        ImageConverter dico = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                        ImageCompressor dicp = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                        // GetImage receives the source together with the converter
                                        // and compressor built from their compact attributes.
                                        Graphics.Image dii = GetImage(sdii, dico, dicp);
                                        Single dix = GetAttribute("X", 0f);
                                        Single diy = GetAttribute("Y", 0f);
                                        // The image is loaded first because the default size comes
                                        // from it. For example, a 96-pixel-wide image gets its
                                        // pixel width converted to points when Width is omitted.
                                        Single diw = GetAttribute("Width", Utils.Converter.PixelsToPoints(dii.Width));
                                        // Height defaults the same way, from the image's pixel
                                        // height converted to points.
                                        Single dih = GetAttribute("Height", Utils.Converter.PixelsToPoints(dii.Height));
                                        // TransparentColor defaults to null, meaning no colour is
                                        // made transparent. Alpha defaults to fully opaque.
                                        Color did = GetAttribute("TransparentColor", (Color)null);
                                        Single dia = GetAttribute("Alpha", 1f);
                                        // The fullest overload is always used, so transparency and
                                        // alpha are passed even when both keep their defaults.
                                        canvas.DrawImage(dii, dix, diy, diw, dih, did, dia);
                                        break;
                                }
                                // This break leaves the NodeType switch after any child element,
                                // whether or not its id had a case, so the loop goes on to the
                                // next node.
                                break;
                            // Only the end tag with symbol 1 ends the loop. End tags of other
                            // known names, such as self-closed children, are passed over.
                            case XmlNodeType.EndElement:
                                if (id == 1)
                                    ok = false;
                                break;
                        }
                    }
                }
            }

            // Each Get returns null when nothing was collected for its category. A null result
            // leaves the canvas's existing value in place.
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (borders != null)
                canvas.Borders = borders;
            if (margins != null)
                canvas.Margins = margins;
            if (paddings != null)
                canvas.Paddings = paddings;
            if (background != null)
                canvas.Background = background;
        }
        /// <summary>
        /// Adds chain children in document order until the chain's own end tag, or until the input
        /// runs out.
        /// </summary>
        void LoadChain(IChain chain)
        {
            // An empty chain element has no end tag, so returning here keeps the reader from
            // taking the parent's nodes; the chain itself already exists because the caller
            // created it.
            if (_reader.IsEmptyElement)
                return;

            // Nothing is staged for a chain, so unlike the canvas and container loops this loop
            // can return directly when it meets its end tag.
            while (true)
            {
                // When the input runs out, the children added so far stay on the chain.
                if (!Next())
                    return;

                if (_chainSymbols.ContainsKey(_reader.Name))
                {
                    // The same symbol lookup serves start and end tags, as in the other Load
                    // methods, with NodeType deciding what the id means.
                    short id = _chainSymbols[_reader.Name];

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (id)
                            {
                                // Each case creates the child through the chain's Add method and
                                // passes it to the matching Load method, which reads that child's
                                // attributes and nested nodes from the current reader position.
                                case 2:
                                    // Quick text takes its Content attribute at creation, before
                                    // LoadQuickText reads the rest of the element.
                                    LoadQuickText(chain.AddQuickText(GetAttribute("Content", null)));
                                    break;
                                case 3:
                                    // The image is built from Source, Converter and Compressor
                                    // before AddQuickImage is called, because the chain needs the
                                    // image as an argument when the child is created.
                                    string ssc = GetAttribute("Source", null);
                                    ImageConverter sscc = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor sscd = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                    Graphics.Image sscim = GetImage(ssc, sscc, sscd);
                                    LoadQuickImage(chain.AddQuickImage(sscim));
                                    break;
                                case 4:
                                    LoadQuickList(chain.AddQuickList());
                                    break;
                                case 5:
                                    LoadQuickTable(chain.AddQuickTable());
                                    break;
                                case 6:
                                    LoadText(chain.AddText());
                                    break;
                                case 7:
                                    // A full image is prepared exactly like a quick image, then
                                    // handed to AddImage and LoadImage.
                                    string sti = GetAttribute("Source", null);
                                    ImageConverter stimic = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor stimip = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                    Graphics.Image stimi = GetImage(sti, stimic, stimip);
                                    LoadImage(chain.AddImage(stimi));
                                    break;
                                case 8:
                                    // GetMetafile resolves the Source attribute, and the result is
                                    // passed in when the metafile element is created.
                                    LoadMetafile(chain.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                    break;
                                case 9:
                                    LoadRule(chain.AddRule());
                                    break;
                                case 10:
                                    LoadGap(chain.AddGap());
                                    break;
                                case 11:
                                    LoadGroup(chain.AddGroup());
                                    break;
                                case 12:
                                    LoadBand(chain.AddBand());
                                    break;
                                case 13:
                                    LoadTable(chain.AddTable());
                                    break;
                                case 14:
                                    LoadGrid(chain.AddGrid());
                                    break;
                                case 15:
                                    LoadFlow(chain.AddFlow());
                                    break;
                                case 16:
                                    LoadList(chain.AddList());
                                    break;
                                case 17:
                                    LoadTree(chain.AddTree());
                                    break;
                                case 18:
                                    LoadSite(chain.AddSite());
                                    break;
                                case 19:
                                    // A canvas child is filled by LoadCanvas, which stages its own
                                    // box properties in a separate collection and applies them
                                    // when it reaches the canvas end tag.
                                    LoadCanvas(chain.AddCanvas());
                                    break;
                                case 20:
                                    // The Name attribute goes straight to AddContainer;
                                    // LoadContainer then registers the new container under that
                                    // name so later conditions can find it.
                                    LoadContainer(chain.AddContainer(GetAttribute("Name", null)));
                                    break;
                                case 21:
                                    // The target container must already have been read and
                                    // registered under that name. Otherwise the dictionary lookup
                                    // throws, so a container has to appear before any condition
                                    // that names it.
                                    LoadCondition(chain.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                    break;
                                case 22:
                                    LoadStretcher(chain.AddStretcher());
                                    break;
                                case 23:
                                    LoadTOC(chain.AddTOC());
                                    break;
                                case 24:
                                    LoadIndex(chain.AddIndex());
                                    break;
                            }
                            // An opening tag whose id has no case here, such as 1, is passed over
                            // without creating anything.
                            break;
                        case XmlNodeType.EndElement:
                            // A recognised end tag with any other id belongs to an inner element
                            // and is skipped.
                            if (id == 1)
                                return;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers one palette entry. The Id must be non-empty and unique, otherwise
        /// ArgumentException is thrown. A missing Value becomes black.
        /// </summary>
        void LoadColor()
        {
            // Id is read and checked first, so a missing or duplicate Id is rejected before Value
            // is parsed.
            string id = GetAttribute("Id", null);
            // For example, two entries that both use Id c1 make the second throw, and the first
            // entry's colour stays registered.
            if (string.IsNullOrEmpty(id) || _linkedColors.ContainsKey(id))
                throw new ArgumentException("Id");
            Color value = GetAttribute("Value", Colors.Black);
            // _linkedColors is reader state, so Ids must be unique across every palette this
            // reader loads, not only within one palette element.
            _linkedColors.Add(id, value);
        }
        /// <summary>
        /// Reads the colour palette. Only entries with symbol 2 are loaded.
        /// </summary>
        void LoadColors()
        {
            // An empty palette element registers no colours.
            if (_reader.IsEmptyElement)
                return;

            while (true)
            {
                // If the input ends before the palette closes, the colours read so far stay
                // registered.
                if (!Next())
                    return;

                if (_colorsSymbols.ContainsKey(_reader.Name))
                {
                    short id = _colorsSymbols[_reader.Name];

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (id)
                            {
                                case 2:
                                    LoadColor();
                                    break;
                            }
                            // Opening tags with any id other than 2 are passed over, so only
                            // entries are read inside a palette.
                            break;
                        case XmlNodeType.EndElement:
                            if (id == 1)
                                return;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads a conditional block. Symbol 1 means both a nested condition on an opening tag and
        /// the end of this block on a closing tag.
        /// </summary>
        void LoadCondition(ICondition condition)
        {
            // An empty condition element adds no children, but the condition itself already exists
            // because the caller ran AddCondition before this call.
            if (_reader.IsEmptyElement)
                return;

            while (true)
            {
                // When the input runs out, the children added so far stay on the condition.
                if (!Next())
                    return;

                if (_conditionSymbols.ContainsKey(_reader.Name))
                {
                    // As in the chain loop, one id lookup serves both opening and closing tags.
                    short id = _conditionSymbols[_reader.Name];

                    switch (_reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (id)
                            {
                                case 1:
                                    // Nested conditions use the same container lookup rule as the
                                    // top level. Their end tags are consumed by the recursive
                                    // call, so they never close the outer block.
                                    LoadCondition(condition.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                    break;
                                case 2:
                                    LoadQuickText(condition.AddQuickText(GetAttribute("Content", null)));
                                    break;
                                case 3:
                                    string sci = GetAttribute("Source", null);
                                    ImageConverter scic = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor scicp = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                    Graphics.Image scici = GetImage(sci, scic, scicp);
                                    LoadQuickImage(condition.AddQuickImage(scici));
                                    break;
                                case 4:
                                    LoadQuickList(condition.AddQuickList());
                                    break;
                                case 5:
                                    LoadQuickTable(condition.AddQuickTable());
                                    break;
                                case 6:
                                    LoadText(condition.AddText());
                                    break;
                                case 7:
                                    string sci2 = GetAttribute("Source", null);
                                    ImageConverter scic2 = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                    ImageCompressor scicp2 = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                    Graphics.Image scici2 = GetImage(sci2, scic2, scicp2);
                                    LoadImage(condition.AddImage(scici2));
                                    break;
                                case 8:
                                    LoadMetafile(condition.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                    break;
                                case 9:
                                    LoadRule(condition.AddRule());
                                    break;
                                case 10:
                                    LoadGap(condition.AddGap());
                                    break;
                                case 11:
                                    LoadGroup(condition.AddGroup());
                                    break;
                                case 12:
                                    // A chain inside a condition is filled by LoadChain, which
                                    // returns at the chain's own end tag and hands control back to
                                    // this loop.
                                    LoadChain(condition.AddChain());
                                    break;
                                case 13:
                                    LoadBand(condition.AddBand());
                                    break;
                                case 14:
                                    LoadTable(condition.AddTable());
                                    break;
                                case 15:
                                    LoadGrid(condition.AddGrid());
                                    break;
                                case 16:
                                    LoadFlow(condition.AddFlow());
                                    break;
                                case 17:
                                    LoadList(condition.AddList());
                                    break;
                                case 18:
                                    LoadTree(condition.AddTree());
                                    break;
                                case 19:
                                    LoadSite(condition.AddSite());
                                    break;
                                case 20:
                                    // A canvas child keeps its staged box properties in its own
                                    // collection, separate from anything this condition reads.
                                    LoadCanvas(condition.AddCanvas());
                                    break;
                                case 21:
                                    LoadRotator(condition.AddRotator());
                                    break;
                                case 22:
                                    // A container declared inside a condition is registered in the
                                    // same shared dictionary, so conditions read later anywhere in
                                    // the document can target it.
                                    LoadContainer(condition.AddContainer(GetAttribute("Name", null)));
                                    break;
                                case 23:
                                    LoadStretcher(condition.AddStretcher());
                                    break;
                                case 24:
                                    // AddPageBreak takes no arguments, so nothing is read from the
                                    // page break element itself.
                                    condition.AddPageBreak();
                                    break;
                                case 25:
                                    LoadTOC(condition.AddTOC());
                                    break;
                                case 26:
                                    LoadIndex(condition.AddIndex());
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Because nested conditions consume their own end tags, the first end
                            // tag with id 1 that reaches this loop is always this condition's own.
                            if (id == 1)
                                return;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers the container by name before its contents are read, so conditions nested
        /// inside it can already refer to it. If the name is already present, the first
        /// registration is kept.
        /// </summary>
        void LoadContainer(IContainer container)
        {
            if (!_containers.ContainsKey(container.Name))
                _containers.Add(container.Name, container);

            // The callback runs before the container's own attributes and children are loaded, so
            // it sees the container still unfilled.
            if (_report.Callback != null)
                _report.Callback.OnContainer(container);

            // Width and height are loaded from the current element, with the existing values
            // passed as fallbacks.
            container.Width = LoadWidth(container.Width);
            container.Height = LoadHeight(container.Height);

            // The container stages into its own collection, and child canvases and containers
            // create separate ones, so nested settings never mix with this container's.
            PropertyCollection properties = new PropertyCollection();
            // Containers also stage Alignment, in the same compact-then-dotted order as the four
            // box categories, so dotted alignment attributes override the compact value.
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

            // An empty container element keeps its width, height and start-tag properties, because
            // the code after this block still applies the staged values.
            if (!_reader.IsEmptyElement)
            {
                bool ok = true;
                while (ok)
                {
                    // Returning here leaves the method before alignment, borders, margins,
                    // paddings and background are assigned, so none of the staged values reach the
                    // container.
                    if (!Next())
                        return;

                    if (_containerSymbols.ContainsKey(_reader.Name))
                    {
                        // The same id means a nested container on an opening tag and the end of
                        // this container on a closing tag; NodeType decides which.
                        short id = _containerSymbols[_reader.Name];

                        switch (_reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (id)
                                {
                                    // Symbol 1 opens a nested container here and, as an end tag,
                                    // closes this one. The nested call consumes its own end tag.
                                    case 1:
                                        LoadContainer(container.AddContainer(GetAttribute("Name", null)));
                                        break;
                                    case 2:
                                        // These cases mirror the canvas's property children with
                                        // Alignment added, all reading unprefixed attributes into
                                        // this container's collection.
                                        LoadAlignment("Alignment", "", properties);
                                        break;
                                    case 3:
                                        LoadBorders("Borders", "", properties);
                                        break;
                                    case 4:
                                        LoadMargins("Margins", "", properties);
                                        break;
                                    case 5:
                                        LoadPaddings("Paddings", "", properties);
                                        break;
                                    case 6:
                                        LoadBackground("Background", "", properties);
                                        break;
                                    case 7:
                                        // The content cases from here on follow the chain's
                                        // pattern: create the child through the container's Add
                                        // method, then fill it with the matching Load method.
                                        LoadQuickText(container.AddQuickText(GetAttribute("Content", null)));
                                        break;
                                    case 8:
                                        string qicsi = GetAttribute("Source", null);
                                        ImageConverter qicsic = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                        ImageCompressor qicsicp = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                        Graphics.Image qicsici = GetImage(qicsi, qicsic, qicsicp);
                                        LoadQuickImage(container.AddQuickImage(qicsici));
                                        break;
                                    case 9:
                                        LoadQuickList(container.AddQuickList());
                                        break;
                                    case 10:
                                        LoadQuickTable(container.AddQuickTable());
                                        break;
                                    case 11:
                                        LoadText(container.AddText());
                                        break;
                                    case 12:
                                        string csi = GetAttribute("Source", null);
                                        ImageConverter csic = LoadImageConverter(Utils.Converter.Split(GetAttribute("Converter", null)));
                                        ImageCompressor csicp = LoadImageCompressor(Utils.Converter.Split(GetAttribute("Compressor", null)));
                                        Graphics.Image csici = GetImage(csi, csic, csicp);
                                        LoadImage(container.AddImage(csici));
                                        break;
                                    case 13:
                                        LoadMetafile(container.AddMetafile(GetMetafile(GetAttribute("Source", null))));
                                        break;
                                    case 14:
                                        LoadRule(container.AddRule());
                                        break;
                                    case 15:
                                        LoadGap(container.AddGap());
                                        break;
                                    case 16:
                                        LoadGroup(container.AddGroup());
                                        break;
                                    case 17:
                                        // A chain inside a container is filled by LoadChain and
                                        // returns control here once the chain's end tag has been
                                        // read.
                                        LoadChain(container.AddChain());
                                        break;
                                    case 18:
                                        LoadBand(container.AddBand());
                                        break;
                                    case 19:
                                        LoadTable(container.AddTable());
                                        break;
                                    case 20:
                                        LoadGrid(container.AddGrid());
                                        break;
                                    case 21:
                                        LoadFlow(container.AddFlow());
                                        break;
                                    case 22:
                                        LoadList(container.AddList());
                                        break;
                                    case 23:
                                        LoadTree(container.AddTree());
                                        break;
                                    case 24:
                                        LoadSite(container.AddSite());
                                        break;
                                    case 25:
                                        // LoadCanvas creates its own property collection, so the
                                        // canvas's borders and margins do not mix with this
                                        // container's staged values.
                                        LoadCanvas(container.AddCanvas());
                                        break;
                                    case 26:
                                        LoadRotator(container.AddRotator());
                                        break;
                                    case 27:
                                        // The lookup uses the shared dictionary, so a condition
                                        // here can target any container registered earlier in the
                                        // document, including containers outside this one.
                                        LoadCondition(container.AddCondition(_containers[GetAttribute("Container", null)], GetAttribute("Fit", false)));
                                        break;
                                    case 28:
                                        LoadStretcher(container.AddStretcher());
                                        break;
                                    case 29:
                                        // AddPageBreak takes no arguments, so nothing is read from
                                        // the page break element itself.
                                        container.AddPageBreak();
                                        break;
                                    case 30:
                                        LoadTOC(container.AddTOC());
                                        break;
                                    case 31:
                                        LoadIndex(container.AddIndex());
                                        break;
                                }
                                // This break follows every opening tag, handled or not, and
                                // returns to the loop for the next node.
                                break;
                            case XmlNodeType.EndElement:
                                if (id == 1)
                                    ok = false;
                                break;
                        }
                    }
                }
            }

            // As with the canvas, only non-null results overwrite the container's settings.
            ContentAlignment alignment = GetContentAlignment("Alignment", properties);
            // Each Get call reads only the keys under its own category, so a category that
            // received no attributes returns null and is skipped below.
            Borders borders = GetBorders("Borders", properties);
            Margins margins = GetMargins("Margins", properties);
            Paddings paddings = GetPaddings("Paddings", properties);
            Background background = GetBackground("Background", properties);

            if (alignment != null)
                container.Alignment = alignment;
            if (borders != null)
                container.Borders = borders;
            if (margins != null)
                container.Margins = margins;
            if (paddings != null)
                container.Paddings = paddings;
            if (background != null)
                container.Background = background;
        }
        /// <summary>
        /// Reads one corner from a compact value list. The pen part is read first. A fourth item
        /// that is not a LineCap name is taken as the corner radius. For example, with four items
        /// whose last is "5", the radius becomes Converter.ToPoints("5"). When the fourth item is a
        /// LineCap name, no radius is set.
        /// </summary>
        void LoadCorner(string category, PropertyCollection properties, string[] values)
        {
            // With no values there is nothing to stage, and the corner keeps whatever the
            // collection already holds.
            if (values == null)
                return;

            // The radius check below needs exactly four items; a list of three or five sets no
            // radius at all, only the pen parts.
            int count = values.Length;
            if (count == 0)
                return;

            // LoadPen receives the whole list, including any fourth item, so the pen and the
            // radius check work on the same values.
            LoadPen(category, properties, values);

            // Enum.IsDefined matches names case-sensitively, so a differently-cased cap name is
            // read as a radius.
            if (count == 4 && !Enum.IsDefined(typeof(LineCap), values[3]))
            {
                // The dot is appended only after LoadPen has used the plain category, so a
                // category ending in TopLeft gives a radius key ending in TopLeft.Radius.
                category += ".";
                // Converter.ToPoints turns the fourth item into the stored radius value.
                properties.SetValue(category + "Radius", Utils.Converter.ToPoints(values[3]));
            }
        }
        /// <summary>
        /// Reads one corner from dotted attributes. The radius is set only when the attribute
        /// exists, so a value set earlier in the collection is not reset to 0.
        /// </summary>
        void LoadCorner(string category, string path, PropertyCollection properties)
        {
            // The pen parts are read from the same path before the radius, so both come from one
            // attribute prefix.
            LoadPen(category, path, properties);

            // The dot is appended after LoadPen has used the plain category, so the radius key
            // sits under the corner's own category.
            category += ".";

            // An empty path means unprefixed attributes, as used for child elements. A path that
            // is not empty gets a dot separator.
            if (path.Length > 0)
                path += ".";

            // For example, with the path Corner the attribute read is Corner.Radius, and with an
            // empty path it is just Radius.
            if (ContainsAttribute(path + "Radius"))
                properties.SetValue(category + "Radius", GetAttribute(path + "Radius", 0f));
        }
        /// <summary>
        /// Applies the same compact list to all four corners, which is why every corner comes out
        /// identical from this form. Per-corner differences have to come from dotted attributes.
        /// </summary>
        void LoadCorners(string category, PropertyCollection properties, string[] values)
        {
            // A null or empty list returns before the dot is appended, so no corner keys are
            // touched.
            if (values == null || values.Length == 0)
                return;

            // The dot makes each corner a sub-key of the given category; for example, a category
            // of Corners produces keys under Corners.TopLeft through Corners.BottomRight.
            category += ".";

            // Every call receives the same array, so whenever the fourth item is read as a radius,
            // all four corners get that same radius.
            LoadCorner(category + "TopLeft", properties, values);
            LoadCorner(category + "TopRight", properties, values);
            LoadCorner(category + "BottomLeft", properties, values);
            LoadCorner(category + "BottomRight", properties, values);
        }

        #endregion Чтение документа
	}
}
