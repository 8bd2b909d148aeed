/*
 * Lets the user pick several images at once and lays one image into each page of a page control's
 * container list. OnLoading resolves the PageControlButtons from the selected model, and Execute
 * relies on that field being set. Execute pre-selects the images already shown when every page
 * holds just one image. The selector callback then runs one transaction: it resizes the page list
 * to the image count, fits each image into the container by aspect ratio, and re-centres the
 * header buttons if they were centred before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.IOS.Design.Actions
{
    /// <summary>
    /// Editor action for a page control's buttons or its container list that sets one image per
    /// page.
    /// </summary>
    public class AddMultipleImagesAction : SelectableElementEditorActionBaseViewModel
    {
        private readonly ViewDesignerServices _services;
        public AddMultipleImagesAction(ViewDesignerServices services)
            : base(services)
        {
            // The description is the text the editor shows for this action.
            base.Description = SR.SetMultipleImages;
            _services = services;
        }

        public override void Unload()
        {
            
        }

        /// <summary>
        /// Set by OnLoading and read by every later step, so Execute must only run after OnLoading
        /// has returned true.
        /// </summary>
        private PageControlButtons _pageControlButtons;
        public override void Execute(bool insideTransaction)
        {
            var selector = new ImageSelector(_services.EnvironmentServices, false);

            // True only when every page contains exactly one child and that child is an Image. For
            // a list with no pages, All returns true, so the pre-selection list is empty.
            bool embedded = _pageControlButtons.Container.Items.All(container=>container.Content.Children.Count == 1 && container.Content.Children.Single() is Image);
            List<string> preSelectedPaths = null;
            if (embedded)
            {
                // Collects the current image paths in page order so the selector opens with them
                // already chosen.
                preSelectedPaths =
                    _pageControlButtons.Container.Items.Select(container => { return container.Content.Children.Single(); })
                        .OfType<Image>().Select(image=>image.SourcePath.FullName).ToList();
            }

            selector.SelectImages(resources =>
            {
                _services.ExecuteInsideTransaction("Set Images for page control", delegate
                {
                    // Returning here leaves the page list and its images unchanged when the user
                    // picks nothing.
                    if (resources == null || resources.Count == 0) return;
                    ContainerList cl = _pageControlButtons.Container;
                    
                    // Container and header positions are read before the list is resized, so the
                    // centring test describes the layout as it was before the change.
                    Bounds containerBounds = cl.GetBounds();
                    double width = _services.ToVisual(cl).ActualWidth;
                    Bounds headerBounds = ((Control)cl.Header).GetBounds();
                    double headerWidth = _services.ToVisual((Control)cl.Header).ActualWidth;

                    // Treats the header as centred when its midpoint is within 5 units of the
                    // container's midpoint.
                    bool centered = Math.Abs(containerBounds.Left + (int)width/2 - (headerBounds.Left + (int)headerWidth/2)) < 5;
                    // Negative when fewer images than pages were chosen, which later moves the
                    // header right instead of left.
                    int listItemsToAdd = resources.Count - cl.Items.Count;

                    MakeContainerListHaveItems(resources.Count);
                    
                    foreach (var containerListItem in cl.Items)
                    {
                        // Image N goes to page N. After MakeContainerListHaveItems the page count
                        // equals the image count, so every index is in range.
                        var resource = resources[cl.Items.IndexOf(containerListItem)];
                        var imageDocRef = Project.GetImageDocRef(resource.Name);
                        BitmapImage bi = _services.ImageServices.GetBitmapImage(imageDocRef, _services.View, _services.EnvironmentServices.ActiveProject, true);
                        
                        containerListItem.Content.Children.Clear();
                        var imageControl = new Image {SourcePath = imageDocRef};

                        int imageWidth = bi.PixelWidth;
                        int imageHeight = bi.PixelHeight;
                        // Fits the image inside the container while keeping its aspect ratio,
                        // using integer maths. For a 300x400 container and a 600x300 image,
                        // 300*300/600 = 150 < 400, so the bounds are (0, 125, 300, 150) and the
                        // image is centred vertically.
                        if (containerBounds.Width*imageHeight/imageWidth < containerBounds.Height)
                        {
                            int top = containerBounds.Height - containerBounds.Width*imageHeight/imageWidth;
                            imageControl.SetBounds(Bounds.Create(0, top /2 , containerBounds.Width, containerBounds.Width*imageHeight/imageWidth));
                        }
                        else
                        {
                            // The image is limited by height instead. For a 300x200 container and
                            // a 100x200 image, width = 200*100/200 = 100 and left = 200, so the
                            // bounds are (100, 0, 100, 200) and the image is centred horizontally.
                            int left = containerBounds.Width - containerBounds.Height*imageWidth/imageHeight ;
                            imageControl.SetBounds(Bounds.Create(left / 2, 0, containerBounds.Height * imageWidth / imageHeight, containerBounds.Height));
                        }
                        containerListItem.Content.Add(imageControl);
                    }

                    if (centered)
                    {
                        // Moves the header left by half the width the added buttons take up. With
                        // 2 added buttons 20 units wide, it moves by -20 and its midpoint stays in
                        // place.
                        double itemWidth = _services.ToVisual(cl.Header.ElementAt(0)).ActualWidth;
                        ((Control) cl.Header).SetBounds(headerBounds.Move(((int)( -itemWidth*listItemsToAdd)) /2, 0));
                    }

                });
            }, preSelectedPaths);
        }

        /// <summary>
        /// Makes the list hold exactly containersCount pages. Extra pages are removed from the
        /// front. New pages are named by SR.Page with numbers that continue from the current count,
        /// so 3 pages grown to 5 add pages 4 and 5. Callers pass at least one, because the first
        /// page may be selected afterwards.
        /// </summary>
        private void MakeContainerListHaveItems(int containersCount)
        {
            ContainerList cl = _pageControlButtons.Container;

            if (cl.Items.Count > containersCount)
            {
                int excessCount = cl.Items.Count - containersCount;
                for (int i = 0; i < excessCount; i++)
                {
                    cl.RemoveItemAt(0);
                }
            }

            if (cl.Items.Count < containersCount)
            {
                int itemsToAdd = containersCount - cl.Items.Count;
                int numberOfPage = cl.Items.Count;
                for (int j = 0; j < itemsToAdd; j++)
                {
                    cl.AddItem(SR.Page(++numberOfPage), false);
                }
            }

            
            // Removing pages can drop the selected one, so the first page is selected whenever
            // none is.
            if (!cl.Items.Any(item => item.IsSelected))
            {
                cl.SelectItem(cl.GetHeaderFor(cl.Items.First()));
            }
        }

        /// <summary>
        /// Accepts either a ContainerList, taking its header when that is PageControlButtons, or
        /// PageControlButtons itself. Returns false otherwise, so the action is not offered.
        /// </summary>
        protected override bool OnLoading(DataObject model, Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            var containerList = model as ContainerList;
            if (containerList != null)
            {
                _pageControlButtons = containerList.Header as PageControlButtons;
            }
            else
            {
                _pageControlButtons = model as PageControlButtons;
            }

            return _pageControlButtons != null;
        }

    }
}
