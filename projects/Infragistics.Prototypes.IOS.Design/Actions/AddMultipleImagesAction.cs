/*
 * Lets the user pick several images and puts one image into each page of a page control, growing
 * or shrinking the page list to match how many were picked. OnLoading finds the PageControlButtons
 * from either a ContainerList or the buttons themselves and stores them in a field that Execute
 * relies on, so loading must succeed before Execute runs. Execute opens an image selector,
 * pre-selecting the current paths when every page holds exactly one image. In the selector's
 * callback it runs one transaction that resizes the list, replaces each page's content with an
 * image fitted to the cell and, when the header was centred under the list, shifts the header to
 * keep it centred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Model;
using Text = Infragistics.Prototypes.Model.Views.Controls.Text;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
    public class AddMultipleImagesAction : SelectableElementEditorActionBaseViewModel
    {
        public AddMultipleImagesAction(ViewDesignerServices services) : base(services)
        {
            Description = SR.SetMultipleImages;
            _services = services;
        }

        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Set by OnLoading and null when no buttons were found; Execute and
        /// MakeContainerListHaveItems assume it is set.
        /// </summary>
        private PageControlButtons _pageControlButtons;

        public override void Unload()
        {
        }

        public override void Execute(bool insideTransaction)
        {
            ImageSelector imageSelector = new ImageSelector(_services.EnvironmentServices, false);
            // True only when every page's content is exactly one Image, and also true for an empty
            // page list; in that case the current image paths are handed to the selector.
            bool isListEmpty = _pageControlButtons.Container.Items.All(container => container.Content.Children.Count == 1 && container.Content.Children.Single() is Image);
            List<string> presentlySelectedImagePaths = null;
            if(isListEmpty)
            {
                presentlySelectedImagePaths = _pageControlButtons.Container.Items.Select(container => container.Content.Children.Single()).OfType<Image>().Select(image => image.SourcePath.FullName).ToList();
            }
            // The callback gets the chosen resources; a null or empty result returns inside the
            // transaction and leaves the model unchanged.
            imageSelector.SelectImages(resources =>
            {
                _services.ExecuteInsideTransaction("Set Images for page control", () =>
                {
                    if (resources == null || resources.Count == 0)
                    {
                        return;
                    }
                    ContainerList containerList = _pageControlButtons.Container;
                    Bounds cellBounds = BoundsHelper.GetBounds(containerList);
                    double containerWidth = _services.ToVisual(containerList).ActualWidth;

                    Bounds headerBounds = BoundsHelper.GetBounds((Control)containerList.Header);
                    double headerWidth = _services.ToVisual((Control)containerList.Header).ActualWidth;

                    // Compares the horizontal centres of the list and the header, using truncated
                    // half-widths, and treats a gap under 5 as centred. For example, a list at
                    // left 0 with width 320 has centre 160, and a header at left 100 with width
                    // 120 also has centre 160, so it realigns.
                    bool shouldRealign = Math.Abs((cellBounds.Left + (int) containerWidth/2) - (headerBounds.Left + (int) headerWidth/2)) < 5;

                    // Taken before resizing, so it is positive when pages are added and negative
                    // when pages are removed; the header shift uses it later.
                    int difference = resources.Count - containerList.Items.Count;
                    MakeContainerListHaveItems(resources.Count);
                    
                    foreach (var item in containerList.Items)
                    {
                        // Pages and resources are matched by position, which lines up because the
                        // list was just resized to the resource count.
                        var resource = resources[containerList.Items.IndexOf(item)];
                        var imageDocRef = Project.GetImageDocRef(resource.Name);

                        BitmapImage bitmapImage = _services.ImageServices.GetBitmapImage(imageDocRef, _services.View, _services.EnvironmentServices.ActiveProject, false);

                        int imageWidth = bitmapImage.PixelWidth;
                        int imageHeight = bitmapImage.PixelHeight;

                        // Old content and any viewbox size or offset are cleared, so the new image
                        // starts unscaled at the origin.
                        item.Content.Children.Clear();

                        Viewbox.SetContentHeight(item, double.NaN);
                        Viewbox.SetContentWidth(item, double.NaN);
                        Viewbox.SetVerticalOffset(item, 0);
                        Viewbox.SetHorizontalOffset(item, 0);

                        var image = new Image {SourcePath = imageDocRef };

                        // If the bitmap is too large to render, the image keeps its default bounds
                        // and no fitting is done.
                        if(bitmapImage.IsThereEnoughMemoryToRenderThisBitmap())
                        {
                            // Fits the image inside the cell and keeps its aspect ratio. If its
                            // height at full cell width is less than the cell height, it spans the
                            // width and is centred vertically; otherwise it spans the height and
                            // is centred horizontally. A 320 by 480 cell with a 640 by 480 image
                            // gives a scaled height of 240, so the bounds are (0, 120, 320, 240).
                            if(cellBounds.Width*imageHeight/imageWidth < cellBounds.Height)
                            {
                                int verticalDelta = cellBounds.Height -
                                                    (cellBounds.Width*imageHeight/imageWidth);
                                image.SetBounds(Bounds.Create(0, verticalDelta/2, cellBounds.Width,
                                                              cellBounds.Width*imageHeight/imageWidth));
                            }
                            else
                            {
                                int horizontalDelta = cellBounds.Width - cellBounds.Height*imageWidth/imageHeight;
                                image.SetBounds(Bounds.Create(horizontalDelta/2, 0,
                                                              cellBounds.Height*imageWidth/imageHeight,
                                                              cellBounds.Height));
                            }
                        }

                        item.Content.Add(image);
                    }

                    if (shouldRealign)
                    {
                        // Moves the header left by half the first button's width times the change
                        // in page count. With 20-wide buttons and two pages added, it moves 20 to
                        // the left; removing pages moves it right.
                        double buttonWidth = _services.ToVisual(containerList.Header.ElementAt(0)).ActualWidth;
                        BoundsHelper.SetBounds((Control)containerList.Header, headerBounds.Move((int)(-(buttonWidth*difference))/2,0));
                    }
                });
            }, presentlySelectedImagePaths);
        }

        /// <summary>
        /// Accepts a ContainerList whose header is PageControlButtons, or PageControlButtons
        /// directly, and returns whether buttons were found.
        /// </summary>
        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            if(model is ContainerList)
            {
                _pageControlButtons = ((ContainerList) model).Header as PageControlButtons;
            }
            else
            {
                _pageControlButtons = model as PageControlButtons;
            }
            return _pageControlButtons != null;
        }

        /// <summary>
        /// Brings the page count to containersCount by removing from the front or appending pages
        /// named with SR.Page and the next number, then selects the first page if none is selected.
        /// Example: two pages and a count of 4 append Page(3) and Page(4).
        /// </summary>
        private void MakeContainerListHaveItems(int containersCount)
        {
            ContainerList container = _pageControlButtons.Container;
            if (container.Items.Count > containersCount)
            {
                int containersToDelete = container.Items.Count - containersCount;
                for (int containersCounter = 0; containersCounter < containersToDelete; containersCounter++)
                {
                    // Removing index 0 each time drops the leading pages, so the trailing ones
                    // survive.
                    container.RemoveItemAt(0);
                }
            }

            if (container.Items.Count < containersCount)
            {
                int containersToCreate = containersCount - container.Items.Count;

                int itemNameInt = container.Items.Count;
                for (int containerCounter = 0; containerCounter < containersToCreate; containerCounter++)
                {

                    container.AddItem(SR.Page(++itemNameInt), false);
                }
            }
            if (!container.Items.Any(item => item.IsSelected))
            {
                container.SelectItem(container.GetHeaderFor(container.Items.First()));
            }
        }
    }
}
