/*
 * Writes graphics-state operators into the buffer while active. gs applies a named extended
 * graphics state, q and Q push and pop the graphics state, and cm concatenates a matrix onto the
 * current transform. Each operator ends with a newline and marks the buffer non-empty.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.PDF.Operators
{
    internal class StateOperator : Operator
    {
        public void Apply(ExtGState state)
        {
            if (state == null) throw new ArgumentNullException("state");
            if (this._active)
            {
                this._writer.Write("/");
                this._writer.Write(state.ResourceName);
                this._writer.Write(" gs ");
                this._writer.Write((byte)'\n');
                this._empty = false;
            }
        }

        /// <summary>
        /// Q must pair with an earlier q in the same content, or the state stack goes out of
        /// balance.
        /// </summary>
        public void Restore()
        {
            if (this._active)
            {
                this._writer.Write("Q ");
                this._writer.Write((byte)'\n');
                this._empty = false;
            }
        }

        public void Save()
        {
            if (this._active)
            {
                this._writer.Write("q ");
                this._writer.Write((byte)'\n');
                this._empty = false;
            }
        }

        /// <summary>
        /// Writes the matrix in PDF order a b c d e f as M11 M12 M21 M22 OffsetX OffsetY. The
        /// result combines with earlier cm operators until a Q undoes it.
        /// </summary>
        public void Transform(Matrix matrix)
        {
            if (matrix == null) throw new ArgumentNullException("matrix");
            if (this._active)
            {
                this._writer.Write(matrix.M11);
                this._writer.Write(" ");
                this._writer.Write(matrix.M12);
                this._writer.Write(" ");
                this._writer.Write(matrix.M21);
                this._writer.Write(" ");
                this._writer.Write(matrix.M22);
                this._writer.Write(" ");
                this._writer.Write(matrix.OffsetX);
                this._writer.Write(" ");
                this._writer.Write(matrix.OffsetY);
                this._writer.Write(" cm ");
                this._writer.Write((byte)'\n');
                this._empty = false;
            }
        }
    }
}
