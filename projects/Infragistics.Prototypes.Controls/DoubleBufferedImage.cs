using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Hosts an Image that presents an ImageSource. This control allows for double buffering insofar that while one image is displayed the other is being readied.
    /// This control visualizes the Source into Buffer while Source is being processed. The internal Image that received the Source incoming is the one displayed.
    /// When Source becomes available, its reference is copied into Buffer and then it is displayed while the incoming Source is readied.
    /// This cycles always between Buffer and Source continuously updating with the latter.
    /// </summary>
    public class DoubleBufferedImage : Control
    {
        /// <summary>
        /// Identifies the Source dependency property.
        /// </summary>
        /// <returns>The identifier for the <see cref="P:Infragistics.Prototypes.Controls.DoubleBufferedImage.Source"/> dependency property.</returns>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(DoubleBufferedImage), new PropertyMetadata(null, new PropertyChangedCallback(OnSourceChanged)));

        /// <summary>
        /// Identifies the Stretch dependency property.
        /// </summary>
        /// <returns>The identifier for the <see cref="P:Infragistics.Prototypes.Controls.DoubleBufferedImage.Stretch"/> dependency property.</returns>
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(DoubleBufferedImage), new PropertyMetadata(Stretch.Uniform, new PropertyChangedCallback(OnStretchChanged)));
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(DoubleBufferedImage));
        /// <summary>
        /// Buffer1 and Buffer2 take turns: _activeImage is the one shown, and _bufferImage receives
        /// the incoming Source. _bufferImage is null after each swap until the next UpdateSource
        /// picks the other image.
        /// </summary>
        private Image _buffer1;
        private Image _buffer2;
        private Image _activeImage;
        private Image _bufferImage;
        private bool _isBufferLoaded;
        #region Properties

        /// <summary>
        /// Gets or sets the ImageSource with which to display visuals.
        /// </summary>
        /// <returns>
        /// The ImageSource with which to display visuals. The default is null.
        /// </returns>
        public ImageSource Source
        {
            get
            {
                return (ImageSource)this.GetValue(SourceProperty);
            }
            set
            {
                this.SetValue(SourceProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="T:System.Windows.Media.Stretch"/> enumeration value that describes how the image is stretched to fill the destination rectangle. 
        /// </summary>
        /// 
        /// <returns>
        /// The extent to which the image is stretched. The default is 
        ///             <see cref="F:System.Windows.Media.Stretch.Uniform"/>.
        /// </returns>
        public Stretch Stretch
        {
            get
            {
                return (Stretch)this.GetValue(StretchProperty);
            }
            set
            {
                this.SetValue(StretchProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of the DoubleBufferedImage control.
        /// </summary>
        public DoubleBufferedImage()
        {
            this.DefaultStyleKey = typeof(DoubleBufferedImage);
            this.Unloaded += new RoutedEventHandler(OnUnloaded);
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _buffer1 = GetTemplateChild("Buffer1") as Image;
            _buffer2 = GetTemplateChild("Buffer2") as Image;
            // Buffer1 always starts as the shown image. Buffer2 is collapsed so only one image is
            // visible at a time.
            _activeImage = _buffer1;
            if (_buffer1 != null)
            {
                _buffer1.ImageOpened += new EventHandler<RoutedEventArgs>(OnImageOpened);
            }
            if (_buffer2 != null)
            {
                _buffer2.ImageOpened += new EventHandler<RoutedEventArgs>(OnImageOpened);
                _buffer2.Visibility = Visibility.Collapsed;
            }

            // UpdateSource returns early while either template image is missing, so a Source set
            // before the template was applied is pushed through here.
            var src = this.Source;
            if (src != null)
            {
                UpdateSource(src);
            }
            UpdateStretch(Stretch);
        }

        private static void OnSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleBufferedImage)sender).UpdateSource((ImageSource)e.NewValue);
        }

        private static void OnStretchChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DoubleBufferedImage)sender).UpdateStretch((Stretch)e.NewValue);
        }

        private void OnUnloaded(object sender, EventArgs e)
        {
            // Both sources are released so neither keeps handlers on this control while it is
            // unloaded. Clearing _isBufferLoaded makes the next Loaded acquire them again.
            var src = _bufferImage != null ? _bufferImage.Source : null;
            if (src != null && src.IsMarked())
            {
                ReleaseBuffer(src);
            }

            src = _activeImage != null ? _activeImage.Source : null;
            if (src != null && src.IsMarked())
            {
                ReleaseBuffer(src);
            }
            _isBufferLoaded = false;
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // UpdateSource may already have run RefreshBuffers before the first Loaded. The flag
            // keeps Loaded from acquiring the same sources a second time.
            if (!_isBufferLoaded)
            {
                RefreshBuffers();
            }
        }

        private void RefreshBuffers()
        {
            _isBufferLoaded = true;

            // The pending source is handled by state. Marked sources are acquired and swap when
            // they report availability. Unmarked sources that already have pixels swap at once.
            // Anything else shows Waiting until the Image raises ImageOpened.
            var src = _bufferImage != null ? _bufferImage.Source : null;
            if (src != null)
            {
                if (src.IsMarked())
                {
                    AcquireBuffer(src);
                }
                else if (IsDownloaded(src))
                {
                    ToggleActiveImage(src);
                }
                else
                {
                    OnWait();
                }
            }

            // The shown source is acquired as well, mirroring OnUnloaded, which releases both.
            src = _activeImage != null ? _activeImage.Source : null;
            if (src != null && src.IsMarked())
            {
                AcquireBuffer(src);
            }
        }

        private void UpdateStretch(Stretch stretch)
        {
            if (_buffer1 == null || _buffer2 == null)
            {
                return;
            }
            _buffer1.Stretch = stretch;
            _buffer2.Stretch = stretch;
        }

        private void UpdateSource(ImageSource newSource)
        {
            if (_buffer1 == null || _buffer2 == null)
            {
                return;
            }
            // The incoming source always goes into the image that is not currently shown.
            _bufferImage = _activeImage == _buffer2 ? _buffer1 : _buffer2;
            // Setting the same pending source again is ignored. Null always passes, so clearing
            // still works.
            if (newSource != null && _bufferImage.Source == newSource)
            {
                return;
            }

            // The replaced pending source is released, so its availability callbacks no longer
            // toggle this control.
            var src = _bufferImage.Source;
            if (src != null && src.IsMarked())
            {
                ReleaseBuffer(src);
            }
            _bufferImage.Source = newSource;
            if (newSource != null)
            {
                RefreshBuffers();
            }
            else
            {
                // With a null source, ToggleActiveImage(null) matches the now-empty pending image.
                // The empty image becomes active and the old picture is hidden and released.
                ToggleActiveImage(null);
            }
        }

        /// <summary>
        /// This must undo AcquireBuffer exactly: the same three handlers are removed and the use
        /// count drops by one.
        /// </summary>
        private void ReleaseBuffer(ImageSource bufferSource)
        {
            bufferSource.RemoveOnImageUpdating(OnImageUpdating);
            bufferSource.RemoveOnImageAvailable(ToggleActiveImage);
            bufferSource.RemoveOnImageCanceled(OnImageCanceled);
            bufferSource.DecreaseUseCount();
        }
        private void AcquireBuffer(ImageSource bufferSource)
        {
            // The use count is raised even when the source is already available. A canceled source
            // is reloaded only if it reports that it is reloadable.
            bufferSource.IncreaseUseCount();
            if (!bufferSource.IsAvailable())
            {
                OnWait();
                if (bufferSource.IsCanceled() && bufferSource.IsReloadable())
                {
                    bufferSource.Reload();
                }
            }
            bufferSource.OnImageAvailable(ToggleActiveImage);
            bufferSource.OnImageUpdating(OnImageUpdating);
            bufferSource.OnImageCanceled(OnImageCanceled);
        }
        private bool IsDownloaded(ImageSource source)
        {
            var bmpSrc = source as System.Windows.Media.Imaging.BitmapSource;
            // Non-bitmap sources count as ready. A bitmap counts as ready once either pixel
            // dimension is non-zero, so a 0x0 bitmap is still downloading.
            return bmpSrc == null || bmpSrc.PixelHeight > 0 || bmpSrc.PixelWidth > 0;
        }

        private void OnImageUpdating(DependencyObject source)
        {
            var imageSource = (ImageSource)source;
            OnWait();
            // Re-registering the availability callback means the swap happens again when the
            // updated image is ready.
            imageSource.OnImageAvailable(ToggleActiveImage);
        }
        private void OnImageCanceled(DependencyObject source)
        {
            var imageSource = (ImageSource)source;
            OnCanceled();
        }
        private void OnImageOpened(object sender, RoutedEventArgs e)
        {
            var image = (Image)sender;
            // Either template image can raise this. ToggleActiveImage swaps only if the source
            // belongs to the pending image.
            ToggleActiveImage(image.Source);
        }
        private void ToggleActiveImage(DependencyObject source)
        {
            // Only the pending image's source causes a swap. Other notifications just return to
            // Active. The new image is made visible before the old one is collapsed. The old
            // source is then released and cleared, leaving no pending image.
            if (_bufferImage != null && source == _bufferImage.Source)
            {
                _bufferImage.Visibility = Visibility.Visible;
                _activeImage.Visibility = Visibility.Collapsed;
                var src = _activeImage.Source;
                if (src != null)
                {
                    ReleaseBuffer(src);
                }
                _activeImage.Source = null;
                _activeImage = _bufferImage;
                _bufferImage = null;
            }
            OnActive();
        }

        private void OnWait()
        {
            // The template is expected to define the Waiting, Canceled and Active states.
            VisualStateManager.GoToState(this, "Waiting", true);
        }
        private void OnCanceled()
        {
            VisualStateManager.GoToState(this, "Canceled", true);
        }

        private void OnActive()
        {
            VisualStateManager.GoToState(this, "Active", true);
        }
    }
}
