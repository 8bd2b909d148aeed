/*
 * Shows the moved element's X and Y position, measured inside its nearest non-group container, as
 * labelled guides on the adorner layer. UpdateRelativeProperties reads the element's model bounds
 * and its offset in the container, sizes the layout parts from these, and writes the numbers into
 * the labels. A storyboard keeps the adorner up after a key-press move, and when it completes the
 * MovePolicy item is deactivated. A selection change cancels a storyboard that is still running
 * and deactivates the item.
 */
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Animation;
using Canvas = System.Windows.Controls.Canvas;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class PositionAdorner : BaseUserControlAdorner
    {
        #region Fields

        /// <summary>
        /// The services are kept as a separate field because the selection and visual lookups used
        /// here need the view designer type.
        /// </summary>
        private readonly ViewDesignerServices _services;
        private readonly MovePolicy _movePolicy;
        #endregion

        #region Constructors

        public PositionAdorner(ViewDesignerServices services, MovePolicy movePolicy)
        {
            InitializeComponent();
            // WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
            StoryboardTimer = (Storyboard)Resources["StoryboardTimer"];
            _services = services;
            _movePolicy = movePolicy;
            // The handler is added in the constructor and is not removed in this class, so it
            // stays attached for the adorner's lifetime.
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The model bounds come from the designer tree, and the offset comes from the visual's
        /// position relative to its container. The layout is rebuilt only when the adorner-layer
        /// bounds change, but the key-press check below runs on every call.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // The cast assumes the model is a ViewElement; the container visual becomes the
            // reference for the X and Y values shown.
            UIElement containerVisual = GetContainerParentVisualRelativeTo(model as ViewElement);

            // Element Bounds relative to View

            Rect modelBounds = Services.Tree.GetBounds(AdornedModel);

            // With empty bounds nothing is changed, and the storyboard handling below is skipped
            // as well.
            if (modelBounds.IsEmpty)
            {
                return;
            }

            // Maps the visual's top-left corner into container coordinates; these unscaled values
            // are what the labels show.
            Point position = visual.TransformToVisual(containerVisual).Transform(new Point(0, 0));

            // Bounds relative to Adorner Layer
            Rect bounds = GetAdornerBounds();
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelBounds);

            if (newBounds != bounds)
            {
                // Zoom is a percentage, so 150 becomes 1.5; a container offset of 40 then gives a
                // guide container 60 wide on screen.
                double zoomFactor     =     Services.ViewportServices.Zoom / 100.0;

                // The layout root is sized to the element's offset on the adorner layer, and
                // negative offsets are clamped to 0.
                LayoutRoot.Width                    = (newBounds.X >= 0 ) ? newBounds.X               : 0.0;
                LayoutRoot.Height                   = (newBounds.Y >= 0 )  ? newBounds.Y              : 0.0;

                double guideContainerWidth          =           (position.X *zoomFactor >= 0 ) ? position.X *zoomFactor            : 0.0;
                double guideContainerHeight         =            (position.Y *zoomFactor >= 0 ) ? position.Y*zoomFactor             : 0.0;

                GuideContainer.Width                =          guideContainerWidth;
                GuideContainer.Height               =          guideContainerHeight;

                // The fractional part of the offsets is dropped, so 40.9 is shown as 40.
                UpdateParts((int)position.X, (int)position.Y);
                NotifyBoundsChanged(bounds, newBounds);

                UpdateGuidesSize();
            }

            /* Used for animation */
            if(_movePolicy.IsKeyPressed)
            {
                // The flag is cleared at once so that only the update caused by a key press starts
                // the timer; other updates stop a timer that is running without deactivating the
                // item.
                _movePolicy.IsKeyPressed = false;
                StoryboardTimer.Begin();
            }
            else
            {
                CancelAndDeactivateCurrentItem(false);
            }
        }

        private void UpdateGuidesSize()
        {
            // The X label column gets the label width plus 20, capped at the guide container
            // width; for example, a 30-wide label in a 40-wide container gets 40, not 50.
            double xLabelWidth = XLabel.ActualWidth + 20;
            xLabelWidth = (xLabelWidth > GuideContainer.Width) ? GuideContainer.Width : xLabelWidth;
            XLabelColumn.Width = new GridLength(xLabelWidth);


            // The Y label row is fixed at 27, but never taller than the guide container.
            double yLabelHeight = 27;
            yLabelHeight = (yLabelHeight > GuideContainer.Height) ? GuideContainer.Height : yLabelHeight;
            YLabelRow.Height = new GridLength(yLabelHeight);
        }
        #endregion

        #region Private Methods

        private UIElement GetContainerParentVisualRelativeTo(ViewElement viewElement)
        {
            var parentModel = viewElement.ParentElement;
            // Groups are skipped, so positions are measured against the first ancestor that is not
            // a Group.
            while(parentModel is Model.Views.Group)
            {
                parentModel = parentModel.ParentElement;
            }
            UIElement containerVisual = _services.ToVisual(parentModel);

            // For a scrollable container, positions are measured against its background panel
            // instead of the container itself.
            ScrollableContainer scrollableContainer = containerVisual as ScrollableContainer;
            if (scrollableContainer != null)
            {
                containerVisual = scrollableContainer.BackgroundPanel;
            }
            return containerVisual;
        }

        private void UpdateParts(int x, int y)
        {
            XLabel.Text = (x).ToString(CultureInfo.InvariantCulture);
            YLabel.Text = (y).ToString(CultureInfo.InvariantCulture);
        }

        #endregion    Private Methods

        #region Event Handling

        /// <summary>
        /// After the timer completes, the move policy's current item is deactivated, which ends the
        /// post-key-press display.
        /// </summary>
        private void OnStoryboardTimerCompleted(object sender, EventArgs e)
        {
            _movePolicy.DeactivateCurrentItem();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CancelAndDeactivateCurrentItem(true);
        }

        private void CancelAndDeactivateCurrentItem(bool deactivate)
        {
            // Does nothing when the storyboard is not running; otherwise it stops it and
            // deactivates the item only when asked to.
            if (StoryboardTimer.GetCurrentState() == ClockState.Active)
            {
                StoryboardTimer.Stop();
                if (deactivate)
                {
                    _movePolicy.DeactivateCurrentItem();
                }
            }
        }

        #endregion
    }
}
