/*
 * Places a Balsamiq arrow or line onto a polyline. Its stroke and background both take the "color"
 * property, thickness is fixed at 3, and its first and last points are moved to corners of its
 * bounds. ShouldApplyConverter accepts the control only when "leftArrow" or "rightArrow" is true.
 * ArrowToLineConverter reuses the same conversion when both are false, and SetCoordinates sends
 * that case to SetLineBounds. Bounds exactly 10 wide or high are first collapsed to a zero-width
 * or zero-height line.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  /// <summary>
  /// Class ArrowConverter.
  /// </summary>
  internal class ArrowConverter : BalsamiqControlConverter
  {
    #region Private Constants
    private const int MarginForLines = 4;
    private const int SizeForLines = 10;
    #endregion

    #region Private Fields
    /// <summary>
    /// Set by ConvertAndAssign and read by the coordinate helpers, so those helpers only work after
    /// it within the same call.
    /// </summary>
    private BalsamiqControlProperties _properties;

    private readonly BalsamiqColorConverter _balsamiqColorConverter = new BalsamiqColorConverter();
    #endregion

    #region Public Methods

    /// <summary>
    /// Converts the balsamiq control and assigns to corresponding control in Infragistics.Prototypes.
    /// </summary>
    /// <param name="targetObject">The target object.</param>
    /// <param name="properties">The properties.</param>
    public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
    {
      _properties = properties;
      var polyline = (targetObject as Polyline);

      SetColors(polyline);
      polyline.Thickness = 3;
      SetCoordinates(polyline);
    }

    /// <summary>
    /// Shoulds the apply converter.
    /// </summary>
    /// <param name="properties">The properties.</param>
    /// <returns><c>true</c> if should apply conversion depending on condition; otherwise <c>false</c>.</returns>
    public override bool ShouldApplyConverter(BalsamiqControlProperties properties)
    {
      return !IsLine(properties);
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// bool.Parse accepts only "true" or "false", ignoring case, and throws on any other value, so
    /// both arrow flags must be present and valid.
    /// </summary>
    protected bool IsLine(BalsamiqControlProperties properties)
    {
      return !bool.Parse(properties["leftArrow"]) && !bool.Parse(properties["rightArrow"]);
    }
    #endregion

    #region Private Methods
    private void SetColors(Polyline polyline)
    {
      this._balsamiqColorConverter.ConvertAndAssign(polyline, Shape.ColorProperty, "color", this._properties["color"]);
      this._balsamiqColorConverter.ConvertAndAssign(polyline, Shape.BackgroundProperty, "color", this._properties["color"]);
    }

    private void SetCoordinates(Polyline control)
    {
      var originalBounds = control.GetBounds();

      control.SetBounds(originalBounds);

      originalBounds = AdjustBoundsForLines(originalBounds);

      if (this.IsLine(this._properties))
      {
        SetLineBounds(control, originalBounds);
      }
      else
      {
        SetArrowBounds(control, originalBounds);
      }
    }

    private void SetArrowBounds(Polyline control, Bounds originalBounds)
    {
      var leftArrow = bool.Parse(this._properties["leftArrow"]);
      var rightArrow = bool.Parse(this._properties["rightArrow"]);
      var direction = this._properties["direction"];

      var topLeft = originalBounds.GetTopLeft();
      var bottomRight = originalBounds.GetBottomRight();
      var topRight = originalBounds.GetTopRight();
      var bottomLeft = originalBounds.GetBottomLeft();

      // Direction "bottom" runs top-left to bottom-right, and a left arrow swaps start and end.
      // Any other direction uses the bottom-left to top-right diagonal, again reversed for a left
      // arrow. With both flags set, the left-arrow branch is taken.
      if (direction == "bottom")
      {
        if (leftArrow)
        {
          MoveArrow(control, bottomRight, topLeft);
        }
        else if (rightArrow)
        {
          MoveArrow(control, topLeft, bottomRight);
        }
      }
      else
      {
        if (leftArrow)
        {
          MoveArrow(control, topRight, bottomLeft);
        }
        else
        {
          MoveArrow(control, bottomLeft, topRight);
        }
      }
    }

    private static Bounds AdjustBoundsForLines(Bounds originalBounds)
    {
      // Width is tested first, so a 10 by 10 box becomes a vertical line. For example, left 100,
      // width 10, height 80 becomes left 104, width 0, height 80.
      if (originalBounds.Width == SizeForLines)
      {
        originalBounds = Bounds.Create(originalBounds.Left + MarginForLines, originalBounds.Top, 0, originalBounds.Height);
      }
      else if (originalBounds.Height == SizeForLines)
      {
        originalBounds = Bounds.Create(originalBounds.Left, originalBounds.Top + MarginForLines, originalBounds.Width, 0);
      }

      return originalBounds;
    }

    private void SetLineBounds(Polyline control, Bounds originalBounds)
    {
      var direction = this._properties["direction"];

      // Direction "top" draws top-left to bottom-right; any other value draws top-right to
      // bottom-left.
      if (direction == "top")
      {
        control.MovePointTo(0, originalBounds.Left, originalBounds.Top);
        control.MovePointTo(1, originalBounds.Left + originalBounds.Width, originalBounds.Top + originalBounds.Height);
      }
      else
      {
        control.MovePointTo(0, originalBounds.Left + originalBounds.Width, originalBounds.Top);
        control.MovePointTo(1, originalBounds.Left, originalBounds.Top + originalBounds.Height);
      }
    }

    private static void MoveArrow(Polyline control, Point start, Point end)
    {
      MoveArrowStart(control, start.X, start.Y);
      MoveArrowEnd(control, end.X, end.Y);
    }

    private static void MoveArrowStart(Polyline control, double valueX, double valueY)
    {
      control.MovePointTo(0, valueX, valueY);
    }

    private static void MoveArrowEnd(Polyline control, double valueX, double valueY)
    {
      // On an Arrow the end is point index 3, on any other polyline it is index 1, while the start
      // is always index 0.
      if (control is Arrow)
      {
        control.MovePointTo(3, valueX, valueY);
      }
      else
      {
        control.MovePointTo(1, valueX, valueY);
      }
    }
    #endregion
  }
}
