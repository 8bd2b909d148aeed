/*
 * Specializes the content resize adorner for the page canvas. The content size comes from the
 * adorned Content's visual canvas size, the offset is the origin, and the bounds come from the
 * tree services. SetSizeAction hands SetSize over as the resize callback. SetSize resizes the
 * canvas every time, and for each axis fitted to the viewport it also resizes the viewport on that
 * axis. The minimum size depends on whether a non-default device with chrome support is active and
 * on the two fit flags.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    #region Using Directives

    using System;
    using System.Windows;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Model;

    #endregion

    /// <summary>
    /// Adorner that enables the user to resize the canvas and the viewport.
    /// </summary>
    public class CanvasResizeAdorner : ContainerContentResizeAdorner
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Supplies the selected device, whose name decides DisplayTooltip.
        /// </summary>
        private readonly ViewportPropertiesViewModel _viewportProperties;

        #region Constructors

        /// <summary>
        /// Creates an instance of CanvasResizeAdorner.
        /// </summary>
        public CanvasResizeAdorner(ViewDesignerServices services, ViewportPropertiesViewModel viewportProperties)
            : base(services)
        {
            _services = services;
            _viewportProperties = viewportProperties;
        }
        #endregion

        /// <summary>
        /// The tooltip is shown for every selected device except those named Generic or Browser; a
        /// null SelectedDevice throws here.
        /// </summary>
        public override bool DisplayTooltip
        {
            get
            {
                return _viewportProperties.SelectedDevice.Name != "Generic" && _viewportProperties.SelectedDevice.Name != "Browser";
            }
        }

        /// <summary>
        /// Canvas content starts at the adorned element's top-left corner, so no offset is applied.
        /// </summary>
        protected override Point ContentOffset
        {
            get
            {
                return new Point();
            }
        }

        /// <summary>
        /// Assumes the adorned model is a Content; any other model makes the cast throw
        /// InvalidCastException.
        /// </summary>
        protected override int ContentWidth
        {
            get
            {
                return ((Content)this.AdornedModel).VisualCanvasSize.Width;
            }
        }

        protected override int ContentHeight
        {
            get
            {
                return ((Content)this.AdornedModel).VisualCanvasSize.Height;
            }
        }

        protected override Rect VisualBounds
        {
            get
            {
                return this._services.TreeServices.GetModelBounds(this.AdornedModel);
            }
        }

        protected override Action<int, int> SetSizeAction
        {
            get
            {
                return this.SetSize;
            }
        }

        /// <summary>
        /// For a non-default device with chrome support, each axis's minimum is the viewbox's
        /// actual size plus its offset; for example, width 320 at offset 20 gives 340. An axis
        /// fitted to the viewport gets 0 instead. In every other case a fixed 15 by 15 minimum
        /// applies.
        /// </summary>
        protected override Size AdornerMinSize
        {
            get
            {
                if (!this._services.View.Device.IsDefault && Features.SupportsChromes())
                {
                    var content = (Content)this.AdornedModel;
                    var canvasWidth = content.Viewbox.ActualSize.Width + content.Viewbox.Offset.X;

                    if (this.PageViewportServices.FitCanvasToViewportWidth)
                    {
                        canvasWidth = 0;
                    }

                    var canvasHeight = content.Viewbox.ActualSize.Height + content.Viewbox.Offset.Y;

                    if (this.PageViewportServices.FitCanvasToViewportHeight)
                    {
                        canvasHeight = 0;
                    }

                    return new Size(canvasWidth, canvasHeight);
                }

                return new Size(15, 15);
            }
        }

        private PageViewportServices PageViewportServices
        {
            get
            {
                return this._services.PageViewportServices;
            }
        }

        private void SetSize(int width, int height)
        {
            var viewportServices = this.PageViewportServices;

            // With both axes fitted, the canvas and the viewport are both resized, with fitting
            // left active on both axes.
            if (viewportServices.FitCanvasToViewportHeight && viewportServices.FitCanvasToViewportWidth)
            {
                viewportServices.ChangeCanvasSize(width, height, false);
                viewportServices.ChangeViewportSize(false, width, height, false, suppressVerticalFitting: false, suppressHorizontalFitting: false);
                return;
            }

            // Height fitted only: the viewport keeps its current width and takes the new height,
            // with horizontal fitting suppressed and vertical fitting left on.
            if (viewportServices.FitCanvasToViewportHeight)
            {
                viewportServices.ChangeCanvasSize(width, height, false);
                viewportServices.ChangeViewportSize(false, viewportServices.ViewPortSize.Width, height, false, suppressVerticalFitting: false, suppressHorizontalFitting: true);
                return;
            }

            // Width fitted only: the viewport takes the new width and keeps its current height,
            // with vertical fitting suppressed.
            if (viewportServices.FitCanvasToViewportWidth)
            {
                viewportServices.ChangeCanvasSize(width, height, false);
                viewportServices.ChangeViewportSize(false, width, viewportServices.ViewPortSize.Height, false, suppressVerticalFitting: true, suppressHorizontalFitting: false);
                return;
            }

            // With neither axis fitted, only the canvas changes and the viewport is left as it is.
            viewportServices.ChangeCanvasSize(width, height, false);
        }
    }
}
