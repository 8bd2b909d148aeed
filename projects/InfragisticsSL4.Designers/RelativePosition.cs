/*
 * Places an adorner-style element next to a visual: the constructor stores the placements, the two
 * visuals, the stretch settings and the layer, and each UpdateRelativeProperties call finds where
 * the relative visual sits in that layer, asks the placement collection for a result, and copies
 * its bounds and bind flags onto the inherited DependencyPosition state.
 */
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers
{
    /// <summary>
    /// Calculates the position of an element based on placements that specify their visual layout.
    /// </summary>
    public class RelativePosition : DependencyPosition
    {
        #region Member Variables

        private readonly AdornerPlacementCollection _placements;
        private readonly FrameworkElement _relativeVisual;
        private readonly FrameworkElement _elementVisual;
        private readonly AdornerStretch _verticalStretch;
        private readonly AdornerStretch _horizontalStretch;
        private readonly IInternalLayer _relativeVisualLayer;
        private readonly IScalableLayer _scalableLayer;
        private Point _relativePosition;

        #endregion // Member Variables

        #region Constructor

        public RelativePosition(AdornerPlacementCollection placements, FrameworkElement relativeVisual, FrameworkElement elementVisual, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, IInternalLayer relativeVisualLayer)
        {
            this._elementVisual = elementVisual;
            // A null placement collection is replaced with an empty one, so ComputePlacement can
            // always be called on it.
            this._placements = placements ?? new AdornerPlacementCollection();
            this._relativeVisual = relativeVisual;
            this._verticalStretch = verticalStretch;
            this._horizontalStretch = horizontalStretch;
            this._relativeVisualLayer = relativeVisualLayer;
            this._scalableLayer = this._relativeVisualLayer as IScalableLayer;
        }

        #endregion // Constructor

        #region Methods

        #region Public Methods

        public void UpdateRelativeProperties()
        {
            // Passes the point that the layer's transform from the relative visual gives for the
            // visual's (0,0) corner, then reuses the overload below.
            this.UpdateRelativeProperties(this._relativeVisualLayer.GetTransformFrom(this._relativeVisual).Transform(new Point(0, 0)));
        }

        public void UpdateRelativeProperties(Point calculatedRelativePosition)
        {
            this._relativePosition = calculatedRelativePosition;

            var result = this._placements.ComputePlacement(this._relativePosition, this._relativeVisual, this._elementVisual, this._scalableLayer.Scale, this._verticalStretch, this._horizontalStretch);

            // Flags are only raised here: a later result with BindHeight or BindWidth false leaves
            // an earlier true in place.
            if (result.BindHeight)
            {
                this.BindHeight = true;
            }

            if (result.BindWidth)
            {
                this.BindWidth = true;
            }

            this.Bounds = result.Bounds;
        }

        public override void Dispose()
        {
        }

        #endregion // Public Methods

        #endregion // Methods
    }
}
