/*
 * Holds the settings for rendering a thumbnail image: target size, image format, size limit,
 * priority and cache flags. Sizes are given either as pixels or as ThumbnailSize presets converted
 * by GetWidth and GetHeight, where -1 means no fixed dimension. Width and Height cannot change
 * after construction, so Resize returns a changed copy made by Clone. Subclasses hook in through
 * the virtual CloneNewInstance and GetExtension.
 */
using System;

namespace Infragistics.Prototypes.Services {
  public class ThumbnailRenderOptions {
    public const int SmallWidth = 165;
    public const int SmallHeight = 123;
    public const int MediumWidth = 270;
    public const int MediumHeight = 202;
    /// <summary>
    /// Aspect ratio of the small preset, 165 / 123 ≈ 1.341. The double cast keeps this from being
    /// integer division.
    /// </summary>
    public const double DefaultRatio = SmallWidth / (double)SmallHeight;

    /// <summary>
    /// Marks a dimension that keeps the image's own size; GetExtension then leaves the size out of
    /// the suffix.
    /// </summary>
    public const int NaturalSize = -1;

    public ThumbnailRenderOptions()
      : this(NaturalSize, NaturalSize) {
    }

    public ThumbnailRenderOptions(ThumbnailSize size)
      : this(GetWidth(size), GetHeight(size)) {
    }

    public ThumbnailRenderOptions(ThumbnailSize size, ImageFormat format)
      : this(GetWidth(size), GetHeight(size), format) {
    }
    public ThumbnailRenderOptions(int width, int height)
      : this(width, height, ImageFormat.Png) {
    }

    /// <summary>
    /// Every other constructor ends here, so the cache, size-limit and rendering defaults are set
    /// in one place. Priority and UseOldThumbnailIfAvailable keep their type defaults.
    /// </summary>
    public ThumbnailRenderOptions(int width, int height, ImageFormat format) {
      Width = width;
      Height = height;
      ImageFormat = format;

      UpdateDiskCache = false;
      UseCache = true;
      MaxSize = 9000000; // Set to 9MB by default
      UseServerSideRendering = false;
    }

    public ThumbnailPriority Priority { get; set; }
    public bool UseServerSideRendering { get; set; }
    public int MaxSize { get; set; }
    public int Width { get; private set; }
    public int Height { get; private set; }

    public ImageFormat ImageFormat { get; set; }

    public bool UseOldThumbnailIfAvailable { get; set; }

    public bool UpdateDiskCache { get; set; }
    public bool UseCache { get; set; }

    /// <summary>
    /// Converts a preset to pixels. Natural maps to NaturalSize, and any other value is reported
    /// through DataContract.
    /// </summary>
    public static int GetWidth(ThumbnailSize size) {
      switch (size) {
        case ThumbnailSize.Small:
          return SmallWidth;
        case ThumbnailSize.Medium:
          return MediumWidth;
        case ThumbnailSize.Natural:
          return NaturalSize;
        default:
          throw DataContract.RaiseUnexpectedEnumValue(size);
      }
    }

    public static int GetHeight(ThumbnailSize size) {
      switch (size) {
        case ThumbnailSize.Small:
          return SmallHeight;
        case ThumbnailSize.Medium:
          return MediumHeight;
        case ThumbnailSize.Natural:
          return NaturalSize;
        default:
          throw DataContract.RaiseUnexpectedEnumValue(size);
      }
    }

    /// <summary>
    /// Creates the copy through CloneNewInstance so a subclass gets its own type back, then copies
    /// only the properties declared here. State that a subclass adds is not copied by this method.
    /// </summary>
    public ThumbnailRenderOptions Clone() {
      ThumbnailRenderOptions result = CloneNewInstance();

      result.Width = Width;
      result.Height = Height;
      result.MaxSize = MaxSize;
      result.ImageFormat = ImageFormat;
      result.Priority = Priority;
      result.UseOldThumbnailIfAvailable = UseOldThumbnailIfAvailable;
      result.UpdateDiskCache = UpdateDiskCache;
      result.UseCache = UseCache;
      result.UseServerSideRendering = UseServerSideRendering;

      return result;
    }

    /// <summary>
    /// Builds a file suffix from size and format. For example, 165 by 123 in Png gives 165_123.png,
    /// while a NaturalSize dimension gives just .png.
    /// </summary>
    public virtual string GetExtension() {

      if (Width == NaturalSize || Height == NaturalSize) {
        return "." + ImageFormat.ToString().ToLowerInvariant();
      }
      return "" + Width + "_" + Height + "." + ImageFormat.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Leaves this instance unchanged and returns a copy with the new size.
    /// </summary>
    public ThumbnailRenderOptions Resize(int newWidth, int newHeight) {
      ThumbnailRenderOptions result = Clone();

      result.Width = newWidth;
      result.Height = newHeight;

      return result;
    }

    public ThumbnailRenderOptions Resize(ThumbnailSize size) {
      return Resize(GetWidth(size), GetHeight(size));
    }

    protected virtual ThumbnailRenderOptions CloneNewInstance() {
      return new ThumbnailRenderOptions();
    }
  }
}
