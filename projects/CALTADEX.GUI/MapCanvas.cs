/*
 * Wraps a WriteableBitmap holding a map picture, plus a change callback. BeginRendering sets
 * IsChanging; EndRendering clears it and then calls OnChange, so listeners hear once per pair of
 * calls. The bitmap must exist, created by SetSize or the sizing constructor, before the other
 * methods are used.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System;

namespace CALTADEX.GUI
{
    public class MapCanvas
    {
        public Action OnChange;

        public bool IsChanging;

        public WriteableBitmap MapImage;

        public MapCanvas()
        { 
        }

        public MapCanvas(double Width, double Height)
        {
            // Fractional sizes are truncated; for example, 640.7 × 480.2 becomes 640 × 480.
            SetSize((int)Width, (int)Height);
        }

        public void SetSize(int Width, int Height)
        {
            // Replaces the bitmap with a new one, so the previous pixels are dropped.
            MapImage = WriteableBitmap.Create(Width, Height);
        }

        public System.Windows.Media.Imaging.BitmapSource PictureSource
        {
            get { return (System.Windows.Media.Imaging.BitmapSource)MapImage; }
        }

        public void BeginRendering()
        {
            IsChanging = true;
        }

        public void SetPictureFromStream(Stream PictureStream)
        {
            // An empty stream leaves the current picture as it is. Otherwise the stream is rewound
            // so decoding starts at its first byte. The stream must support Length and Seek.
            if (PictureStream.Length == 0)
                return;
            PictureStream.Seek(0, SeekOrigin.Begin);
            ((System.Windows.Media.Imaging.BitmapSource)MapImage).SetSource(PictureStream);
        }

        public void Clear()
        {
            // Pixel count; for example, 200 × 100 gives 20000 entries to clear in Pixels.
            int Resolution = MapImage.PixelWidth * MapImage.PixelHeight;
            for (int i = 0; i < Resolution; i++)
            {
                // Every channel of the pixel, alpha included, is set to zero.
                MapImage.Pixels[i] = 0;
            }
        }

        public void EndRendering()
        {
            IsChanging = false;
            // IsChanging is already false when the callback runs.
            if (OnChange != null) OnChange();
        }
    }
}
