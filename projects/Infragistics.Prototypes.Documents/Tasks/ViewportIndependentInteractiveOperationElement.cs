/*
 * Adds to the interactive element a way to turn the helper's raw pointer deltas into model-space
 * deltas that account for the viewport zoom and for any change in the input-to-canvas
 * transformation since the element was created.
 */
namespace Infragistics.Prototypes.Documents.Tasks
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services;

    public class ViewportIndependentInteractiveOperationElement : InteractiveOperationElement
    {
        /// <summary>
        /// Captured at construction; the current transformation is compared against it for the same
        /// point.
        /// </summary>
        private Matrix _oritinalTransformation;

        public ViewportIndependentInteractiveOperationElement(DataObject model, DesignerServices services,
            InteractiveOperationHelper helper, ICollection<DataObject> participantElements, bool preserveProportionsAlways = false)
            : base(model, services, helper, participantElements, preserveProportionsAlways)
        {
            _oritinalTransformation = services.LayerServices.InputToModelViewCanvasTransformation;
        }

        public void CalculateDeltas(out int dx, out int dy)
        {
            var transformedStart = this.Helper.MouseMoveOperationHelper.StartPoint;
            var inputDisplacement = new Point(transformedStart.X + this.Helper.Dx, this.Helper.MouseMoveOperationHelper.StartPoint.Y + this.Helper.Dy);

            var zoomedInputDisplacement = this.Services.LayerServices.InputToModelViewCanvasTransformation.Transform(inputDisplacement);
            var normalDisplacement = _oritinalTransformation.Transform(inputDisplacement);

            // Deltas are scaled by the inverse zoom, then corrected by how far the two
            // transformations place the current point apart. Zoom 50 gives factor 2: Dx 15 becomes
            // 30, and X values of 130 and 110 give dx 30 - 20 = 10.
            var inverseZoomFactor = 100 / this.Services.ViewportServices.Zoom;
            dx = (int)((this.Helper.Dx * inverseZoomFactor) -
                       (normalDisplacement.X - zoomedInputDisplacement.X));
            dy = (int)((this.Helper.Dy * inverseZoomFactor) -
                       (normalDisplacement.Y - zoomedInputDisplacement.Y));
        }
    }
}
