/*
 * Policies that adjust the bounds computed for an imported Balsamiq control before the model uses
 * them. Each one ignores the control element and the target object. It returns defaultBounds
 * either unchanged or as a new Bounds copied field by field with one change: width plus one, auto
 * width on, auto height on, or both auto flags on.
 */
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class VoidBoundAdjustmentPolicy : IBoundAdjustmentPolicy
    {
        /// <summary>
        /// Returns the same instance, so no copy is made.
        /// </summary>
        public Bounds ToModelsBounds(XElement control, DataObject targetControl, Bounds defaultBounds)
        {
            return defaultBounds;
        }
    }

    public class IncreaseWidthByOneBoundAdjustmentPolicy : IBoundAdjustmentPolicy
    {
        public Bounds ToModelsBounds(XElement control, DataObject targetControl, Bounds defaultBounds)
        {
            // Arguments are positional: left, top, width, height, min and max width, min and max
            // height, then the auto width and auto height flags. Only the width changes, so 100
            // becomes 101.
            return Bounds.Create(
                defaultBounds.Left,
                defaultBounds.Top,
                defaultBounds.Width + 1,
                defaultBounds.Height,
                defaultBounds.MinWidth,
                defaultBounds.MaxWidth,
                defaultBounds.MinHeight,
                defaultBounds.MaxHeight,
                defaultBounds.AutoWidth,
                defaultBounds.AutoHeight);
        }
    }

    public class AutoSizedWidthBoundAdjustmentPolicy : IBoundAdjustmentPolicy
    {
        public Bounds ToModelsBounds(XElement control, DataObject targetControl, Bounds defaultBounds)
        {
            // The stored width is kept while the auto width flag is forced to true, and auto
            // height is copied.
            return Bounds.Create(
                defaultBounds.Left,
                defaultBounds.Top,
                defaultBounds.Width,
                defaultBounds.Height,
                defaultBounds.MinWidth,
                defaultBounds.MaxWidth,
                defaultBounds.MinHeight,
                defaultBounds.MaxHeight,
                true,
                defaultBounds.AutoHeight);
        }
    }

    public class AutoSizedHeightBoundAdjustmentPolicy : IBoundAdjustmentPolicy
    {
        public Bounds ToModelsBounds(XElement control, DataObject targetControl, Bounds defaultBounds)
        {
            // Mirror of the width policy: auto height is forced to true and auto width is copied.
            return Bounds.Create(
                defaultBounds.Left,
                defaultBounds.Top,
                defaultBounds.Width,
                defaultBounds.Height,
                defaultBounds.MinWidth,
                defaultBounds.MaxWidth,
                defaultBounds.MinHeight,
                defaultBounds.MaxHeight,
                defaultBounds.AutoWidth,
                true);
        }
    }

    public class AutoSizedBoundAdjustmentPolicy : IBoundAdjustmentPolicy
    {
        public Bounds ToModelsBounds(XElement control, DataObject targetControl, Bounds defaultBounds)
        {
            // Both auto flags are forced to true, and every size and limit is copied unchanged.
            return Bounds.Create(
                defaultBounds.Left,
                defaultBounds.Top,
                defaultBounds.Width,
                defaultBounds.Height,
                defaultBounds.MinWidth,
                defaultBounds.MaxWidth,
                defaultBounds.MinHeight,
                defaultBounds.MaxHeight,
                true,
                true);
        }
    }
}
