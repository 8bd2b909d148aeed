/*
 * Updates a viewbox control's stored content width and height after its container is resized. The
 * shorter overload reads the owner's content padding from ContainerDesignMetadata and passes it
 * on. The longer one subtracts the padding from the new bounds to get the available area. Each
 * axis is handled on its own, and only when a content size is set (not NaN); oldBounds is never
 * read.
 */
using System.Windows;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlsDesignServices
{
    public class ControlDesignViewboxServices : IViewboxServices
    {
        #region Public methods

        public void SetContentSizeForNewBounds(IEditableContainer container, Bounds oldBounds, Bounds newBounds)
        {
            Control control = container.Owner;
            Thickness contentPadding = ContainerDesignMetadata.GetContentPadding(control);
            SetContentSizeForNewBounds(container, oldBounds, newBounds, contentPadding);
        }

        public void SetContentSizeForNewBounds(IEditableContainer container, Bounds oldBounds, Bounds newBounds, Thickness contentPadding)
        {
            Control control = container.Owner;
            // Example: new bounds 200 wide with padding 10 left and 10 right give a width of 180.
            double height = newBounds.Height - contentPadding.Top - contentPadding.Bottom;
            double width = newBounds.Width - contentPadding.Left - contentPadding.Right;
            
            double contentWidth = Viewbox.GetContentWidth(control);
            if (!double.IsNaN(contentWidth))
            {
                // If the content is narrower than the available width plus the horizontal offset,
                // a zero offset clears the explicit width to NaN. Otherwise the width grows to
                // width + offset; for example, content 150, width 180 and offset 20 give 200.
                if (contentWidth < width + Viewbox.GetHorizontalOffset(control))
                {
                    if (Viewbox.GetHorizontalOffset(control) == 0)
                    {
                        Viewbox.SetContentWidth(control, double.NaN);
                    }
                    else
                    {
                        Viewbox.SetContentWidth(control, width + Viewbox.GetHorizontalOffset(control));
                    }
                }
                else
                {
                    // A content width that already covers the area is written back unchanged.
                    Viewbox.SetContentWidth(control, contentWidth);
                }
            }


            double contentHeight = Viewbox.GetContentHeight(control);
            if (!double.IsNaN(contentHeight))
            {
                // Height follows the same rule, using the vertical offset and the top and bottom
                // padding.
                if (contentHeight < height + Viewbox.GetVerticalOffset(control))
                {
                    if (Viewbox.GetVerticalOffset(control) == 0)
                    {
                        Viewbox.SetContentHeight(control, double.NaN);
                    }
                    else
                    {
                        Viewbox.SetContentHeight(control, height + Viewbox.GetVerticalOffset(control));

                    }
                }
                else
                {
                    Viewbox.SetContentHeight(control, contentHeight);
                }
            }
        }
        #endregion
    }
}
