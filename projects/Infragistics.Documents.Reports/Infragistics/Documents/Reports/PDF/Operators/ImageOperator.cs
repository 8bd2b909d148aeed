/*
 * Buffers the PDF content that paints an image XObject at a stored position and size. SetPosition
 * and SetSize must be called first, because OutImage only reads the fields they set.
 */
using System;

namespace Infragistics.Documents.Reports.PDF.Operators
{
    internal class ImageOperator : Operator
    {
        public void OutImage(Image image)
        {
            if (image == null) throw new ArgumentNullException("image");
            // Maps the image's unit square onto the box with the height negated and the origin
            // moved to y+height. For x 10, y 20, width 100, height 50 it writes 100 0 0 -50 10 70
            // cm, so the image's top edge lands at y 20 and its bottom at y 70. Nothing here saves
            // or restores the graphics state, so the cm stays in effect for later content unless
            // the caller wraps it in q and Q.
            if (this._active)
            {
                this._writer.Write(this._width);
                this._writer.Write(" ");
                this._writer.Write("0 0 ");
                this._writer.Write(-this._height);
                this._writer.Write(" ");
                this._writer.Write(this._xPos);
                this._writer.Write(" ");
                this._writer.Write(this._yPos + this._height);
                this._writer.Write(" ");
                this._writer.Write("cm ");
                this._writer.Write("/");
                this._writer.Write(image.ResourceName());
                this._writer.Write(" Do");
                this._writer.Write((byte)'\n');
                this._empty = false;
            }
        }

        public void SetPosition(float x, float y)
        {
            this._xPos = x;
            this._yPos = y;
        }

        public void SetSize(float width, float height)
        {
            this._width = width;
            this._height = height;
        }

        private float _xPos = 0f;

        private float _yPos = 0f;

        private float _width = 0f;

        private float _height = 0f;
    }
}
