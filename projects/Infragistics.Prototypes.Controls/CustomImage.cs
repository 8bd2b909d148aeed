/*
 * A control that displays a bitmap, can swap an oversized bitmap for a smaller rendered copy, and
 * sizes itself from the bitmap's pixel dimensions. Setting OriginalSource runs
 * CustomImageSourceChanged, which tracks the new bitmap, copies it to Source, raises
 * SourceChanged, records its pixel size and may shrink it. A bitmap whose pixels are not yet known
 * is watched through its ImageOpened and ImageFailed events, and the opened handler repeats the
 * size recording and shrinking. MeasureOverride scales the recorded pixel size by DevicePixelRatio
 * to fill any unconstrained dimension, keeping the aspect ratio.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using Infragistics.Prototypes.Extensions;


namespace Infragistics.Prototypes.Controls
{
    public class CustomImage : Control
    {
        /// <summary>
        /// Default pixel-count threshold for ShrinkToPixels; an image with more pixels than the
        /// threshold is shrunk when ShrinkImageIfBig is set.
        /// </summary>
        public const int BigImagePixels = 2500000;

        public static readonly DependencyProperty OriginalSourceProperty =
            DependencyProperty.Register("OriginalSource", typeof(ImageSource), typeof(CustomImage),
                                        new PropertyMetadata(CustomImageSourceChanged));

        public static readonly DependencyProperty DevicePixelRatioProperty =
            DependencyProperty.Register("DevicePixelRatio", typeof(double), typeof(CustomImage),
                                        new PropertyMetadata(1.0, DevicePixelRatioChanged));

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(CustomImage), null);

        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(CustomImage),
                                        new PropertyMetadata(Stretch.Fill));

        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(CustomImage), null);

        public static readonly DependencyProperty ShrinkImageIfBigProperty =
            DependencyProperty.Register("ShrinkImageIfBig", typeof(bool), typeof(CustomImage), null);

        public static readonly DependencyProperty ShrinkToProperty =
            DependencyProperty.Register("ShrinkToPixels", typeof(int), typeof(CustomImage), new PropertyMetadata(BigImagePixels));

        public static readonly DependencyProperty ValidSourceProperty =
            DependencyProperty.Register("ValidSource", typeof(bool), typeof(CustomImage), new PropertyMetadata(false));

        public static readonly DependencyProperty ContentWidthProperty =
            DependencyProperty.Register("ContentWidth", typeof(double), typeof(CustomImage),
                                        new PropertyMetadata(Double.NaN));

        public static readonly DependencyProperty ContentHeightProperty =
            DependencyProperty.Register("ContentHeight", typeof(double), typeof(CustomImage),
                                        new PropertyMetadata(Double.NaN));

        public static readonly DependencyProperty HonorInnerImageDimensionsProperty =
            DependencyProperty.Register("HonorInnerImageDimensions", typeof(bool), typeof(CustomImage), new PropertyMetadata(false));

        /// <summary>
        /// Bitmap last passed to TrackNewSource; while its size is unknown, this control is
        /// subscribed to its load events.
        /// </summary>
        private BitmapImage _currentSource;
        /// <summary>
        /// Template part named "Image", measured only when HonorInnerImageDimensions is set.
        /// </summary>
        private FrameworkElement _image;

        public CustomImage()
        {
            DefaultStyleKey = typeof(CustomImage);
        }


        public bool HonorInnerImageDimensions
        {
            get
            {
                return (bool) GetValue(HonorInnerImageDimensionsProperty);
            }
            set
            {
                SetValue(HonorInnerImageDimensionsProperty, value);
            }
        }


        public double DevicePixelRatio
        {
            get { return (double)GetValue(DevicePixelRatioProperty); }
            set { SetValue(DevicePixelRatioProperty, value); }
        }

        public bool ValidSource
        {
            get
            {
                return (bool)GetValue(ValidSourceProperty);
            }
            set
            {
                SetValue(ValidSourceProperty, value);
            }
        }
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        public int ShrinkToPixels
        {
            get
            {
                return (int) GetValue(ShrinkToProperty);
            }

            set
            {
                SetValue(ShrinkToProperty, value);
            }
        }
        public bool ShrinkImageIfBig
        {
            get
            {
                return (bool) GetValue(ShrinkImageIfBigProperty);
            }
            set
            {
                SetValue(ShrinkImageIfBigProperty, value);
            }
        }

        public ImageSource OriginalSource
        {
            get { return (ImageSource)GetValue(OriginalSourceProperty); }
            set { SetValue(OriginalSourceProperty, value); }
        }

        public ImageSource Source
        {
            get { return (ImageSource) GetValue(SourceProperty); }
            // Private setter: Source is derived from OriginalSource, either the same object or a
            // shrunk copy.
            private set { SetValue(SourceProperty, value); }
        }

        public string ImagePath
        {
            get
            {
                return (string) GetValue(ImagePathProperty);
            }
            set
            {
                SetValue(ImagePathProperty, value);                
            }
        }
        
        public double ContentHeight
        {
            get
            {
                return (double) GetValue(ContentHeightProperty);
            }
            set
            {
                SetValue( ContentHeightProperty, value);
                
            }
        }

        public double ContentWidth
        {
            get
            {
                return (double) GetValue(ContentWidthProperty);
            }
            set
            {
                SetValue(ContentWidthProperty, value);
                
            }
        }

        /// <summary>
        /// Both stay null when no BitmapImage is known; MeasureOverride then defers entirely to the
        /// base measure.
        /// </summary>
        public int? OriginalPixelWidth { get; set; }
        public int? OriginalPixelHeight { get; set; }

        public static void DevicePixelRatioChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CustomImage d = (CustomImage) obj;
            d.InvalidateMeasure();
        }

        public static void CustomImageSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CustomImage d = (CustomImage)obj;
            // The "as" cast means any ImageSource that is not a BitmapImage is handled like null
            // and clears the pixel dimensions.
            var newBitmap = d.OriginalSource as BitmapImage;

            d.TrackNewSource(newBitmap);
            // Source is first set to the original, so it is shown unshrunk when the size is not
            // yet known or is under the limit; it is replaced below only when shrinking applies.
            d.Source = d.OriginalSource;
            if (d.SourceChanged!=null)
            {
                d.SourceChanged(d, EventArgs.Empty);
            }
            if (newBitmap == null)
            {
                d.OriginalPixelWidth = null;
                d.OriginalPixelHeight = null;
                d.InvalidateMeasure();

                return;
            }
            d.OriginalPixelHeight = newBitmap.PixelHeight;
            d.OriginalPixelWidth = newBitmap.PixelWidth;
            if (!d.ShrinkImageIfBig)
            {
                d.InvalidateMeasure();
                return;
            }
            // Images with pixel count at or under ShrinkToPixels keep the original as Source.
            if (newBitmap.PixelHeight * newBitmap.PixelWidth <= d.ShrinkToPixels)
            {
                d.InvalidateMeasure();
                return;
            }
            WriteableBitmap shrunkSource = CreateSmallerWriteableBitmap(d.ShrinkToPixels, newBitmap);
            d.Source = shrunkSource;
            d.InvalidateMeasure();
        }

        public event EventHandler<EventArgs> SourceChanged;

        public static WriteableBitmap CreateSmallerWriteableBitmap(int shrinkToPixels, BitmapImage bitmapImage)
        {
            try
            {
                // The aspect ratio is kept while the total pixel count is brought to
                // shrinkToPixels: height is sqrt(pixels / ratio) and width is height times ratio.
                // For 4000x3000 with 2,500,000: ratio 1.333, height 1369.3, width 1825.7, so a
                // 1825x1369 bitmap of 2,498,425 pixels.
                var aspectRatio = (double)bitmapImage.PixelWidth / bitmapImage.PixelHeight;
                double newHeight = Math.Sqrt(shrinkToPixels / aspectRatio);
                double newWidth = newHeight * aspectRatio;
                Image myImage = new Image { Source = bitmapImage };
                // Casting to int truncates, so the result never exceeds the requested pixel count.
                WriteableBitmap wb = WriteableBitmap.Create((int)newWidth, (int)newHeight);
                // The scale maps the full-size image onto the smaller bitmap so the whole picture
                // is rendered, not a cropped corner.
                ScaleTransform myscale = new ScaleTransform { ScaleX = newWidth / bitmapImage.PixelWidth, ScaleY = newHeight / bitmapImage.PixelHeight };
                wb.Render(myImage, myscale);
                wb.Invalidate();
                return wb;
            }
            catch (Exception)
            {

                // Any exception during creation or rendering yields a zero-by-zero bitmap instead
                // of propagating to the property-change callback.
                return WriteableBitmap.Create(0,0);
            }
        }
        

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Can be null when the template has no suitable "Image" part; MeasureOverride checks
            // for that.
            _image = GetTemplateChild("Image") as FrameworkElement;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (OriginalPixelWidth == null || OriginalPixelHeight == null)
            {                
                return base.MeasureOverride(availableSize);
            }
            
                     

            


            if (HonorInnerImageDimensions && _image!=null && _currentSource!=null)
            {
                // NaN content dimensions mean unconstrained, so the inner image reports its
                // natural size in that direction.
                var width = Double.IsNaN(ContentWidth) ? double.PositiveInfinity : ContentWidth;
                var height = Double.IsNaN(ContentHeight) ? double.PositiveInfinity : ContentHeight;
                _image.Measure(new Size(width, height));
                // The inner image's desired size replaces the size offered by the parent for the
                // rest of this measure.
                availableSize = _image.DesiredSize;
            }
            BitmapImage bitmapImage = Source as BitmapImage;
            // When the extension check on the bitmap returns false, the available size is passed
            // to the base measure unchanged and no ideal size is computed.
            if (bitmapImage != null && !bitmapImage.IsThereEnoughMemoryToRenderThisBitmap())
            {
                return base.MeasureOverride(availableSize);                
            }

            // Ideal size is the pixel size times the device pixel ratio; for 800x600 at ratio 2 it
            // is 1600x1200.
            var idealWidth = OriginalPixelWidth.Value * DevicePixelRatio;
            var idealHeight = OriginalPixelHeight.Value * DevicePixelRatio;

            
            // Only one dimension unconstrained: it is scaled from the constrained one to keep the
            // aspect ratio. With ideal 1600x1200, infinite width and height 300, width becomes
            // 1600*300/1200 = 400.
            if (double.IsPositiveInfinity(availableSize.Width) && !double.IsPositiveInfinity(availableSize.Height))
            {
                idealWidth = idealWidth * availableSize.Height / idealHeight;
                
            }

            if (!double.IsPositiveInfinity(availableSize.Width) && double.IsPositiveInfinity(availableSize.Height))
            {
                idealHeight = idealHeight * availableSize.Width / idealWidth;
               
            }


            // Constrained dimensions are used as given; only infinite ones take the ideal values,
            // so both infinite yields the full ideal size.
            var size = new Size(
                    double.IsPositiveInfinity(availableSize.Width) ? idealWidth : availableSize.Width,
                    double.IsPositiveInfinity(availableSize.Height) ? idealHeight : availableSize.Height); ;

            
            
            return base.MeasureOverride(size);

        }

        private void TrackNewSource(BitmapImage newImage)
        {
            // Detaching from the previous bitmap first keeps its late load events from updating
            // this control after the source has changed.
            if (_currentSource != null)
            {
                UnsuscribeFromSource();
            }

            _currentSource = newImage;
            if (_currentSource == null)
            {
                ValidSource = false;
                return;
            }
            // A BitmapImage reporting zero width and height has not finished loading, so validity
            // waits for ImageOpened or ImageFailed.
            if (_currentSource.PixelHeight == 0 && _currentSource.PixelWidth == 0)
            {
                ValidSource = false;
                _currentSource.ImageFailed += CurrentSourceOnImageFailed;
                _currentSource.ImageOpened += CurrentSourceOnImageOpened;

            }
            else
            {
                ValidSource = true;
            }
        }

        private void UnsuscribeFromSource()
        {
            _currentSource.ImageFailed -= CurrentSourceOnImageFailed;
            _currentSource.ImageOpened -= CurrentSourceOnImageOpened;
        }

        private void CurrentSourceOnImageOpened(object sender, RoutedEventArgs routedEventArgs)
        {
            ValidSource = true;
            // Handlers are detached after the first open so they run once; _currentSource is still
            // the bitmap that raised the event because a source change unsubscribes the old one.
            UnsuscribeFromSource();
            OriginalPixelHeight = _currentSource.PixelHeight;
            OriginalPixelWidth = _currentSource.PixelWidth;
            // Repeats the shrink rule from CustomImageSourceChanged, now that the pixel size is
            // known.
            if (ShrinkImageIfBig && _currentSource.PixelHeight * _currentSource.PixelWidth > ShrinkToPixels)
            {
                Source = CreateSmallerWriteableBitmap(ShrinkToPixels, _currentSource);
            }
            // The new pixel dimensions only affect layout after a new measure pass.
            InvalidateMeasure();
        }

        private void CurrentSourceOnImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ValidSource = false;
            // After a failure the pixel dimensions stay as recorded in CustomImageSourceChanged,
            // which were zero for a bitmap that had not loaded.
            UnsuscribeFromSource();
        }

    }
}
