/*
 * Holds a validated pair of horizontal and vertical alignments, with four shared preset instances
 * sealed through SealableBase so that their setters reject changes. Constructors and setters
 * accept only Left, Center, Right or Justify horizontally and Top, Middle, Bottom or Justify
 * vertically.
 */
namespace Infragistics.Documents.Reports.Report
{
  using System;

  public class ContentAlignment : SealableBase
  {
    /// <summary>
    /// Shared instances returned by the static properties. They are sealed in the static
    /// constructor, so their setters throw instead of changing every user's alignment.
    /// </summary>
    private static ContentAlignment _alignmentLeft = new ContentAlignment(Alignment.Left);
    private static ContentAlignment _alignmentCenter = new ContentAlignment(Alignment.Center);
    private static ContentAlignment _alignmentRight = new ContentAlignment(Alignment.Right);
    private static ContentAlignment _alignmentJustify = new ContentAlignment(Alignment.Justify);

    private Alignment _h;
    private Alignment _v;

    /// <summary>
    /// A static constructor runs once before the class is first used, so the presets are sealed
    /// before any caller can reach them.
    /// </summary>
    static ContentAlignment()
    {
      _alignmentLeft.Seal();
      _alignmentCenter.Seal();
      _alignmentRight.Seal();
      _alignmentJustify.Seal();
    }

    public ContentAlignment()
      : this(Alignment.Left, Alignment.Top)
    {
    }

    /// <summary>
    /// Justify is read as horizontal here, giving Justify/Top, while a vertical value gives Left
    /// with that value. Any other value matches no case and throws nothing.
    /// </summary>
    public ContentAlignment(Alignment alignment)
    {
      switch (alignment)
      {
        case Alignment.Left:
        case Alignment.Center:
        case Alignment.Right:
        case Alignment.Justify:
          _h = alignment;
          _v = Alignment.Top;
          break;
        case Alignment.Top:
        case Alignment.Middle:
        case Alignment.Bottom:
          _h = Alignment.Left;
          _v = alignment;
          break;
      }
    }

    /// <summary>
    /// Unlike the one-argument constructor, invalid values throw ArgumentException, whose message
    /// lists the allowed values and whose parameter names the argument.
    /// </summary>
    public ContentAlignment(Alignment h, Alignment v)
    {
      switch (h)
      {
        case Alignment.Left:
        case Alignment.Center:
        case Alignment.Right:
        case Alignment.Justify:
          _h = h;
          break;

        default:
          throw new ArgumentException("Left, Center, Right, Justify", "h");
      }

      switch (v)
      {
        case Alignment.Justify:
        case Alignment.Top:
        case Alignment.Middle:
        case Alignment.Bottom:
          _v = v;
          break;

        default:
          throw new ArgumentException("Top, Middle, Bottom, Justify", "v");
      }
    }

    public static ContentAlignment Center
    {
      get { return _alignmentCenter; }
    }

    public static ContentAlignment Justify
    {
      get { return _alignmentJustify; }
    }

    public static ContentAlignment Left
    {
      get { return _alignmentLeft; }
    }

    public static ContentAlignment Right
    {
      get { return _alignmentRight; }
    }

    public Alignment Horizontal
    {
      get
      {
        return _h;
      }
      set
      {
        // The seal check comes before validation, so a sealed preset rejects even a valid value.
        VerifyNotSealed(this);

        switch (value)
        {
          case Alignment.Left:
          case Alignment.Center:
          case Alignment.Right:
          case Alignment.Justify:
            _h = value;
            break;

          default:
            throw new ArgumentException("Left, Center, Right, Justify");
        }
      }
    }

    public Alignment Vertical
    {
      get
      {
        return _v;
      }
      set
      {
        VerifyNotSealed(this);

        switch (value)
        {
          case Alignment.Justify:
          case Alignment.Top:
          case Alignment.Middle:
          case Alignment.Bottom:
            _v = value;
            break;

          default:
            throw new ArgumentException("Top, Middle, Bottom, Justify");
        }
      }
    }
  } // ContentAlignment
}
