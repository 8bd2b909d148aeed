using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Represents a user control based adorner with some functionality for using placements. 
    /// Use <see cref="ReusableAdornerProvider"/> for instance adornment.
    /// </summary>
    public abstract class PlacementBasedUserControlAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Created lazily on the first update from the placements, stretches and layer current at
        /// that time. Setters called afterwards take effect only after the tracker is recreated.
        /// </summary>
        private RelativePosition _adornerPosition;
        private AdornerPlacementCollection _placements;
        private AdornerStretch _horizontalStretch;
        private AdornerStretch _verticalStretch;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlacementBasedUserControlAdorner" /> class.
        /// </summary>
        protected PlacementBasedUserControlAdorner()
            : this((IReusableAdornerProvider)null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlacementBasedUserControlAdorner"/> class.
        /// </summary>
        /// <param name="adornerProvider">The adorner provider.</param>
        /// <param name="scaleIfZoom">if set to <c>true</c>, then scale when zoomed.</param>
        protected PlacementBasedUserControlAdorner(IReusableAdornerProvider adornerProvider, bool scaleIfZoom = false)
            : base(adornerProvider, scaleIfZoom)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlacementBasedUserControlAdorner"/> class.
        /// </summary>
        /// <param name="services"><see cref="DesignerServices"/> that will be used in the lifecycle of the adorner.</param>
        /// <param name="scaleIfZoom">if set to <c>true</c>, then scale when zoomed.</param>
        protected PlacementBasedUserControlAdorner(DesignerServices services, bool scaleIfZoom = false)
            : base(services, scaleIfZoom)
        {
        }

        /// <summary>
        /// Sets the horizontal stretch.
        /// </summary>
        /// <param name="stretch">The adorner stretch option.</param>
        public void SetHorizontalStretch(AdornerStretch stretch)
        {
            _horizontalStretch = stretch;
        }

        /// <summary>
        /// Sets the vertical stretch.
        /// </summary>
        /// <param name="stretch">The adorner stretch option.</param>
        public void SetVerticalStretch(AdornerStretch stretch)
        {
            _verticalStretch = stretch;
        }

        /// <summary>
        /// Launches the update of adorner values.
        /// </summary>
        public override void UpdateRelativeProperties(Models.Data.DataObject model, FrameworkElement visual)
        {
            if (_adornerPosition == null)
            {
                // Built from the placements and stretch values current at this call.
                _adornerPosition = new RelativePosition(_placements, AdornedVisual, Visual, _verticalStretch, _horizontalStretch, (IInternalLayer)AdornerLayer);
            }

            RelativePosition adornerPosition = _adornerPosition;
            if (adornerPosition != null)
            {
                var oldDimensions = adornerPosition.Bounds;

                adornerPosition.UpdateRelativeProperties();

                var newDimensions = adornerPosition.Bounds;

                // Layout is written and listeners are notified only when the bounds actually
                // change.
                if (oldDimensions != newDimensions)
                {
                    // Empty bounds keep the last position and size, but listeners still hear of
                    // the change.
                    if (!newDimensions.IsEmpty)
                    {
                        Canvas.SetLeft(this, newDimensions.X);
                        Canvas.SetTop(this, newDimensions.Y);
                        Width = newDimensions.Width;
                        Height = newDimensions.Height;
                    }

                    NotifyBoundsChanged(oldDimensions, newDimensions);
                }
            }
        }

        /// <summary>
        /// Sets the placement collection for the adorner.
        /// </summary>
        /// <param name="placements">The placements collection.</param>
        public void SetPlacements(AdornerPlacementCollection placements)
        {
            _placements = placements;
        }

        /// <summary>
        /// Invokes when adorner loaded to disposes position tracker, because it will be created again at the next launch of position computing.
        /// </summary>
        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();

            // The tracker is dropped on load so the next update rebuilds it against the loaded
            // visual tree.
            if (_adornerPosition != null)
            {
                _adornerPosition.Dispose();
                _adornerPosition = null;
            }
        }

        /// <summary>
        /// Invokes when adorner is disposed to dispose position tracker, because it will be created again at the next launch of position computing.
        /// </summary>
        protected override void OnAdornerDisposed()
        {
            // The tracker is disposed before base cleanup so it is released while the adorner's
            // state is still intact.
            if (_adornerPosition != null)
            {
                _adornerPosition.Dispose();
                _adornerPosition = null;
            }
            base.OnAdornerDisposed();
        }
    }
}
