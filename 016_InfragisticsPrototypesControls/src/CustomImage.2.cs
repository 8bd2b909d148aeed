namespace Infragistics.Prototypes.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Control used to display images, provides more optimized memory usage compared to regular System.Windows.Controls.Image control
    /// Can automatically resize the images down (ShrinkImageIfBig property)
    /// </summary>
    public class CustomImage : Control
    {
        /// <summary>
        /// Pixels that determines if the image should be shrank
        /// </summary>
        public const int BigImagePixels = 2500000;

        /// <summary>
        /// The source property
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(CustomImage), new PropertyMetadata(CustomImageSourceChanged));

        /// <summary>
        /// The stretch property
        /// </summary>
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(CustomImage), new PropertyMetadata(Stretch.Fill));

        /// <summary>
        /// The image path property
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register("ImagePath", typeof(string), typeof(CustomImage), null);

        /// <summary>
        /// The shrink image if big property
        /// </summary>
        public static readonly DependencyProperty ShrinkImageIfBigProperty = DependencyProperty.Register("ShrinkImageIfBig", typeof(bool), typeof(CustomImage), null);

        /// <summary>
        /// The shrink to property
        /// </summary>
        public static readonly DependencyProperty ShrinkToProperty = DependencyProperty.Register("ShrinkToPixels", typeof(int), typeof(CustomImage), new PropertyMetadata(BigImagePixels));

        /// <summary>
        /// The valid source property
        /// </summary>
        public static readonly DependencyProperty ValidSourceProperty = DependencyProperty.Register("ValidSource", typeof(bool), typeof(CustomImage), new PropertyMetadata(false));

        private BitmapImage _currentSource;

        private bool _isShrinking;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomImage"/> class.
        /// </summary>
        public CustomImage()
        {
            DefaultStyleKey = typeof(CustomImage);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the source of this instance is valid.
        /// </summary>
        /// <value><c>true</c> if valid source; otherwise, <c>false</c>.</value>
        public bool ValidSource
        {
            get { return (bool)GetValue(ValidSourceProperty); }
            set { SetValue(ValidSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stretch.
        /// </summary>
        /// <value>
        /// The stretch.
        /// </value>
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shrink to.
        /// </summary>
        /// <value>The shrink to.</value>
        public int ShrinkToPixels
        {
            get { return (int)GetValue(ShrinkToProperty); }
            set { SetValue(ShrinkToProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [shrink image if big].
        /// </summary>
        /// <value>All images bigger than <see cref="CustomImage.BigImagePixels"/> will be resized down to <see cref="CustomImage.ShrinkToPixels"/>.</value>
        public bool ShrinkImageIfBig
        {
            get { return (bool)GetValue(ShrinkImageIfBigProperty); }
            set { SetValue(ShrinkImageIfBigProperty, value); }
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>The image path is the exact path to the BitmapImage used to set the source.</value>
        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the original pixel width as defined in the source of this instance.
        /// </summary>
        /// <value>The original pixel width.</value>
        public int? OriginalPixelWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the original pixel height.
        /// </summary>
        /// <value>The original pixel height.</value>
        public int? OriginalPixelHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Handles the Changed event of the CustomImageSource control.
        /// </summary>
        /// <param name="obj">The source of the event.</param>
        /// <param name="args">The <see cref="System.Windows.DependencyPropertyChangedEventArgs">PropertyChangedEventArgs</see> instance containing the event data.</param>
        public static void CustomImageSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CustomImage control = (CustomImage)obj;
            if (control._isShrinking)
            {
                return;
            }

            BitmapImage newImage = control.Source as BitmapImage;
            control.TrackNewSource(newImage);

            if (newImage == null || (newImage.PixelHeight == 0 && newImage.PixelWidth == 0))
            {
                return;
            }

            // Original sizes are recorded before any shrinking, so they keep describing the source
            // the caller supplied.
            control.OriginalPixelHeight = newImage.PixelHeight;
            control.OriginalPixelWidth = newImage.PixelWidth;

            if (!control.ShrinkImageIfBig)
            {
                return;
            }

            // The threshold is always the BigImagePixels constant, not ShrinkToPixels;
            // ShrinkToPixels only sets the target size. The int product can overflow for extremely
            // large images.
            if (newImage.PixelHeight * newImage.PixelWidth <= BigImagePixels)
            {
                // not big probably
                return;
            }

            // Setting Source here re-enters this callback with a WriteableBitmap; the nested call
            // returns at once, so ValidSource stays as decided for the loaded source.
            WriteableBitmap smallImage = CreateSmallerWriteableBitmap(control.ShrinkToPixels, newImage);
            control._isShrinking = true;
            control.Source = smallImage;
            control._isShrinking = false;
            control._currentSource = null;

            GC.Collect();
        }

        /// <summary>
        /// Creates the smaller writeable bitmap.
        /// </summary>
        /// <param name="shrinkToPixels">The shrink to pixels.</param>
        /// <param name="bitmapImage">The bitmap image.</param>
        /// <returns>The resized <see cref="WriteableBitmap"/>.</returns>
        public static WriteableBitmap CreateSmallerWriteableBitmap(int shrinkToPixels, BitmapImage bitmapImage)
        {
            try
            {
                double aspectRation = (double)bitmapImage.PixelWidth / (double)bitmapImage.PixelHeight;
                // Solves w*h = shrinkToPixels with w = h*ratio, so h = sqrt(pixels/ratio). For
                // example 2,500,000 pixels at ratio 4/3 gives a height of about 1369 and a width
                // of about 1826.
                double newHeight = Math.Sqrt(shrinkToPixels / aspectRation);
                double newWidth = newHeight * aspectRation;

                Image intImage = new Image()
                        {
                            Source = bitmapImage
                        };

                // Truncating to int can leave the result slightly below shrinkToPixels.
                WriteableBitmap smallImage = new WriteableBitmap((int)newWidth, (int)newHeight);
                ScaleTransform scaleTransform = new ScaleTransform()
                {
                    ScaleX = newWidth / bitmapImage.PixelWidth,
                    ScaleY = newHeight / bitmapImage.PixelHeight
                };

                // Render draws the Image element through the scale transform, and Invalidate is
                // needed before the drawn pixels show.
                smallImage.Render(intImage, scaleTransform);
                smallImage.Invalidate();
                return smallImage;
            }
            catch (Exception)
            {
                // Any failure, such as a zero-height image giving an infinite ratio, yields an
                // empty bitmap instead of throwing.
                return new WriteableBitmap(0, 0);
            }
        }

        private void TrackNewSource(BitmapImage newImage)
        {
            // Handlers on the previous source are detached so a late load event from it cannot
            // change ValidSource.
            if (_currentSource != null)
            {
                UnsuscribeFromSource();
            }

            _currentSource = newImage;

            // source is null
            if (_currentSource == null)
            {
                ValidSource = false;
                return;
            }

            // A BitmapImage reports 0 by 0 until it is decoded, so validity is decided later by
            // the opened or failed event.
            if (_currentSource.PixelHeight == 0 && _currentSource.PixelWidth == 0)
            {
                ValidSource = false;

                // there is ssource, but it was not loaded yet
                _currentSource.ImageFailed += CurrentSourceOnImageFailed;
                _currentSource.ImageOpened += CurrentSourceOnImageOpened;
            }
            else
            {
                // image was already loaded
                ValidSource = true;
            }
        }

        private void UnsuscribeFromSource()
        {
            _currentSource.ImageFailed -= CurrentSourceOnImageFailed;
            _currentSource.ImageOpened -= CurrentSourceOnImageOpened;
        }

        /// <summary>
        /// Both handlers detach after the first result, since each source only needs one outcome.
        /// </summary>
        private void CurrentSourceOnImageOpened(object sender, RoutedEventArgs routedEventArgs)
        {
            ValidSource = true;
            UnsuscribeFromSource();
            CustomImageSourceChanged(this, default(DependencyPropertyChangedEventArgs));
        }

        private void CurrentSourceOnImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ValidSource = false;
            UnsuscribeFromSource();
        }
    }
}
