/*
 * Shows an image through two template Image parts, Buffer1 and Buffer2, so that a new source loads
 * in the hidden part while the old one stays on screen, and then the two trade places.
 * _activeImage is the visible part and _bufferImage is the hidden part holding the pending source.
 * UpdateSource fills the hidden part, and ToggleActiveImage swaps the parts once that source is
 * ready: from the Image's ImageOpened event, from an availability callback, or at once if the
 * source is already downloaded. Sources for which IsMarked returns true are held with
 * AcquireBuffer and let go with ReleaseBuffer, which pair use-count changes with callback
 * subscriptions. Unloaded releases these holds and Loaded takes them again, while the Waiting,
 * Canceled and Active visual states report progress.
 */
namespace Infragistics.Prototypes.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Infragistics.UX.Logging;

    /// <summary>
    /// Custom control that provides a double buffer to images.
    /// Useful for reloading images whose source might change or to preallocate/get for next
    /// </summary>
    public class DoubleBufferedImage : Control
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(DoubleBufferedImage));
        
        /// <summary>
        /// Identifies the Source dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = 
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(DoubleBufferedImage), new PropertyMetadata(null, OnSourceChanged));

        /// <summary>
        /// Identifies the Stretch dependency property.
        /// </summary>
        public static readonly DependencyProperty StretchProperty = 
            DependencyProperty.Register("Stretch", typeof(Stretch), typeof(DoubleBufferedImage), new PropertyMetadata(Stretch.Uniform, OnStretchChanged));

        /// <summary>
        /// First buffer
        /// </summary>
        private Image _buffer1;

        /// <summary>
        /// Second buffer
        /// </summary>
        private Image _buffer2;

        /// <summary>
        /// The currently active image
        /// </summary>
        private Image _activeImage;

        /// <summary>
        /// The loaded buffer image
        /// </summary>
        private Image _bufferImage;

        /// <summary>
        /// The buffer loaded value.
        /// </summary>
        private bool _isBufferLoaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleBufferedImage"/> class.
        /// </summary>
        public DoubleBufferedImage()
        {
            this.DefaultStyleKey = typeof(DoubleBufferedImage);
            // Unloaded and Loaded are paired so that marked sources are released while the control
            // is off the tree and acquired again when it returns; _isBufferLoaded stops a second
            // acquire when Loaded follows a refresh that already ran.
            this.Unloaded += this.OnUnloaded;
            this.Loaded += this.OnLoaded;
        }

        /// <summary>
        /// Gets or sets the Source of this image.
        /// </summary>
        /// <value>The Source of this image.</value>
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
        /// Gets or sets a value indicating how the source image is stretched to fill the destination rectangle.
        /// </summary>
        /// <value>The Stretch of this image.</value>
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

        /// <summary>
        /// Handles template changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._buffer1 = this.GetTemplateChild("Buffer1") as Image;
            this._buffer2 = this.GetTemplateChild("Buffer2") as Image;

            // Buffer1 starts as the visible part, and Buffer2 is collapsed below, so only one part
            // shows at a time.
            this._activeImage = this._buffer1;

            if (this._buffer1 != null)
            {
                // Both parts report ImageOpened, but ToggleActiveImage swaps them only when the
                // opened source is the pending one.
                this._buffer1.ImageOpened += this.OnImageOpened;
            }

            if (this._buffer2 != null)
            {
                this._buffer2.ImageOpened += this.OnImageOpened;
                this._buffer2.Visibility = Visibility.Collapsed;
            }

            // UpdateSource and UpdateStretch return early while either part is missing, so a
            // Source or Stretch set before the template existed was dropped and is applied here.
            ImageSource source = this.Source;
            if (source != null)
            {
                this.UpdateSource(source);
            }

            this.UpdateStretch(this.Stretch);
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
            // Only marked sources are released, matching RefreshBuffers, which acquires only
            // marked sources; clearing the flag lets the next Loaded acquire them again.
            var buffer = this._bufferImage != null ? this._bufferImage.Source : null;
            if (buffer != null && buffer.IsMarked())
            {
                this.ReleaseBuffer(buffer);
            }

            var active = this._activeImage != null ? this._activeImage.Source : null;
            if (active != null && active.IsMarked())
            {
                this.ReleaseBuffer(active);
            }

            this._isBufferLoaded = false;
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            if (!this._isBufferLoaded)
            {
                this.RefreshBuffers();
            }
        }

        private void RefreshBuffers()
        {
            // Set first so that a Loaded event arriving after this refresh does not acquire the
            // same sources a second time.
            this._isBufferLoaded = true;

            var buffer = this._bufferImage != null ? this._bufferImage.Source : null;
            if (buffer != null)
            {
                // The pending source takes one of three paths: a marked source is acquired and its
                // availability callback swaps later, a source whose pixels are already known swaps
                // now, and any other source waits for the part's ImageOpened.
                if (buffer.IsMarked())
                {
                    this.AcquireBuffer(buffer);
                }
                else if (this.IsDownloaded(buffer))
                {
                    this.ToggleActiveImage(buffer);
                }
                else
                {
                    this.OnWait();
                }
            }

            // The visible source is acquired as well, which restores the hold that OnUnloaded gave
            // up.
            var active = this._activeImage != null ? this._activeImage.Source : null;
            if (active != null && active.IsMarked())
            {
                this.AcquireBuffer(active);
            }
        }

        private void UpdateStretch(Stretch stretch)
        {
            if (this._buffer1 == null || this._buffer2 == null)
            {
                return;
            }

            this._buffer1.Stretch = stretch;
            this._buffer2.Stretch = stretch;
        }

        private void UpdateSource(ImageSource newSource)
        {
            if (this._buffer1 == null || this._buffer2 == null)
            {
                return;
            }

            // The hidden part is whichever one is not active, and it is chosen afresh on each call
            // because a swap leaves _bufferImage null. Example: with Buffer1 visible, the new
            // source goes into Buffer2.
            this._bufferImage = this._activeImage == this._buffer2 ? this._buffer1 : this._buffer2;

            // Setting the same non-null source again is ignored, so no extra acquire takes place.
            if (newSource != null && this._bufferImage.Source == newSource)
            {
                return;
            }

            var buffer = this._bufferImage.Source;
            // A marked source that is replaced before it was ever shown gives up its hold and its
            // callbacks.
            if (buffer != null && buffer.IsMarked())
            {
                this.ReleaseBuffer(buffer);
            }

            this._bufferImage.Source = newSource;

            if (newSource != null)
            {
                this.RefreshBuffers();
            }
            else
            {
                // The hidden part now holds null, so ToggleActiveImage matches null and swaps,
                // leaving the visible part empty.
                this.ToggleActiveImage(null);
            }
        }

        private void ReleaseBuffer(ImageSource bufferSource)
        {
            // Undoes AcquireBuffer by removing the same three callbacks and lowering the use
            // count, so each acquire needs one release.
            bufferSource.RemoveOnImageUpdating(this.OnImageUpdating);
            bufferSource.RemoveOnImageAvailable(this.ToggleActiveImage);
            bufferSource.RemoveOnImageCanceled(this.OnImageCanceled);
            bufferSource.DecreaseUseCount();
        }

        private void AcquireBuffer(ImageSource bufferSource)
        {
            bufferSource.IncreaseUseCount();

            // A source that is not yet available puts the control in Waiting, and a canceled
            // source that can reload is asked to reload; the callbacks registered after this
            // report the outcome.
            if (!bufferSource.IsAvailable())
            {
                this.OnWait();

                if (bufferSource.IsCanceled() && bufferSource.IsReloadable())
                {
                    bufferSource.Reload();
                }
            }

            bufferSource.OnImageAvailable(this.ToggleActiveImage);
            bufferSource.OnImageUpdating(this.OnImageUpdating);
            bufferSource.OnImageCanceled(this.OnImageCanceled);
        }

        private bool IsDownloaded(ImageSource source)
        {
            var bmp = source as BitmapSource;
            // Sources that are not bitmaps count as ready, and a bitmap counts as ready once
            // either pixel dimension is above zero, so a 0 by 0 bitmap is treated as still
            // loading.
            return bmp == null || bmp.PixelHeight > 0 || bmp.PixelWidth > 0;
        }

        private void OnImageUpdating(DependencyObject source)
        {
            var updating = (ImageSource)source;

            // An updating source shows Waiting and registers for availability again, so the swap
            // happens once the new content arrives.
            this.OnWait();
            updating.OnImageAvailable(this.ToggleActiveImage);
        }

        private void OnImageCanceled(DependencyObject source)
        {
            var updating = (ImageSource)source;
            // Only the visual state changes; the visible image is kept.
            this.OnCanceled();
        }

        private void OnImageOpened(object sender, RoutedEventArgs e)
        {
            var updated = (Image)sender;

            this.ToggleActiveImage(updated.Source);
        }

        private void ToggleActiveImage(DependencyObject source)
        {
            // Only a notification for the pending source swaps the parts, while one for the
            // visible or a replaced source just sets Active. The old visible source is released
            // and cleared before the roles swap, and _bufferImage stays null until the next
            // UpdateSource.
            if (this._bufferImage != null && source == this._bufferImage.Source)
            {
                this._bufferImage.Visibility = Visibility.Visible;
                this._activeImage.Visibility = Visibility.Collapsed;

                var active = this._activeImage.Source;
                if (active != null)
                {
                    this.ReleaseBuffer(active);
                }

                this._activeImage.Source = null;

                this._activeImage = this._bufferImage;
                this._bufferImage = null;
            }

            this.OnActive();
        }

        private void OnWait()
        {
            // The template is expected to define the Waiting, Canceled and Active states;
            // GoToState returns false without error when a state is missing.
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
