// Stands in for WriteableBitmapEx (BitmapFactory, WriteableBitmapExtensions): format conversion, resizing, and drawing into
// the bitmap's Pixels array (premultiplied ARGB32; the caller's Invalidate() writes it back).

namespace System.Windows.Media.Imaging {
    public static class BitmapFactory {
        public static WriteableBitmap ConvertToPbgra32Format(BitmapSource source) {
            if (source.Format == PixelFormats.Pbgra32) {
                return new WriteableBitmap(source);
            }
            return new WriteableBitmap(new FormatConvertedBitmap(source, PixelFormats.Pbgra32, null, 0));
        }
    }

    public static class WriteableBitmapExtensions {
        public enum Interpolation {
            NearestNeighbor = 0,
            Bilinear,
        }

        /// <summary>Scales a 32-bit bitmap to width x height into a new Pbgra32 bitmap.</summary>
        public static WriteableBitmap Resize(this WriteableBitmap bmp, int width, int height, Interpolation interpolation) {
            int sw = bmp.PixelWidth, sh = bmp.PixelHeight;
            var src = new int[sw * sh];
            // Scales the bitmap's own pixels, not the Pixels array that the drawing methods here
            // write into, so drawing that Invalidate() has not yet written back is left out of the
            // scaled copy. WriteableBitmapEx draws straight into the bitmap's back buffer, so it
            // has no such gap.
            bmp.CopyPixels(src, sw * 4, 0);
            var dst = new int[width * height];
            double xs = (double)sw / width, ys = (double)sh / height;
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    double fx = x * xs, fy = y * ys;
                    int x0 = (int)fx, y0 = (int)fy;
                    if (interpolation == Interpolation.NearestNeighbor) {
                        dst[y * width + x] = src[y0 * sw + x0];
                        continue;
                    }
                    int x1 = Math.Min(x0 + 1, sw - 1), y1 = Math.Min(y0 + 1, sh - 1);
                    double dx = fx - x0, dy = fy - y0;
                    int c00 = src[y0 * sw + x0], c10 = src[y0 * sw + x1], c01 = src[y1 * sw + x0], c11 = src[y1 * sw + x1];
                    int pixel = 0;
                    for (int shift = 0; shift < 32; shift += 8) {
                        double top = (c00 >> shift & 0xFF) * (1 - dx) + (c10 >> shift & 0xFF) * dx;
                        double bottom = (c01 >> shift & 0xFF) * (1 - dx) + (c11 >> shift & 0xFF) * dx;
                        pixel |= ((int)(top * (1 - dy) + bottom * dy + 0.5) & 0xFF) << shift;
                    }
                    dst[y * width + x] = pixel;
                }
            }
            var result = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
            result.WritePixels(new Int32Rect(0, 0, width, height), dst, width * 4, 0);
            return result;
        }

        /// <summary>Fills the whole bitmap with one colour.</summary>
        public static void Clear(this WriteableBitmap bmp, Color color) {
            int a = color.A, pixel = a << 24 | (color.R * a / 255) << 16 | (color.G * a / 255) << 8 | color.B * a / 255;
            int[] pixels = bmp.Pixels;
            for (int i = 0; i < pixels.Length; i++) {
                pixels[i] = pixel;
            }
        }

        /// <summary>Fills the rectangle from (x1, y1) to (x2, y2), both inclusive, clipped to the bitmap.</summary>
        public static void FillRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color) {
            int w = bmp.PixelWidth, h = bmp.PixelHeight;
            int[] pixels = bmp.Pixels;
            for (int y = Math.Max(Math.Min(y1, y2), 0); y <= Math.Min(Math.Max(y1, y2), h - 1); y++) {
                for (int x = Math.Max(Math.Min(x1, x2), 0); x <= Math.Min(Math.Max(x1, x2), w - 1); x++) {
                    pixels[y * w + x] = color;
                }
            }
        }

        /// <summary>Draws the one-pixel outline of the rectangle from (x1, y1) to (x2, y2).</summary>
        public static void DrawRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color) {
            bmp.FillRectangle(x1, y1, x2, y1, color);
            bmp.FillRectangle(x1, y2, x2, y2, color);
            bmp.FillRectangle(x1, y1, x1, y2, color);
            bmp.FillRectangle(x2, y1, x2, y2, color);
        }

        /// <summary>Fills the triangle scan line by scan line.</summary>
        public static void FillTriangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int x3, int y3, int color) {
            int top = Math.Min(y1, Math.Min(y2, y3)), bottom = Math.Max(y1, Math.Max(y2, y3));
            var edges = new[] { new[] { x1, y1, x2, y2 }, new[] { x2, y2, x3, y3 }, new[] { x3, y3, x1, y1 } };
            for (int y = top; y <= bottom; y++) {
                double left = double.MaxValue, right = double.MinValue;
                foreach (var e in edges) {
                    if ((y < e[1] && y < e[3]) || (y > e[1] && y > e[3])) {
                        continue;
                    }
                    double x = e[1] == e[3] ? Math.Min(e[0], e[2]) : e[0] + (double)(y - e[1]) * (e[2] - e[0]) / (e[3] - e[1]);
                    double x2b = e[1] == e[3] ? Math.Max(e[0], e[2]) : x;
                    left = Math.Min(left, x);
                    right = Math.Max(right, x2b);
                }
                bmp.FillRectangle((int)Math.Round(left), y, (int)Math.Round(right), y, color);
            }
        }

        /// <summary>Draws an anti-aliased line (Wu's algorithm), blending the colour over the pixels by coverage.</summary>
        public static void DrawLineAa(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color) {
            bool steep = Math.Abs(y2 - y1) > Math.Abs(x2 - x1);
            if (steep) {
                (x1, y1, x2, y2) = (y1, x1, y2, x2);
            }
            if (x1 > x2) {
                (x1, y1, x2, y2) = (x2, y2, x1, y1);
            }
            double gradient = x2 == x1 ? 0 : (double)(y2 - y1) / (x2 - x1), y = y1;
            for (int x = x1; x <= x2; x++, y += gradient) {
                int yi = (int)Math.Floor(y);
                double f = y - yi;
                Blend(bmp, steep ? yi : x, steep ? x : yi, color, 1 - f);
                Blend(bmp, steep ? yi + 1 : x, steep ? x : yi + 1, color, f);
            }
        }

        private static void Blend(WriteableBitmap bmp, int x, int y, int color, double coverage) {
            int w = bmp.PixelWidth;
            if (x < 0 || y < 0 || x >= w || y >= bmp.PixelHeight || coverage <= 0) {
                return;
            }
            int[] pixels = bmp.Pixels;
            int dest = pixels[y * w + x], pixel = 0;
            double alpha = (color >> 24 & 0xFF) / 255.0 * coverage;
            for (int shift = 0; shift < 32; shift += 8) {
                double c = (color >> shift & 0xFF) * coverage + (dest >> shift & 0xFF) * (1 - alpha);
                pixel |= (int)Math.Min(255, c + 0.5) << shift;
            }
            pixels[y * w + x] = pixel;
        }
    }
}
