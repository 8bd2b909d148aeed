/*
 * Holds the settings for rendering a thumbnail: pixel size, image format, priority, cache flags
 * and aspect ratio. Every constructor chains into the width/height/format one, which sets the
 * defaults. A ThumbnailSize value is turned into pixel dimensions by GetWidth and GetHeight. Width
 * and Height change only on copies made by Clone through Resize, so an existing instance keeps its
 * size. GetExtension turns the size and format into a file-name suffix.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services
{
    public class ThumbnailRenderOptions
    {
        public const int SmallWidth = 165;
        public const int SmallHeight = 123;
        public const int MediumWidth = 270;
        public const int MediumHeight = 202;
        public const double DefaultRatio = 4d / 3d;
        /// <summary>
        /// Sentinel for "no specific size". GetWidth and GetHeight return it for Natural, and
        /// GetExtension checks for it.
        /// </summary>
        public const int NaturalSize = -1;


        public ThumbnailRenderOptions()
            : this(NaturalSize, NaturalSize, ImageFormat.Png)
        {
        }

        public ThumbnailRenderOptions(ThumbnailSize size)
            : this(GetWidth(size), GetHeight(size), ImageFormat.Png)
        {
        }

        public ThumbnailRenderOptions(ThumbnailSize size, ImageFormat format)
            : this(GetWidth(size), GetHeight(size), format)
        {
        }

        public ThumbnailRenderOptions(int width, int height)
            : this(width, height, ImageFormat.Png)
        {
        }

        /// <summary>
        /// Defaults: use the cache without updating the disk cache, MaxSize 9000000, no server-side
        /// rendering, and a 4:3 ratio. Priority and UseOldThumbnailIfAvailable keep their type
        /// defaults.
        /// </summary>
        public ThumbnailRenderOptions(int width, int height, ImageFormat format)
        {
            Width = width;
            Height = height;
            ImageFormat = format;
            UpdateDiskCache = false;
            UseCache = true;
            MaxSize = 9000000;
            UseServerSideRendering = false;
            Ratio = DefaultRatio;
        }

        public ThumbnailPriority Priority { get; set; }

        public bool UseServerSideRendering { get; set; }

        public int MaxSize { get; set; }

        /// <summary>
        /// The private setters keep the size fixed after construction, except on the fresh copy
        /// that Resize fills in.
        /// </summary>
        public int Width { get; private set; }
        public int Height { get; private set; }
        public double Ratio {get;set;}

        public ImageFormat ImageFormat { get; set; }

        public bool UseOldThumbnailIfAvailable { get; set; }

        public bool UpdateDiskCache { get; set; }
        public bool UseCache { get; set; }

        public static int GetWidth(ThumbnailSize size)
        {
            switch (size)
            {
                case ThumbnailSize.Small:
                    return SmallWidth;
                case ThumbnailSize.Medium:
                    return MediumWidth;
                case ThumbnailSize.Natural:
                    //Natural policy is to not set any specific size
                    return NaturalSize;
                default:
                    // Any ThumbnailSize other than Small, Medium or Natural throws, so an
                    // unhandled enum value fails fast and no size is guessed.
                    throw DataContract.RaiseUnexpectedEnumValue(size);
            }
        }

        public static int GetHeight(ThumbnailSize size)
        {
            switch (size)
            {
                case ThumbnailSize.Small:
                    return SmallHeight;
                case ThumbnailSize.Medium:
                    return MediumHeight;
                case ThumbnailSize.Natural:
                    //Natural policy is to not set any specific size
                    return NaturalSize;
                default:
                    throw DataContract.RaiseUnexpectedEnumValue(size);
            }
        }

        public ThumbnailRenderOptions Clone()
        {
            // CloneNewInstance is virtual, so a subclass can return its own type here. Only the
            // properties of this class are copied below.
            ThumbnailRenderOptions options = CloneNewInstance();
            options.Width = Width;
            options.Height = Height;
            options.MaxSize = MaxSize;
            options.ImageFormat = ImageFormat;
            options.Priority = Priority;
            options.UseOldThumbnailIfAvailable = UseOldThumbnailIfAvailable;
            options.UpdateDiskCache = UpdateDiskCache;
            options.UseCache = UseCache;
            options.UseServerSideRendering = UseServerSideRendering;
            options.Ratio = Ratio;

            return options;
        }


        public virtual string GetExtension()
        {
            // If either dimension is natural, the size part is dropped. For example, natural Png
            // gives ".png", while Small Png gives "165_123.png".
            if (Width == NaturalSize || Height == NaturalSize)
            {
                return "." + ImageFormat.ToString().ToLowerInvariant();
            }
            return Width + "_" + Height + "." + ImageFormat.ToString().ToLowerInvariant();

        }

        /// <summary>
        /// Returns a resized copy and leaves this instance unchanged. All other settings carry over
        /// through Clone.
        /// </summary>
        public ThumbnailRenderOptions Resize(int newWidth, int newHeight)
        {
            var o = Clone();
            o.Width = newWidth;
            o.Height = newHeight;
            return o;
        }

        public ThumbnailRenderOptions Resize(ThumbnailSize size)
        {
            return Resize(GetWidth(size), GetHeight(size));
        }

        protected virtual ThumbnailRenderOptions CloneNewInstance()
        {
            return new ThumbnailRenderOptions();
        }
    }
}
