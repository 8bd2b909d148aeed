// Stands in for Silverlight's image members: BitmapSource.SetSource(Stream) (a WriteableBitmap decodes it into its pixels) and the ImageOpened/ImageFailed events of BitmapImage and Image.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Media.Imaging
{
    /// <summary>Subscription point for BitmapImage.ImageOpened (C# has no extension events): on WPF's DownloadCompleted.</summary>
    public sealed class BitmapOpenedHook
    {
        private static readonly ConditionalWeakTable<BitmapImage, Dictionary<EventHandler<RoutedEventArgs>, EventHandler>> Subscriptions =
            new ConditionalWeakTable<BitmapImage, Dictionary<EventHandler<RoutedEventArgs>, EventHandler>>();

        private readonly BitmapImage _image;

        internal BitmapOpenedHook(BitmapImage image)
        {
            _image = image;
        }

        public static BitmapOpenedHook operator +(BitmapOpenedHook hook, EventHandler<RoutedEventArgs> handler)
        {
            EventHandler adapted = (s, e) => handler(s, new RoutedEventArgs());
            Subscriptions.GetOrCreateValue(hook._image)[handler] = adapted;
            hook._image.DownloadCompleted += adapted;
            return hook;
        }

        public static BitmapOpenedHook operator -(BitmapOpenedHook hook, EventHandler<RoutedEventArgs> handler)
        {
            var map = Subscriptions.GetOrCreateValue(hook._image);
            EventHandler adapted;
            if (map.TryGetValue(handler, out adapted))
            {
                map.Remove(handler);
                hook._image.DownloadCompleted -= adapted;
            }
            return hook;
        }
    }

    /// <summary>Subscription point for BitmapImage.ImageFailed (C# has no extension events): on WPF's DownloadFailed and DecodeFailed.</summary>
    public sealed class BitmapFailedHook
    {
        private static readonly ConditionalWeakTable<BitmapImage, Dictionary<EventHandler<ExceptionRoutedEventArgs>, EventHandler<ExceptionEventArgs>>> Subscriptions =
            new ConditionalWeakTable<BitmapImage, Dictionary<EventHandler<ExceptionRoutedEventArgs>, EventHandler<ExceptionEventArgs>>>();

        private readonly BitmapImage _image;

        internal BitmapFailedHook(BitmapImage image)
        {
            _image = image;
        }

        public static BitmapFailedHook operator +(BitmapFailedHook hook, EventHandler<ExceptionRoutedEventArgs> handler)
        {
            EventHandler<ExceptionEventArgs> adapted = (s, e) => handler(s, ImageMembers.Failure(s, e.ErrorException));
            Subscriptions.GetOrCreateValue(hook._image)[handler] = adapted;
            hook._image.DownloadFailed += adapted;
            hook._image.DecodeFailed += adapted;
            return hook;
        }

        public static BitmapFailedHook operator -(BitmapFailedHook hook, EventHandler<ExceptionRoutedEventArgs> handler)
        {
            var map = Subscriptions.GetOrCreateValue(hook._image);
            EventHandler<ExceptionEventArgs> adapted;
            if (map.TryGetValue(handler, out adapted))
            {
                map.Remove(handler);
                hook._image.DownloadFailed -= adapted;
                hook._image.DecodeFailed -= adapted;
            }
            return hook;
        }
    }

    /// <summary>Subscription point for Image.ImageOpened: raised when the Source changes to a bitmap that is ready, or once its download completes.</summary>
    public sealed class ImageOpenedHook
    {
        private readonly Image _image;
        private EventHandler<RoutedEventArgs> _handlers;

        internal ImageOpenedHook(Image image)
        {
            _image = image;
            DependencyPropertyDescriptor.FromProperty(Image.SourceProperty, typeof(Image)).AddValueChanged(image, OnSourceChanged);
        }

        public static ImageOpenedHook operator +(ImageOpenedHook hook, EventHandler<RoutedEventArgs> handler)
        {
            hook._handlers += handler;
            return hook;
        }

        public static ImageOpenedHook operator -(ImageOpenedHook hook, EventHandler<RoutedEventArgs> handler)
        {
            hook._handlers -= handler;
            return hook;
        }

        private void OnSourceChanged(object sender, EventArgs e)
        {
            var bitmap = _image.Source as BitmapSource;
            if (bitmap == null) return;
            if (bitmap.IsDownloading) bitmap.DownloadCompleted += (s, a) => Raise();
            else Raise();
        }

        private void Raise()
        {
            var handlers = _handlers;
            if (handlers != null) handlers(_image, new RoutedEventArgs(Image.LoadedEvent, _image));
        }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class ImageMembers
{
    private static readonly ConditionalWeakTable<Image, ImageOpenedHook> ImageHooks = new ConditionalWeakTable<Image, ImageOpenedHook>();

    extension(BitmapSource source)
    {
        /// <summary>Loads the bitmap from a stream (a WPF BitmapImage takes one source, once); a WriteableBitmap gets the
        /// decoded picture as its pixels (premultiplied ARGB32), cut to its size, the rest transparent.</summary>
        public void SetSource(Stream streamSource)
        {
            var writeable = source as WriteableBitmap;
            if (writeable != null)
            {
                var picture = new FormatConvertedBitmap(BitmapDecoder.Create(streamSource, BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames[0], PixelFormats.Pbgra32, null, 0);
                var pixels = writeable.Pixels;
                Array.Clear(pixels, 0, pixels.Length);
                int width = Math.Min(picture.PixelWidth, writeable.PixelWidth), height = Math.Min(picture.PixelHeight, writeable.PixelHeight);
                if (width > 0 && height > 0) picture.CopyPixels(new Int32Rect(0, 0, width, height), pixels, writeable.PixelWidth * 4, 0);
                writeable.Invalidate();
                return;
            }

            var image = source as BitmapImage;
            if (image == null) throw new NotSupportedException("SetSource needs a BitmapImage or a WriteableBitmap.");
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = streamSource;
            image.EndInit();
        }
    }

    extension(BitmapImage image)
    {
        /// <summary>Silverlight's ImageOpened: raised when the image's download completes. `+=` subscribes.</summary>
        public BitmapOpenedHook ImageOpened
        {
            get { return new BitmapOpenedHook(image); }
            set { }
        }

        /// <summary>Silverlight's ImageFailed: raised when the download or decoding fails. `+=` subscribes.</summary>
        public BitmapFailedHook ImageFailed
        {
            get { return new BitmapFailedHook(image); }
            set { }
        }
    }

    extension(Image image)
    {
        /// <summary>Silverlight's Image.ImageOpened: raised when a new source is ready to show. `+=` subscribes.</summary>
        public ImageOpenedHook ImageOpened
        {
            get { return ImageHooks.GetValue(image, i => new ImageOpenedHook(i)); }
            set { }
        }
    }

    internal static ExceptionRoutedEventArgs Failure(object sender, Exception exception)
    {
        return (ExceptionRoutedEventArgs)Activator.CreateInstance(typeof(ExceptionRoutedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null,
            new object[] { Image.ImageFailedEvent, sender, exception }, null);
    }
}
