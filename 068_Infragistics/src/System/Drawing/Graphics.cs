/*
 * Graphics keeps a page unit, a clip Region and a transform Matrix as plain settable state, and
 * routes rectangle drawing to the object held in its IGraphics property. DrawRectangle converts a
 * System.Drawing pen into the IGraphics pen type, draws, and then puts back the pen IGraphics had
 * before. Once the call returns, that object's pen is unchanged. FromImage yields a Graphics whose
 * IGraphics is unset, so IGraphics must be assigned before DrawRectangle is called, or the first
 * access inside it throws a NullReferenceException.
 */
using Infragistics.Documents.Reports.Graphics;

namespace System.Drawing
{
    public class Graphics
    {
        private GraphicsUnit _pageUnit;

        internal GraphicsUnit PageUnit
        {
            get
            {
                return _pageUnit;
            }
            
            set
            {
                _pageUnit = value;
            }
        }

        private Region _clip;

        internal Region Clip
        {
            get
            {
                return _clip;
            }
            set
            {
                _clip = value;
            }
        }

        private Drawing2D.Matrix _transform;

        internal Drawing2D.Matrix Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                _transform = value;
            }
        }
        /// <summary>
        /// Target renderer for DrawRectangle; no member of this class assigns it, so whoever
        /// creates the Graphics must set it.
        /// </summary>
        public IGraphics IGraphics { get; set; }

        internal Drawing2D.CompositingQuality CompositingQuality
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        internal Drawing2D.SmoothingMode SmoothingMode
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        internal Text.TextRenderingHint TextRenderingHint
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Example: a red pen of width 2 with DashStyle.Dot becomes an IGraphics pen with ARGB
        /// bytes FF, FF, 00, 00, width 2 and the Reports Dot style.
        /// </summary>
        internal void DrawRectangle(Pen pen, Rectangle r)
        {
            // Saved so the renderer's own pen can be put back after this one rectangle; without
            // the restore, later IGraphics drawing would inherit this pen.
            Infragistics.Documents.Reports.Graphics.Pen currentPen = this.IGraphics.Pen;

            // Copies the four ARGB bytes one at a time, because the two Color types are distinct.
            Infragistics.Documents.Reports.Graphics.Color penColor = new Infragistics.Documents.Reports.Graphics.Color(pen.Color.A, pen.Color.R, pen.Color.G, pen.Color.B);
            // Solid is set first, so any dash style that matches none of the cases below still
            // draws a solid line.
            Infragistics.Documents.Reports.Graphics.DashStyle dashStyle = Infragistics.Documents.Reports.Graphics.DashStyle.Solid;
            switch (pen.DashStyle)
            {
            case Drawing2D.DashStyle.Solid:
                dashStyle = Infragistics.Documents.Reports.Graphics.DashStyle.Solid;
                break;
            case Drawing2D.DashStyle.Dot:
                dashStyle = Infragistics.Documents.Reports.Graphics.DashStyle.Dot;
                break;
            case Drawing2D.DashStyle.DashDotDot:
                dashStyle = Infragistics.Documents.Reports.Graphics.DashStyle.DashDotDot;
                break;
            case Drawing2D.DashStyle.DashDot:
                dashStyle = Infragistics.Documents.Reports.Graphics.DashStyle.DashDot;
                break;
            case Drawing2D.DashStyle.Dash:
                dashStyle = Infragistics.Documents.Reports.Graphics.DashStyle.Dash;
                break;
            default:
                break;
            }
            // Replaces the renderer's pen only for the single DrawRectangle call that follows.
            this.IGraphics.Pen = new Infragistics.Documents.Reports.Graphics.Pen(penColor, pen.Width, dashStyle);
            // Passes position and size, not two corners, so Width and Height go through unchanged.
            this.IGraphics.DrawRectangle(r.X, r.Y, r.Width, r.Height);
            this.IGraphics.Pen = currentPen;
        }

        /// <summary>
        /// Returns a new Graphics with default state and IGraphics unset.
        /// </summary>
        internal static Graphics FromImage(Image image)
        {
            return new Graphics();
        }

        internal void Dispose()
        {
            throw new NotImplementedException();
        }

        internal SizeF MeasureString(string text, Font font)
        {
            throw new NotImplementedException();
        }

        internal void DrawImage(Bitmap bmp, PointF[] dst, RectangleF rectangleF, GraphicsUnit graphicsUnit,
            Imaging.ImageAttributes imgAttr)
        {
            throw new NotImplementedException();
        }

        internal void DrawImage(Bitmap bmp, float x, float y, float width, float height)
        {
            throw new NotImplementedException();
        }

        internal void Clear(Color color)
        {
            throw new NotImplementedException();
        }

        internal void FillPath(Brush _nativeBrush, Drawing2D.GraphicsPath nativePath)
        {
            throw new NotImplementedException();
        }

        internal void DrawPath(Pen _nativePen, Drawing2D.GraphicsPath nativePath)
        {
            throw new NotImplementedException();
        }

        internal void SetClip(Drawing2D.GraphicsPath nativePath, Drawing2D.CombineMode combineMode)
        {
            throw new NotImplementedException();
        }

        internal void DrawString(string p, Font _nativeFont, Brush _nativeBrush, float x, float y,
            StringFormat _sf)
        {
            throw new NotImplementedException();
        }

        internal void IntersectClip(RectangleF rectangleF)
        {
            throw new NotImplementedException();
        }

        internal void Flush()
        {
            throw new NotImplementedException();
        }

        internal void Restore(Drawing2D.GraphicsState graphicsState)
        {
            throw new NotImplementedException();
        }

        internal Drawing2D.GraphicsState Save()
        {
            throw new NotImplementedException();
        }

        internal void SetClip(RectangleF rectangleF, Drawing2D.CombineMode combineMode)
        {
            throw new NotImplementedException();
        }

        internal SizeF MeasureString(string text, Font font, int width, StringFormat format)
        {
            throw new NotImplementedException();
        }
    }
}
