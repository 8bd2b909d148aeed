/*
 * Replays a recorded drawing stream onto a graphics target inside a laid-out area. Draw clips to
 * the area, paints its background, shifts the origin by the scene offset, replays the stream, and
 * then paints the borders on top. Playback reads one instruction byte at a time and then the
 * operands that instruction carries, so the reader and the code that recorded the stream must
 * agree on order and types. Fonts, brushes, pens and images are stored in the stream as integer
 * indices into the report's own collections, so a stream replays correctly only against the report
 * whose collections those indices refer to.
 */
using System;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Projection.Canvas
{
    internal class CanvasArea : Area
    {
        /// <summary>
        /// The canvas supplies both the recorded instruction stream and the report whose resource
        /// lists its indices refer to.
        /// </summary>
        private Infragistics.Documents.Reports.Report.Canvas _canvas;

        #region CanvasArea()

        public CanvasArea(Infragistics.Documents.Reports.Report.Canvas canvas)
        {
            _canvas = canvas;
        }

        #endregion //CanvasArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
            // An area of zero or negative size draws nothing, not even its background or borders.
            if (_width <= 0 || _height <= 0)
                return;
           
            // This save pairs with the final restore, so the clip set by ClipBounds does not carry
            // over into areas drawn afterward.
            graphics.SaveState();

            // ClientToView maps the area's local origin to view coordinates. Clip, background and
            // borders all use this unshifted corner.
            Point pt = this.ClientToView(0, 0);
            float x = pt.X;
            float y = pt.Y;
            ClipBounds(graphics, x, y, _width, _height, _borders);
            DrawBackground(graphics, x, y, _width, _height, _background);

            // The scene offset moves recorded content inward from the area's corner. For example,
            // an area at (100, 50) with a scene left of 4 and top of 6 replays from (104, 56).
            float left = x + _scene.Left;
            float top = y + _scene.Top;
            
            // The inner save confines the translation and every state change the recording makes,
            // so the borders drawn next use the original coordinates.
            graphics.SaveState();
            graphics.Translate(left, top);
            Playback(graphics, _canvas.Stream, _canvas.Report);
            graphics.RestoreState();
            
            // Borders come after playback, so they are painted over any recorded content near the
            // edges.
            DrawBorders(graphics, x, y, _width, _height, _borders);
            
            graphics.RestoreState();
        }

        #endregion //Draw

        #region Playback(graphics, stream, report)

        /// <summary>
        /// Loops until the reader reports end of stream. Each case consumes the operands its
        /// instruction carries, in the order listed, before the next instruction byte is read.
        /// </summary>
        private static void Playback(IGraphics graphics, Stream stream, Infragistics.Documents.Reports.Report.Report report)
        {
            Infragistics.Documents.Reports.Report.Canvas.Reader r = new Infragistics.Documents.Reports.Report.Canvas.Reader(stream);
            // Rewinding makes every replay start from the first instruction, even when the stream
            // was just written or has already been played.
            r.Stream.Position = 0;
            while (true)
            {
                // A value of -1 marks the end of the stream and is the loop's only exit.
                int instruction = r.ReadByte();
                if (instruction == -1)
                    return;
                switch (instruction)
                {
                    // The int operand is an index into report.Fonts; brushes, pens and images
                    // below are indexed into their report collections the same way.
                    case (int)Instruction.SetFont:
                        graphics.Font = report.Fonts[r.ReadInt()];
                        break;
                    // Reset instructions carry no operands and set the current value to null.
                    case (int)Instruction.ResetFont:
                        graphics.Font = null;
                        break;
                    case (int)Instruction.SetBrush:
                        graphics.Brush = report.Brushes[r.ReadInt()];
                        break;
                    case (int)Instruction.ResetBrush:
                        graphics.Brush = null;
                        break;
                    case (int)Instruction.SetPen:
                        graphics.Pen = report.Pens[r.ReadInt()];
                        break;
                    case (int)Instruction.ResetPen:
                        graphics.Pen = null;
                        break;
                    case (int)Instruction.TextPosition:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            graphics.TextPosition = new Point(x, y);
                            break;
                        }
                    case (int)Instruction.CharSpacing:
                        graphics.CharSpacing = r.ReadFloat();
                        break;
                    case (int)Instruction.AlternateFill:
                        graphics.AlternateFill = r.ReadBoolean();
                        break;
                    // Four floats give the clip rectangle as x, y, width and height, in that
                    // order.
                    case (int)Instruction.SaveClip:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            graphics.SaveClip(x, y, width, height);
                            break;
                        }
                    // RestoreClip and the other parameterless instructions carry nothing after
                    // their byte.
                    case (int)Instruction.RestoreClip:
                        graphics.RestoreClip();
                        break;
                    case (int)Instruction.SaveState:
                        graphics.SaveState();
                        break;
                    case (int)Instruction.RestoreState:
                        graphics.RestoreState();
                        break;
                    // Six floats build a Matrix in the order m11, m12, m21, m22, dx, dy, which is
                    // passed to graphics.Transform.
                    case (int)Instruction.Transform:
                        {
                            float m11 = r.ReadFloat();
                            float m12 = r.ReadFloat();
                            float m21 = r.ReadFloat();
                            float m22 = r.ReadFloat();
                            float dx = r.ReadFloat();
                            float dy = r.ReadFloat();
                            graphics.Transform(new Matrix(m11, m12, m21, m22, dx, dy));
                            break;
                        }
                    // StartLink1 carries a single string. A leading '#' marks an internal
                    // destination; anything else is passed unchanged to StartHyperlink as an
                    // external link.
                    case (int)Instruction.StartLink1:
                        {
                            string link = r.ReadString();
                            if (link[0] == '#')
                            {
                                // The '#' is dropped before the prefix test, so '#Page:5' is
                                // checked as 'Page:5'.
                                link = link.Substring(1);
                                // Page links list the page and optional coordinates after the
                                // prefix. The page number in the text is one-based and is reduced
                                // by one for StartHyperlink.
                                if (link.StartsWith("Page:"))
                                {
                                    string[] tt = Converter.Split(link.Substring(5));
                                    int page = 1;
                                    float x = 0;
                                    float y = 0;
                                    // One token sets only the page, two set page and y, and three
                                    // set page, x and y. Any other token count keeps page 1 at
                                    // origin 0, 0.
                                    switch (tt.Length)
                                    {
                                        case 1:
                                            page = Converter.ToInt(tt[0]);
                                            break;
                                        case 2:
                                            page = Converter.ToInt(tt[0]);
                                            y = Converter.ToPoints(tt[1]);
                                            break;
                                        case 3:
                                            page = Converter.ToInt(tt[0]);
                                            x = Converter.ToPoints(tt[1]);
                                            y = Converter.ToPoints(tt[2]);
                                            break;
                                    }
                                    // For example, '#Page:3' gives one token, so StartHyperlink
                                    // receives page index 2 with x and y left at 0.
                                    graphics.StartHyperlink(page - 1, x, y);
                                }
                                else
                                {
                                    // Any other internal link is a named target looked up in the
                                    // report. Each returned target starts a hyperlink at its
                                    // destination's absolute page index and position, and a null
                                    // result starts none.
                                    System.Collections.Generic.List<Infragistics.Documents.Reports.Report.Targets.ReportTarget> targets = report.GetTarget(link);
                                    if (targets != null)
                                    {
                                        for (int i = 0; i < targets.Count; i++)
                                        {
                                            Infragistics.Documents.Reports.Report.Targets.ReportTarget target = targets[i];
                                            graphics.StartHyperlink(target.Destination.Page.AbsoluteIndex, target.Destination.X, target.Destination.Y);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                graphics.StartHyperlink(link);
                            }
                            break;
                        }
                    // StartLink2 carries an already resolved destination: a page index passed
                    // through as is, then x and y.
                    case (int)Instruction.StartLink2:
                        {
                            int page = r.ReadInt();
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            graphics.StartHyperlink(page, x, y);
                            break;
                        }
                    case (int)Instruction.PauseLink:
                        graphics.PauseHyperlink();
                        break;
                    case (int)Instruction.ResumeLink:
                        graphics.ResumeHyperlink();
                        break;
                    case (int)Instruction.EndLink:
                        graphics.EndHyperlink();
                        break;
                    // Four floats form a rectangle, given as x, y, width and height, which is
                    // passed to AddHyperlinkArea.
                    case (int)Instruction.AddLink:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            graphics.AddHyperlinkArea(x, y, width, height);
                            break;
                        }
                    // Position comes before the string, and the text uses whatever font and brush
                    // the stream last set.
                    case (int)Instruction.DrawString:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            string text = r.ReadString();
                            graphics.DrawString(x, y, text);
                            break;
                        }
                    case (int)Instruction.DrawSpacing:
                        {
                            float width = r.ReadFloat();
                            graphics.DrawSpacing(width);
                            break;
                        }
                    case (int)Instruction.DrawRectangle:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            // The paint mode is stored as a single byte after the geometry and is
                            // cast back to PaintMode.
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawRectangle(x, y, width, height, mode);
                            break;
                        }
                    case (int)Instruction.DrawRoundedRect:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            // sw and sh follow the rectangle and are passed as the two corner-size
                            // arguments of DrawRoundedRect.
                            float sw = r.ReadFloat();
                            float sh = r.ReadFloat();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawRoundedRect(x, y, width, height, sw, sh, mode);
                            break;
                        }
                    case (int)Instruction.DrawLine:
                        {
                            float x1 = r.ReadFloat();
                            float y1 = r.ReadFloat();
                            float x2 = r.ReadFloat();
                            float y2 = r.ReadFloat();
                            graphics.DrawLine(x1, y1, x2, y2);
                            break;
                        }
                    // Point arrays are read as a unit by ReadPoints; no separate count is read
                    // here.
                    case (int)Instruction.DrawLines:
                        {
                            graphics.DrawLines(r.ReadPoints());
                            break;
                        }
                    case (int)Instruction.DrawPolygon:
                        {
                            Point[] points = r.ReadPoints();
                            // For polygons the paint mode byte follows the point array rather than
                            // preceding it.
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawPolygon(points, mode);
                            break;
                        }
                    case (int)Instruction.DrawEllipse:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawEllipse(x, y, width, height, mode);
                            break;
                        }
                    case (int)Instruction.DrawArc:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            // Start and end angles follow the bounding box; DrawPie and DrawChord
                            // below use the same operand layout.
                            float startAngle = r.ReadFloat();
                            float endAngle = r.ReadFloat();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawArc(x, y, width, height, startAngle, endAngle, mode);
                            break;
                        }
                    case (int)Instruction.DrawPie:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            float startAngle = r.ReadFloat();
                            float endAngle = r.ReadFloat();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawPie(x, y, width, height, startAngle, endAngle, mode);
                            break;
                        }
                    case (int)Instruction.DrawChord:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            float startAngle = r.ReadFloat();
                            float endAngle = r.ReadFloat();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawChord(x, y, width, height, startAngle, endAngle, mode);
                            break;
                        }
                    case (int)Instruction.DrawCurve:
                        {
                            Point[] points = r.ReadPoints();
                            // The tension float follows the point array.
                            float tension = r.ReadFloat();
                            graphics.DrawCurve(points, tension);
                            break;
                        }
                    case (int)Instruction.DrawClosedCurve:
                        {
                            Point[] points = r.ReadPoints();
                            float tension = r.ReadFloat();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawClosedCurve(points, tension, mode);
                            break;
                        }
                    case (int)Instruction.DrawBezier:
                        {
                            float x1 = r.ReadFloat();
                            float y1 = r.ReadFloat();
                            float x2 = r.ReadFloat();
                            float y2 = r.ReadFloat();
                            float x3 = r.ReadFloat();
                            float y3 = r.ReadFloat();
                            float x4 = r.ReadFloat();
                            float y4 = r.ReadFloat();
                            graphics.DrawBezier(x1, y1, x2, y2, x3, y3, x4, y4);
                            break;
                        }
                    case (int)Instruction.DrawBeziers:
                        {
                            Point[] points = r.ReadPoints();
                            PaintMode mode = (PaintMode)r.ReadByte();
                            graphics.DrawBeziers(points, mode);
                            break;
                        }
                    // StartShape takes only a paint mode; the MoveTo, LineTo, CurveTo and
                    // ClosePath instructions that follow build the shape until EndShape.
                    case (int)Instruction.StartShape:
                        graphics.StartShape((PaintMode)r.ReadByte());
                        break;
                    case (int)Instruction.MoveTo:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            graphics.MoveTo(x, y);
                            break;
                        }
                    case (int)Instruction.LineTo:
                        {
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            graphics.LineTo(x, y);
                            break;
                        }
                    case (int)Instruction.CurveTo:
                        {
                            float x1 = r.ReadFloat();
                            float y1 = r.ReadFloat();
                            float x2 = r.ReadFloat();
                            float y2 = r.ReadFloat();
                            float x3 = r.ReadFloat();
                            float y3 = r.ReadFloat();
                            graphics.CurveTo(x1, y1, x2, y2, x3, y3);
                            break;
                        }
                    case (int)Instruction.ClosePath:
                        graphics.ClosePath();
                        break;
                    case (int)Instruction.EndShape:
                        graphics.EndShape();
                        break;
                    // Image operands are the image index, then the destination rectangle, then a
                    // flag saying whether a color follows, then opacity.
                    case (int)Instruction.DrawImage:
                        {
                            Infragistics.Documents.Reports.Graphics.Image image = report.Images[r.ReadInt()];
                            float x = r.ReadFloat();
                            float y = r.ReadFloat();
                            float width = r.ReadFloat();
                            float height = r.ReadFloat();
                            // Without the flag the color stays null and no color bytes are read,
                            // which keeps the reader lined up on the opacity value.
                            Color color = null;
                            if (r.ReadBoolean())
                                color = r.ReadColor();
                            float opacity = r.ReadFloat();
                            graphics.DrawImage(image, x, y, width, height, color, opacity);
                            break;
                        }
                }
            }
        }

        #endregion //Playback
    }
}
