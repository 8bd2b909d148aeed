using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace CALTADEX.GUI
{
    public class Sprite
    {
        private WriteableBitmap Image;
        public Size Size;

        /// <summary>
        /// A 16-pixel circle with a white-to-colour radial fill.
        /// </summary>
        public Sprite(Color Col)
        {
            Init(new RadialGradientBrush(Colors.White, Col), 16);
        }
        public Sprite()
        {
            Init(new SolidColorBrush(Colors.Blue), 10);
        }

        public void Init(Brush Br, double SpriteSize)
        {
            var Circle = new Ellipse() { Width = SpriteSize, Height = SpriteSize, Fill = Br };
            // Renders the ellipse once into a bitmap; Size is taken in pixels from that bitmap.
            Image = WriteableBitmap.Create(Circle, new TranslateTransform());
            Size = new Size(Image.PixelWidth, Image.PixelHeight);
        }


        /// <summary>
        /// Draws a sprite at assigned Position of the screen, based on point 0,0
        /// </summary>
        /// <param name="Surface"></param>
        /// <param name="Position"></param>
        public void Draw(WriteableBitmap Surface, Point Position)
        {
            int width = Image.PixelWidth;
            int height = Image.PixelHeight;
            int imagerows = 0; // That's about offset for negative x and y in both source bitmap and screen buffer
            int skip = 0; // That's about Surface offset for skip last row pixels to draw next row directly above it  
            int surfacestart = 0; // That's an offset for the stripe to start drawing

            // Both bitmaps are addressed as flat row-major arrays, so moving to the next row means
            // adding the untouched rest of the row.
            int skipBorder = Surface.PixelWidth - width; // This is for skipping last part of a row
            int x = (int)Position.X;
            int y = (int)Position.Y;
            
            if (y < 0)
            {
                if ((Image.PixelHeight + y) <= 0) return;// не видно изображения
                height = Image.PixelHeight + y;
                // Обрезать сверху
                if (x < 0) // левая часть также обрезана
                {
                    // Starts past the clipped top rows and left columns: with width 10, y=-3 and
                    // x=-2, the offset is 3*10+2=32.
                    imagerows = -y * Image.PixelWidth - x;
                    width = Image.PixelWidth + x;
                    surfacestart = 0;
                }
                else if ((x + Image.PixelWidth) > Surface.PixelWidth)
                // правая часть обрезана
                {
                    imagerows = -y * Image.PixelWidth;
                    width = Surface.PixelWidth - x;
                    surfacestart = x;
                }
                else // левая и правая части не обрезаны
                {
                    imagerows = -y * Image.PixelWidth;
                    width = Image.PixelWidth;
                    surfacestart = x;
                }
            }
            else if ((y + Image.PixelHeight) > Surface.PixelHeight)
            {
                // A sprite starting exactly on the bottom row boundary passes this test but gets
                // height zero, so the loops do nothing.
                if (y > Surface.PixelHeight) return; // она ниже окна и не видна вообще
                height = Surface.PixelHeight - y;
                if (x < 0)
                {
                    // левая часть выступает за край окна (нижняя строка также не полностью видна)
                    imagerows = -x;
                    width = Image.PixelWidth + x;
                    // отображаемая часть текущая строка сдвинута в состав строк окна вывода
                    surfacestart = y * Surface.PixelWidth;
                }
                else if ((x + Image.PixelWidth) > Surface.PixelWidth)
                // правая половина также выступает за край окна (нижняя строка видна не вся)
                {
                    imagerows = 0;
                    width = Surface.PixelWidth - x;
                    // отображаемая часть текущая строка сдвинута в состав строк окна вывода
                    surfacestart = y * Surface.PixelWidth + x;
                }
                else // и левая и правая части входят в пределы экрана
                {
                    imagerows = 0;
                    width = Image.PixelWidth;
                    // отображаемая часть текущая строка сдвинута в состав строк окна вывода
                    surfacestart = y * Surface.PixelWidth + x;
                }
            }
            else
            {
                if (x < 0)
                {
                    // левая часть выступает за край окна
                    imagerows = -x;
                    width = Image.PixelWidth + x;
                    // отображаемая часть текущая строка сдвинута в состав строк окна вывода
                    surfacestart = y * Surface.PixelWidth;
                }
                else if ((x + Image.PixelWidth) > Surface.PixelWidth)
                // правая половина выступает за край окна
                {
                    imagerows = 0;
                    width = Surface.PixelWidth - x;
                    // отображаемая часть текущая строка сдвинута в состав строк окна вывода
                    surfacestart = y * Surface.PixelWidth + x;
                }
                else // и левая и правая части входят в пределы экрана
                {
                    imagerows = 0;
                    width = Image.PixelWidth;
                    // отображаемая часть текущая строка сдвинута в состав строк окна вывода
                    surfacestart = y * Surface.PixelWidth + x;
                }
            }


            // A sprite fully left or right of the surface leaves no visible width.
            if (width <= 0) return;

            // After each drawn row, skip jumps over the clipped sprite columns and skipBorder
            // moves the surface index to the same column on the next row; e.g. surface width 100
            // and visible width 8 gives skipBorder 92.
            skip = Image.PixelWidth - width;
            skipBorder = Surface.PixelWidth - width;
            var imagestart = imagerows;
            var surfacerow = surfacestart;
            for (long j = 0; j < height; j++)
            {
                for (long i = 0; i < width; i++)
                {
                    
                    uint SpritePix = (uint)Image.Pixels[imagestart++];
                    // Zero is fully transparent and is skipped, but the surface index still
                    // advances to stay in step.
                    if (SpritePix == 0)
                    {
                        surfacerow += 1;
                        continue;
                    }// Zero for automatic cast to a transparent color, ignore

                    uint ScrPix = (uint)(Surface.Pixels[surfacerow]);
                    if (ScrPix != 0) surfacerow++; else Surface.Pixels[surfacerow++] = (int)SpritePix;
                }
                imagestart += skip;
                surfacerow += skipBorder;
            }
        }


    }
}
