/*
 * Builds vector paths and their graphics settings as PDF content operators. MoveTo, LineTo,
 * CurveTo and ClosePath only add commands to a Path object. OutPath later writes them as m, l, c
 * and h and ends with a painting operator chosen from the Fill, Stroke, Clip and Alternate flags.
 * The line, colour and pattern setters write their operator at once. Every writing method does
 * nothing while inactive. OutPath clears the commands and all four flags after output, so callers
 * set the flags again for each path.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.PDF.Operators
{
    internal class PathOperator : Operator
    {
        public PathOperator()
        {
            this._path = new Path();
        }

        /// <summary>
        /// Selects the even-odd rule (W*, B*, f*) in place of nonzero winding (W, B, f); it has no
        /// effect on a stroke-only or unpainted path.
        /// </summary>
        public bool Alternate
        {
            get
            {
                return this._alternate;
            }
            set
            {
                this._alternate = value;
            }
        }

        /// <summary>
        /// When set, OutPath writes W or W* before the painting operator, so the path also narrows
        /// the clipping region; with neither fill nor stroke the result is W n, which clips without
        /// painting.
        /// </summary>
        public bool Clip
        {
            get
            {
                return this._clip;
            }
            set
            {
                this._clip = value;
            }
        }

        public bool Fill
        {
            get
            {
                return this._fill;
            }
            set
            {
                this._fill = value;
            }
        }

        /// <summary>
        /// Exposes the shared command list; commands added through it directly are also written by
        /// the next OutPath.
        /// </summary>
        public Path Path
        {
            get
            {
                return this._path;
            }
        }

        public bool Stroke
        {
            get
            {
                return this._stroke;
            }
            set
            {
                this._stroke = value;
            }
        }

        public void ClosePath()
        {
            this._path.ClosePath();
        }

        public void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            this._path.CurveTo(x1, y1, x2, y2, x3, y3);
        }

        public void LineTo(float x, float y)
        {
            this._path.LineTo(x, y);
        }

        public void MoveTo(float x, float y)
        {
            this._path.MoveTo(x, y);
        }

        public void OutPath()
        {
            // While inactive nothing is written, and the commands and flags stay as they are for a
            // later call.
            if (this._active)
            {
                // Coordinates are written as given, with no transform here. A curve writes two
                // control points and then the end point, e.g. 1 2 3 4 5 6 c.
                foreach (IPathCommand command in this._path.Commands)
                {
                    switch (command.Type)
                    {
                        case CommandType.MoveTo:
                            {
                                MoveToCommand moveTo = (MoveToCommand)command;
                                this._writer.Write(moveTo.X);
                                this._writer.Write(" ");
                                this._writer.Write(moveTo.Y);
                                this._writer.Write(" m ");
                                break;
                            }
                        case CommandType.LineTo:
                            {
                                LineToCommand lineTo = (LineToCommand)command;
                                this._writer.Write(lineTo.X);
                                this._writer.Write(" ");
                                this._writer.Write(lineTo.Y);
                                this._writer.Write(" l ");
                                break;
                            }
                        case CommandType.CurveTo:
                            {
                                CurveToCommand curveTo = (CurveToCommand)command;
                                this._writer.Write(curveTo.X1);
                                this._writer.Write(" ");
                                this._writer.Write(curveTo.Y1);
                                this._writer.Write(" ");
                                this._writer.Write(curveTo.X2);
                                this._writer.Write(" ");
                                this._writer.Write(curveTo.Y2);
                                this._writer.Write(" ");
                                this._writer.Write(curveTo.X3);
                                this._writer.Write(" ");
                                this._writer.Write(curveTo.Y3);
                                this._writer.Write(" c ");
                                break;
                            }
                        case CommandType.ClosePath:
                            {
                                this._writer.Write("h ");
                                break;
                            }
                    }
                }
                // Clearing here makes each path output once; without it the next OutPath would
                // repeat earlier segments.
                this._path.Commands.Clear();
                // Exactly one of the four fill/stroke combinations matches, so one painting
                // operator follows the optional clip operator. With Clip, Fill and Alternate set
                // and Stroke clear, the output ends W* f*.
                if (this._alternate)
                {
                    if (this._clip) this._writer.Write("W* ");
                    if (this._fill && this._stroke) this._writer.Write("B* ");
                    if (!this._fill && !this._stroke) this._writer.Write("n ");
                    if (this._fill && !this._stroke) this._writer.Write("f* ");
                    // Stroking uses S in both branches, since the fill rule does not apply to
                    // strokes.
                    if (!this._fill && this._stroke) this._writer.Write("S ");
                }
                else
                {
                    if (this._clip) this._writer.Write("W ");
                    if (this._fill && this._stroke) this._writer.Write("B ");
                    if (!this._fill && !this._stroke) this._writer.Write("n ");
                    if (this._fill && !this._stroke) this._writer.Write("f ");
                    if (!this._fill && this._stroke) this._writer.Write("S ");
                }
                this._writer.Write((byte)'\n');
                // The reset means a path output with no flags set again ends with n and is not
                // drawn.
                this._fill = false;
                this._stroke = false;
                this._clip = false;
                this._alternate = false;
                this._empty = false;
            }
        }

        /// <summary>
        /// Switches the nonstroking colour space to Pattern and selects the pattern by its resource
        /// name. The null check runs even when inactive.
        /// </summary>
        public void SetFillPattern(Pattern pattern)
        {
            if (pattern == null) throw new ArgumentNullException("pattern");
            if (this._active)
            {
                this._writer.Write("/Pattern cs ");
                this._writer.Write("/");
                this._writer.Write(pattern.ResourceName());
                this._writer.Write(" scn ");
                this._writer.Write((byte)'\n');
                this._empty = false;
            }
        }

        /// <summary>
        /// Sets the nonstroking DeviceRGB colour with rg. PDF reads each component from 0 to 1, and
        /// the values are written without clamping.
        /// </summary>
        public void SetFillColor(float r, float g, float b)
        {
            if (this._active)
            {
                this._writer.Write(r);
                this._writer.Write(" ");
                this._writer.Write(g);
                this._writer.Write(" ");
                this._writer.Write(b);
                this._writer.Write(" rg ");
                this._empty = false;
            }
        }

        /// <summary>
        /// Writes J with the value as given; PDF defines 0 as butt, 1 as round and 2 as projecting
        /// square caps.
        /// </summary>
        public void SetLineCap(int value)
        {
            if (this._active)
            {
                this._writer.Write(value);
                this._writer.Write(" J ");
                this._empty = false;
            }
        }

        /// <summary>
        /// Writes j; PDF defines 0 as miter, 1 as round and 2 as bevel joins.
        /// </summary>
        public void SetLineJoin(int value)
        {
            if (this._active)
            {
                this._writer.Write(value);
                this._writer.Write(" j ");
                this._empty = false;
            }
        }

        public void SetLineMiterLimit(float value)
        {
            if (this._active)
            {
                this._writer.Write(value);
                this._writer.Write(" M ");
                this._empty = false;
            }
        }

        /// <summary>
        /// Writes a dash array with phase 0. For example, {3, 2} gives [3 2] 0 d, meaning 3 units
        /// on and 2 off, and an empty array gives [] 0 d, a solid line. Spaces go only between
        /// elements.
        /// </summary>
        public void SetLinePattern(float[] pattern)
        {
            if (pattern == null) throw new ArgumentNullException("pattern");
            if (this._active)
            {
                this._writer.Write("[");
                int length = pattern.Length;
                for (int i = 0; i < length; i++)
                {
                    this._writer.Write(pattern[i]);
                    if (i < (length - 1)) this._writer.Write(" ");
                }
                this._writer.Write("] ");
                this._writer.Write("0 d ");
                this._empty = false;
            }
        }

        public void SetLineWidth(float value)
        {
            if (this._active)
            {
                this._writer.Write(value);
                this._writer.Write(" w ");
                this._empty = false;
            }
        }

        /// <summary>
        /// Sets the stroking DeviceRGB colour with RG, with components from 0 to 1 as in
        /// SetFillColor.
        /// </summary>
        public void SetStrokeColor(float r, float g, float b)
        {
            if (this._active)
            {
                this._writer.Write(r);
                this._writer.Write(" ");
                this._writer.Write(g);
                this._writer.Write(" ");
                this._writer.Write(b);
                this._writer.Write(" RG ");
                this._empty = false;
            }
        }

        private Path _path;

        /// <summary>
        /// These flags choose the painting operator in OutPath and are cleared after each path.
        /// </summary>
        private bool _fill;

        private bool _stroke;

        private bool _clip;

        private bool _alternate;
    }
}
