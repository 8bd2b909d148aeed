/*
 * Draws onto a WriteableBitmap, optionally shown through a WPF Image. Each drawing call multiplies
 * its coordinates by Scale when Scale is not 1, truncating to ints, and forwards them to the
 * bitmap's extension drawing methods. Done invalidates the bitmap so the finished frame is shown,
 * while Start does nothing. SetSize swaps in a new bitmap, re-points the Image at it and raises
 * SizeChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes.Rendering
{
    public class WriteableBitmapDrawingCanvas : IDrawingCanvas
    {
        public WriteableBitmapDrawingCanvas(Image image, int width, int height)
            : this(width, height)
        {
            this._image = image;
            this._image.Source = this._bitmap;
        }

        /// <summary>
        /// The Image's laid-out size is truncated to whole pixels for the bitmap.
        /// </summary>
        public WriteableBitmapDrawingCanvas(Image image)
            : this(image, (int)image.ActualWidth, (int)image.ActualHeight)
        {

        }

        public WriteableBitmapDrawingCanvas(int width, int height)
        {
            this._bitmap = WriteableBitmap.Create(width, height);
            this.Scale = 1.0;
        }

        private readonly Image _image;
        private WriteableBitmap _bitmap;
		

		public System.Windows.Media.ImageSource ImageSource { get { return this._bitmap; } }

        public int Width { get { return this._bitmap.PixelWidth; } }

		public double Scale { get; set; }

        public int Height { get { return this._bitmap.PixelHeight; } }

		/// <summary>
		/// A Scale of exactly 1.0 skips the multiply and the truncation.
		/// </summary>
		private bool ApplyScale { get { return (this.Scale != 1.0); } }

        public void SetSize(int width, int height, bool scaleImage)
        {
            // An unchanged size keeps the bitmap and raises no event.
            if (width == (this._bitmap.PixelWidth) && height == (this._bitmap.PixelHeight))
                return;

            if (scaleImage)
            {
                // Both branches replace the bitmap object, and ImageSource returns the new one
                // only when it is read again.
                this._bitmap = this._bitmap.Resize(width, height, WriteableBitmapExtensions.Interpolation.Bilinear);
            }
            else
            {
                this._bitmap = WriteableBitmap.Create(width, height);
            }

            if (this._image != null)
            {
                this._image.Source = this._bitmap;
            }

            if (this.SizeChanged != null)
            {
                this.SizeChanged(this, EventArgs.Empty);
            }
        }

        #region IDrawingCanvas Implementation

        public void DrawLine(int x1, int y1, int x2, int y2, int color)
        {
            if (this.ApplyScale)
			{
				x1 = (int)(x1 * this.Scale);
				y1 = (int)(y1 * this.Scale);
				x2 = (int)(x2 * this.Scale);
				y2 = (int)(y2 * this.Scale);
			}

            this._bitmap.DrawLineAa(x1, y1, x2, y2, color);
        }

        public void DrawRectangle(int x1, int y1, int x2, int y2, int color)
        {
			if (this.ApplyScale)
			{
				x1 = (int)(x1 * this.Scale);
				y1 = (int)(y1 * this.Scale);
				x2 = (int)(x2 * this.Scale);
                // Scaling can collapse a side to zero width. Scale 0.5 maps x1 2 and x2 3 to 1 and
                // 1, so x2 is widened to 2; at the right edge nothing is drawn.
                if (x1 == x2)
                {
                    if (x2 < this.Width - 1)
                        x2++;
                    else
                        return;
                }
				y2 = (int)(y2 * this.Scale);
                // The same widening applies to height, and the draw is skipped at the bottom edge.
                if (y1 == y2)
                {
                    if (y2 < this.Height - 1)
                        y2++;
                    else
                        return;
                }
			}

            this._bitmap.DrawRectangle(x1, y1, x2, y2, color);
        }

        public void FillRectangle(int x1, int y1, int x2, int y2, int color)
        {
			if (this.ApplyScale)
			{
				x1 = (int)(x1 * this.Scale);
				y1 = (int)(y1 * this.Scale);
				x2 = (int)(x2 * this.Scale);
                // This is the same one-pixel widening as in DrawRectangle, so a scaled-down fill
                // still covers at least one pixel per axis.
                if (x1 == x2)
                {
                    if (x2 < this.Width - 1)
                        x2++;
                    else
                        return;
                }
				y2 = (int)(y2 * this.Scale);
                if (y1 == y2)
                {
                    if (y2 < this.Height - 1)
                        y2++;
                    else
                        return;
                }
            }

            this._bitmap.FillRectangle(x1, y1, x2, y2, color);
        }

        public void FillTriangle(int x1, int y1, int x2, int y2, int x3, int y3, int color)
        {
			// Triangle corners are scaled without the one-pixel widening used for rectangles.
			if (this.ApplyScale)
			{
				x1 = (int)(x1 * this.Scale);
				y1 = (int)(y1 * this.Scale);
				x2 = (int)(x2 * this.Scale);
				y2 = (int)(y2 * this.Scale);
				x3 = (int)(x3 * this.Scale);
				y3 = (int)(y3 * this.Scale);
            }

            this._bitmap.FillTriangle(x1, y1, x2, y2, x3, y3, color);
        }

        public void Start()
        {
            
        }

        public void Done()
        {
            // Marks the whole bitmap as changed so the pixels written since the last pass are
            // shown.
            this._bitmap.Invalidate();
        }


        public void Clear(int color)
        {
            // The packed int is split from high to low into alpha, red, green and blue bytes.
            this._bitmap.Clear(
                System.Windows.Media.Color.FromArgb(
                (byte)(color >> 24),
                (byte)(color >> 16),
                (byte)(color >> 8),
                (byte)color)
                );
        }

		#endregion // IDrawingCanvas Implementation

        #region IDrawingCanvas Members


        public event EventHandler<EventArgs> SizeChanged;

        #endregion
    }
}
