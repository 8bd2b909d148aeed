/*
 * Describes where page numbers go as one horizontal value (Left, Center or Right) and one vertical
 * value (Top or Bottom). Every constructor and setter rejects values outside these sets with
 * ArgumentException. The parameterless constructor gives Right, Bottom.
 */
using System;

namespace Infragistics.Documents.Reports.Report
{
  public class PageNumberAlignment
  {
    /// <summary>
    /// The Left, Center and Right properties hand out these shared instances. Their setters are
    /// public, so a change made through one is seen by every holder.
    /// </summary>
    private static PageNumberAlignment _alignmentLeft = new PageNumberAlignment(Alignment.Left);
    private static PageNumberAlignment _alignmentCenter = new PageNumberAlignment(Alignment.Center);
    private static PageNumberAlignment _alignmentRight = new PageNumberAlignment(Alignment.Right);

    #region Fields
    Alignment _h;
    Alignment _v;
    #endregion

    #region Constructors
    public PageNumberAlignment()
      : this(Alignment.Right, Alignment.Bottom)
    {
    }

    /// <summary>
    /// One value sets its own axis and leaves the other at its default: Center gives (Center,
    /// Bottom) and Top gives (Right, Top). Any other value throws.
    /// </summary>
    public PageNumberAlignment(Alignment alignment)
    {
      switch (alignment)
      {
        case Alignment.Left:
        case Alignment.Center:
        case Alignment.Right:
          _h = alignment;
          _v = Alignment.Bottom;
          break;

        case Alignment.Top:
        case Alignment.Bottom:
          _h = Alignment.Right;
          _v = alignment;
          break;

        default:
          throw new ArgumentException("Left, Center, Right, Top, Bottom", "alignment");
      }
    }

    /// <summary>
    /// Checks h before v, so when both are invalid the exception names h.
    /// </summary>
    public PageNumberAlignment(Alignment h, Alignment v)
    {
      switch (h)
      {
        case Alignment.Left:
        case Alignment.Center:
        case Alignment.Right:
          _h = h;
          break;

        default:
          throw new ArgumentException("Left, Center, Right", "h");
      }

      switch (v)
      {
        case Alignment.Top:
        case Alignment.Bottom:
          _v = v;
          break;

        default:
          throw new ArgumentException("Top, Bottom", "v");
      }
    }
    #endregion

    public static PageNumberAlignment Center
    {
      get { return _alignmentCenter; }
    }

    public static PageNumberAlignment Left
    {
      get { return _alignmentLeft; }
    }

    public static PageNumberAlignment Right
    {
      get { return _alignmentRight; }
    }

    #region Properties
    public Alignment Horizontal
    {
      get { return _h; }

      // Unlike the constructors, the setters throw exceptions that carry no parameter name.
      set
      {
        switch (value)
        {
          case Alignment.Left:
          case Alignment.Center:
          case Alignment.Right:
            _h = value;
            break;

          default:
            throw new ArgumentException("Left, Center, Right");
        }
      }
    }

    public Alignment Vertical
    {
      get { return _v; }

      set
      {
        switch (value)
        {
          case Alignment.Top:
          case Alignment.Bottom:
            _v = value;
            break;

          default:
            throw new ArgumentException("Top, Bottom");
        }
      }
    }
    #endregion
  }
}
