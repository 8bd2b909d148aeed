/*
 * Computes the width, height and margin of a thumbnail for a given available width, and shrinks
 * all three in proportion when three thumbnails of the desired size do not fit in one row.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
  public static class ProjectHomeExtensions
  {
    #region Statics
    public const int DesiredThumbnailWidth = 180;
    public const int DesiredThumbnailHeight = 135;
    public const int MinNumberStatesPerRow = 3;

    public static readonly Thickness DesiredThumbnailMargin = new Thickness(5);
    #endregion // Statics

    #region Methods
    /// <summary>
    /// Each thumbnail needs 180 plus 5 on each side, so three need 570; this is compared with
    /// totalWidth minus 10. A non-positive totalWidth, or any totalWidth above 580, returns the
    /// desired sizes unchanged.
    /// </summary>
    [LocalizationRequired(false)]
    public static void CalculateSizes(double totalWidth,
      out double assignedWidth, out double assignedHeight, out Thickness assignedMargin)
    {
      if (totalWidth <= 0.0)
      {
        assignedWidth = DesiredThumbnailWidth;
        assignedHeight = DesiredThumbnailHeight;
        assignedMargin = DesiredThumbnailMargin;
      }
      else
      {
        double elementThumbnailMinArea = ((DesiredThumbnailWidth + DesiredThumbnailMargin.Left + DesiredThumbnailMargin.Right) * MinNumberStatesPerRow);
        double potentialElementThumbnailMinArea = totalWidth - 10;
        if (elementThumbnailMinArea >= potentialElementThumbnailMinArea)
        {
          // For totalWidth 400, 390 is available, so the width is (390 - 30) / 3 = 120, the ratio
          // is 0.667, the height is 90 and the margin is about 3.33.
          assignedWidth = (potentialElementThumbnailMinArea - (DesiredThumbnailMargin.Left + DesiredThumbnailMargin.Right) * MinNumberStatesPerRow)
            / MinNumberStatesPerRow;
          double ratio = assignedWidth / DesiredThumbnailWidth;
          assignedHeight = DesiredThumbnailHeight * ratio;
          assignedMargin = new Thickness(DesiredThumbnailMargin.Left * ratio);
        }
        else
        {
          assignedWidth = DesiredThumbnailWidth;
          assignedHeight = DesiredThumbnailHeight;
          assignedMargin = DesiredThumbnailMargin;
        }
      }
    }
    #endregion // Methods
  }
}
