namespace Infragistics.Prototypes.Shell.Shares
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using System.Windows.Media.Imaging;
    using Infragistics.UX.Logging;

    /// <summary>
    /// Sets an Image's source to the thumbnail of a remote share design at Index.
    /// Password-protected shares are loaded through a stream instead of a URL.
    /// </summary>
    public class SetDesignThumbnailSourceBehavior : Behavior<Image>
    {
        private static readonly ILog _Log = Log.GetLogger(typeof(SetDesignThumbnailSourceBehavior));

        /// <summary>
        /// Gets or sets the remote share info view model.
        /// </summary>
        /// <value>The remote share info view model.</value>
        public RemoteShareInfoViewModel RemoteShareInfoViewModel
        {
            get { return (RemoteShareInfoViewModel)GetValue(RemoteShareInfoViewModelProperty); }
            set { SetValue(RemoteShareInfoViewModelProperty, value); }
        }

        /// <summary>
        /// The remote share info view model property
        /// </summary>
        public static readonly DependencyProperty RemoteShareInfoViewModelProperty =
            DependencyProperty.Register("RemoteShareInfoViewModel", typeof(RemoteShareInfoViewModel), typeof(SetDesignThumbnailSourceBehavior),
                                        new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public object Index
        {
            get { return GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        /// <summary>
        /// The index property
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(object), typeof(SetDesignThumbnailSourceBehavior),
                                        new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// A change to either property reloads the thumbnail. Nothing loads until both are set.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SetDesignThumbnailSourceBehavior)d;
            control.UpdateSource();
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            // This covers values that were bound before the behavior was attached.
            UpdateSource();
        }

        private void UpdateSource()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            if (this.RemoteShareInfoViewModel == null)
            {
                return;
            }

            // Index is typed as object but must hold an int, because it is cast below.
            if (this.Index == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(this.RemoteShareInfoViewModel.SharePassword))
            {
                // the image is not protected by password -> simply load it normally
                AssociatedObject.Source = new BitmapImage(this.RemoteShareInfoViewModel.GetThumbUrl((int)this.Index));
                return;
            }

            // otherwise, the image is protected by password, need some magic
            var image = new BitmapImage();
            // Not awaited, so the empty image is assigned at once and filled in when the stream
            // arrives. Errors are caught inside LoadImageData.
            LoadImageData(image);
            AssociatedObject.Source = image;
        }

        private async Task LoadImageData(BitmapImage image)
        {
            try
            {
                var stream = await this.RemoteShareInfoViewModel.GetThumbStream((int)this.Index);
                image.SetSource(stream);
            }
            catch (Exception ex)
            {
                // A failure is logged at debug level only, and the image gets an empty stream
                // instead of its data.
                _Log.Debug(ex, "Failed to load password protected thumbnail: '{0}'.", RemoteShareInfoViewModel.GetThumbUrl((int)this.Index));

                // set empty placeholder image
                image.SetSource(new MemoryStream(new byte[0]));
            }
        }
    }
}
