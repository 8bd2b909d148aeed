namespace Infragistics.Controls.Layouts.Primitives {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Infragistics;
#if SILVERLIGHT
    using Infragistics.Controls.Interactions;
    using Infragistics.Controls.Menus;
    using Infragistics.Controls.Primitives;
    using Infragistics.Media;
    using Infragistics.Shared.Licensing;
#else
    using Infragistics.Licensing;
#endif

    /// <summary>
    /// A panel which arranges the panes of a split pane.
    /// </summary>
    public class SplitPanePanel : Panel {

        /// <summary>
        /// Gets the split pane with which the instance
        /// is associated.
        /// </summary>
        public SplitPane SplitPane { get; internal set; }

        internal static Rect SplitPanePreview(SplitPane owner, PaneBase currentPane, PaneBase draggedPane, Orientation orientation, bool before)
        {


            ObservableCollection<PaneBase> panes = new ObservableCollection<PaneBase>();
            SplitPane newSplitPane = null;
            FrameworkElement startElement = null;
            FrameworkElement endElement = null;
            Size newSize;
            if (owner != null && owner.Orientation == orientation)
            {
                var index = owner.Panes.IndexOf(currentPane);
                



                // existing split pane. no need to create a new one.
                // create a temp collection that we can use to measure.
                foreach (var pane in owner.Panes)
                {
                    panes.Add(pane);
                }



                index = before ? index : index + 1;

                panes.Insert(index, draggedPane);
                newSplitPane = owner;

                if (orientation == Orientation.Horizontal)
                {
                    // figure out the size of the split pane when the pane being dragged is added.
                    newSize = new Size(owner.ActualWidth, currentPane.ActualHeight);
                    endElement = currentPane;
                    startElement = owner;
                    
                }
                else
                {
                    // figure out the size of the split pane when the pane being dragged is added.
                    newSize = new Size(currentPane.ActualWidth, owner.ActualHeight);
                    endElement = owner;
                    startElement = currentPane;
                }


            }
            else
            {
                // create a temp split pane and insert the pane in question.
                var temp = new SplitPane();
                temp.Orientation = orientation;
                // insert both panes
                if (before)
                {
                    panes.Add(draggedPane);
                    panes.Add(currentPane);
                }
                else
                {
                    panes.Add(currentPane);
                    panes.Add(draggedPane);
                }
                newSplitPane = temp;

                newSize = new Size(currentPane.ActualWidth, currentPane.ActualHeight);

                // figure out the size of the split pane when the pane being dragged is added.
                PaneBase currPane;
                startElement = currPane = currentPane;
                endElement = currPane;
                
            }

            // cache off these values.
            var width1 = draggedPane.Width;
            var height1 = draggedPane.Height;
            var width2 = currentPane.Width;
            var height2 = currentPane.Height;

            // reset the widths and heights since we are measuring
            currentPane.Width = currentPane.Height = draggedPane.Height = draggedPane.Width = double.NaN;

            CalculateMeasureSize(newSplitPane, panes, newSize, true);

            // reset back to their original sizes.
            draggedPane.Width = width1;
            draggedPane.Height = height1;
            currentPane.Width = width2;
            currentPane.Height = height2;

            // loop over the panes and figure out which of the panes to calculate the size for.
            Rect rect = Rect.Empty;

	    double startPos;

            if (orientation == Orientation.Horizontal)
            {
                startPos = 0;
                foreach (var pane in panes)
                {
                    rect = new Rect(startPos, 0, pane.PreviewDockSize.Width, newSize.Height);
                    if (pane == draggedPane)
                    {
                        break;
                    }

                    startPos += pane.PreviewDockSize.Width;
                }
            }
            else
            {
                double top = 0;
                foreach (var pane in panes)
                {
                    rect = new Rect(0, top, newSize.Width, pane.PreviewDockSize.Height);
                    if (pane == draggedPane)
                    {
                        break;
                    }

                    top += pane.PreviewDockSize.Height;
                }
            }

            if (!rect.IsEmpty)
            {
                // now that we know our rect we need to convert it into the coordinate system of our child control.
                var rootElement = currentPane.XamDockManager != null ? currentPane.XamDockManager.PaneContainer.RootElement : null;
                var topLeft = startElement.TransformToVisual(rootElement).Transform(new Point(rect.X, rect.Y));
                var bottomRight = endElement.TransformToVisual(rootElement).Transform(new Point(rect.X, rect.Y));

                rect.X = topLeft.X;
                rect.Y = bottomRight.Y;


            }

            return rect;

        }

        internal static Size CalculateMeasureSize(SplitPane ownerPane, ObservableCollection<PaneBase> panes,  Size availableSize, bool isPreview)
        {
           

            double width = 0;
            double height = 0;
            int count = panes.Count;
            PaneBase lastPane = null;
            double totalWeight = 0;

            // get rid of collapsed panes
            List<PaneBase> visiblePanes = new List<PaneBase>();
            for (int i = 0; i < count; i++)
            {
                var pane = panes[i];
                if (pane.Visibility == Visibility.Visible)
                {
                    ContainerPane cp = pane as ContainerPane;
                    // we dont want to measure a container pane that doesnt have any of it's own panes.
                    if(cp == null || cp.GetPanes().Count != 0)
                    {
                        visiblePanes.Add(pane);
                        lastPane = pane;
                        totalWeight += pane.SplitWeight;
                    }
                }
            }

            count = visiblePanes.Count;

            if (count == 0 || totalWeight <= 0)
                return Size.Empty;

            if (ownerPane.Orientation == Orientation.Horizontal)
            {
                double availableWidth = availableSize.Width;

                if (isPreview == false)
                {
                    if (ownerPane.DocumentContentHost == null && ownerPane.DockSize.Width == 0 && ownerPane.DockSize.Height == 0 && double.IsNaN(ownerPane.Width))
                    {
                        availableWidth = 0;

                        // Compute the arrangement in width based on height constraints.
                        foreach (var pane in visiblePanes)
                        {
                            pane.Measure( new Size(availableSize.Width, availableSize.Height));
                            availableWidth += pane.DesiredSize.Width;
                        }
                    }
                }

                for (int i = 0; i < count; i++)
                {
                    var pane = visiblePanes[i];

                    if (isPreview == false)
                    {
                        // update the indicator position
                        if (pane != lastPane)
                            pane.DockedResizeIndicatorLocation = XamDockLocation.Right;
                        else
                            pane.DockedResizeIndicatorLocation = null;
                    }


                    if (pane.Visibility == Visibility.Visible)
                    {
                        double panewidth = 0;

                        if (double.IsPositiveInfinity(availableWidth))
                        {
                            panewidth = pane.FloatWidth;

                            // if the panesize.width is zero, see what the width needs to be
                            if (panewidth == 0 || double.IsNaN(panewidth))
                            {
                                pane.Measure(new Size(double.PositiveInfinity, availableSize.Height));
                                panewidth = pane.DesiredSize.Width;
                            }
                        }
                        else
                        {
                            panewidth = availableWidth * pane.SplitWeight / totalWeight;
                        }

                        // respect min width
                        panewidth = Math.Max(pane.MinWidth, panewidth);

                        pane.Width = double.NaN;

                        if (isPreview)
                        {
                            pane.PreviewDockSize = new Size(panewidth, 0);
                        }
                        else
                        {
                            pane.DockSize = new Size(panewidth, 0);

                            pane.Measure(new Size(panewidth, availableSize.Height));
                        }

                        // Set the height back to NaN so we don't add to the available rect later.
                        pane.Height = double.NaN;

                        // get the max height so we know what height to allocate for the pane.
                        if (isPreview == false)
                        {
                            if (double.IsNaN(ownerPane.DockSize.Height) || ownerPane.DockSize.Height == 0)
                            {
                                var tempheight = pane.FloatHeight;

                                if (double.IsNaN(tempheight))
                                    tempheight = 0;

                                // max of (tempheight, desiredsize.height)
                                var maxHeight = Math.Max(pane.DesiredSize.Height, tempheight);

                                height = Math.Max(maxHeight, height);
                            }
                            else
                            {
                                if (ownerPane.XamDockManager != null && ownerPane.OwnerPane == null && ownerPane.XamDockManager.Panes.Contains(ownerPane) && ownerPane.DockSizeScaled > 0)
                                {
                                    var scaledHeight = ownerPane.DockSizeScaled;
                                    height = Math.Max(height, scaledHeight);
                                }
                                else
                                    height = Math.Max(height, ownerPane.DockSize.Height);
                            }
                        }




                        width += panewidth;
                    }
                }

                if (isPreview == false)
                {
                    // make sure the pane is only as big as it's panes
                    // if it's undefined.
                    if (double.IsNaN(ownerPane.DockSize.Height) || ownerPane.DockSize.Height == 0)
                    {
                        ownerPane.DockSize = new Size(ownerPane.DockSize.Width, height);
                    }

                    if (!double.IsPositiveInfinity(availableSize.Height))
                        height = Math.Min(availableSize.Height, height);
                }
                else
                {
                    height = availableSize.Height;
                }

            }
            else
            {
                double availableHeight = availableSize.Height;

                if (isPreview == false)
                {
                    if (ownerPane.DocumentContentHost == null && ownerPane.DockSize.Width == 0 && ownerPane.DockSize.Height == 0 && double.IsNaN(ownerPane.Height))
                    {
                        availableHeight = 0;
                        // Compute the arrangement in height based on width constraints.
                        foreach (var pane in visiblePanes)
                        {
                            pane.Measure(new Size(availableSize.Width, availableSize.Height));
                            availableHeight += pane.DesiredSize.Height;
                        }
                    }
                }


                for (int i = 0; i < count; i++)
                {
                    var pane = visiblePanes[i];

                    if (isPreview == false)
                    {
                        // update the indicator position
                        if (pane != lastPane)
                            pane.DockedResizeIndicatorLocation = XamDockLocation.Bottom;
                        else
                            pane.DockedResizeIndicatorLocation = null;
                    }


                    if (pane.Visibility == Visibility.Visible)
                    {
                        double paneHeight = 0;

                        if (double.IsPositiveInfinity(availableHeight))
                        {
                            paneHeight = pane.FloatHeight;

                            // if the panesize.height is zero, see what the height needs to be
                            if (paneHeight == 0 || double.IsNaN(paneHeight))
                            {
                                pane.Measure(new Size(availableSize.Width, double.PositiveInfinity));
                                paneHeight = pane.DesiredSize.Height;
                            }
                        }
                        else
                        {
                            paneHeight = availableHeight * pane.SplitWeight / totalWeight;
                        }

                        // respect min height
                        paneHeight = Math.Max(pane.MinHeight, paneHeight);

                        pane.Height = double.NaN;

                        if (isPreview)
                        {
                            pane.PreviewDockSize = new Size(0, paneHeight);
                        }
                        else
                        {
                            pane.DockSize = new Size(0, paneHeight);

                            // Measure the child pane within the given width
                            pane.Measure(new Size(availableSize.Width, paneHeight));
                        }

                        // Set the width back to NaN so we don't add to the available rect later.
                        pane.Width = double.NaN;

                        // get the max width so we know what width to allocate for the pane.
                        if (isPreview == false)
                        {
                            if (double.IsNaN(ownerPane.DockSize.Width) || ownerPane.DockSize.Width == 0)
                            {
                                var tempWidth = pane.FloatWidth;

                                if (double.IsNaN(tempWidth))
                                    tempWidth = 0;

                                // max of (tempWidth, desiredsize.width)
                                var maxWidth = Math.Max(pane.DesiredSize.Width, tempWidth);

                                width = Math.Max(maxWidth, width);
                            }
                            else
                            {
                                if (ownerPane.XamDockManager != null && ownerPane.OwnerPane == null && ownerPane.XamDockManager.Panes.Contains(ownerPane) && ownerPane.DockSizeScaled > 0)
                                {
                                    var scaledWidth = ownerPane.DockSizeScaled;
                                    width = Math.Max(width, scaledWidth);
                                }
                                else
                                    width = Math.Max(width, ownerPane.DockSize.Width);

                            }
                        }

                        height += paneHeight;
                    }
                }

                if (isPreview == false)
                {
                    // make sure the pane is only as big as it's panes
                    // if it's undefined.
                    if (double.IsNaN(ownerPane.DockSize.Width) || ownerPane.DockSize.Width == 0)
                    {
                        ownerPane.DockSize = new Size(width, ownerPane.DockSize.Height);
                    }

                    if (!double.IsPositiveInfinity(availableSize.Width))
                        width = Math.Min(availableSize.Width, width);
                }
                else
                {
                    width = availableSize.Width;
                }
            }

            

            return new Size(width, height);
        }

        /// <summary>
        /// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
        /// </summary>
        /// <returns>The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
        /// <param name="availableSize">The available size that a parent element can give to the child elements.</param>
        protected override Size MeasureOverride(Size availableSize)
        {
           
            if (this.SplitPane != null)
            {
                return CalculateMeasureSize(this.SplitPane, this.SplitPane.Panes, availableSize, false);
            }

            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Provides the behavior for the Arrange pass of Silverlight layout. Classes can override this method to define their own Arrange pass behavior.
        /// </summary>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.SplitPane != null)
            {
                var finalRect = new Rect(new Point(), finalSize);

                // setting initial location to -1000 avoids flashing on actual position
                // when a pane that has never been arranged has a parent arranged.
                Rect remainingRect = new Rect(-1000, -1000, 0, 0);

                // loop over the panes and calculate the size.
                if (this.SplitPane.Orientation == Orientation.Horizontal)
                {
                    double left = 0;
                    int count = this.SplitPane.Panes.Count;
                    int i = 0;
                    foreach (PaneBase pane in this.SplitPane.Panes)
                    {
                        double width = pane.DockSize.Width;

                        // get a rect for the pane.
                        var arrangeRect = new Rect(left, 0, width, finalSize.Height);

                        // arrange the pane
                        if (arrangeRect.IsEmpty == false && pane.Visibility == Visibility.Visible)
                        {
                            pane.Arrange(arrangeRect);
                            left += width;
                        }
                        else
                            pane.Arrange(remainingRect);

                        i++;
                    }
                }
                else
                {
                    double top = 0;
                    int count = this.SplitPane.Panes.Count;
                    int i = 0;
                    foreach (PaneBase pane in this.SplitPane.Panes)
                    {
                        double height = pane.DockSize.Height;

                        // get a rect for the pane.
                        var arrangeRect = new Rect(0, top, finalSize.Width, height);

                        // arrange the pane
                        if (arrangeRect.IsEmpty == false && pane.Visibility == Visibility.Visible)
                        {
                            pane.Arrange(arrangeRect);
                            top += height;
                        }
                        else
                            pane.Arrange(remainingRect);

                        i++;
                    }
                }
            }

            return finalSize;
        }
    }
}
