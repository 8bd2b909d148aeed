/*
 * Describes text alignment as a horizontal value (Left, Center, Right or Justify) and a vertical
 * value (Top, Middle or Bottom), defaulting to Left, Top. It derives from SealableBase. Both
 * setters call VerifyNotSealed before validating, while the constructors set the fields directly.
 * Four shared instances, one for each horizontal value, are exposed as static properties.
 */
using System;

namespace Infragistics.Documents.Reports.Report
{
  public class TextAlignment : SealableBase
  {
    #region Fields
    Alignment _h;
    Alignment _v;
    #endregion

    #region Constructors
    public TextAlignment()
      : this(Alignment.Left, Alignment.Top)
    {
    }

    /// <summary>
    /// One value fills its own axis and defaults the other: Justify gives (Justify, Top) and Middle
    /// gives (Left, Middle). This switch has no default branch, so any other value throws nothing
    /// and leaves both fields at Alignment's default.
    /// </summary>
    public TextAlignment(Alignment alignment)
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
    /// Validates h before v, so when both are invalid the exception names h.
    /// </summary>
    public TextAlignment(Alignment h, Alignment v)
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
        case Alignment.Top:
        case Alignment.Middle:
        case Alignment.Bottom:
          _v = v;
          break;

        default:
          throw new ArgumentException("Top, Middle, Bottom", "v");
      }
    }
    #endregion

    /// <summary>
    /// Each shared instance comes from the one-value constructor, so its vertical value is Top.
    /// </summary>
    private static TextAlignment _alignmentLeft = new TextAlignment(Alignment.Left);
    private static TextAlignment _alignmentCenter = new TextAlignment(Alignment.Center);
    private static TextAlignment _alignmentRight = new TextAlignment(Alignment.Right);
    private static TextAlignment _alignmentJustify = new TextAlignment(Alignment.Justify);

    public static TextAlignment Center
    {
      get
      {
        return _alignmentCenter;
      }
    }

    public static TextAlignment Justify
    {
      get
      {
        return _alignmentJustify;
      }
    }

    public static TextAlignment Left
    {
      get
      {
        return _alignmentLeft;
      }
    }

    public static TextAlignment Right
    {
      get
      {
        return _alignmentRight;
      }
    }

    #region Properties
    public Alignment Horizontal
    {
      get
      {
        return _h;
      }

      set
      {
        // Unlike the two-value constructor, the setters throw exceptions that carry no parameter
        // name.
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
          case Alignment.Top:
          case Alignment.Middle:
          case Alignment.Bottom:
            _v = value;
            break;

          default:
            throw new ArgumentException("Top, Middle, Bottom");
        }
      }
    }
    #endregion
  }
}
