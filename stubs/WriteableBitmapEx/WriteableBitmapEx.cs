// Stands in for WriteableBitmapEx (BitmapFactory, WriteableBitmapExtensions): format conversion and resizing of WPF bitmaps.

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
    }
}
