/*
 * Captures the input-to-canvas transformation at construction so that drag deltas can later be
 * expressed in model units, whatever the zoom. CalculateDeltas scales the helper's Dx/Dy by 100 /
 * Zoom, then removes the drift between the captured transformation and the current one at the
 * drag's end point.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Tasks
{
	public class ViewportIndependentInteractiveOperationElement : InteractiveOperationElement
	{
		private Matrix _oritinalTransformation;

		public ViewportIndependentInteractiveOperationElement(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements, bool preserveProportionsAlways = false, System.Func<DataObject, Bounds> getBounds = null)
			: base(model, services, helper, participantElements, preserveProportionsAlways, getBounds)
		{
			this._oritinalTransformation = services.LayerServices.InputToModelViewCanvasTransformation;
		}

		/// <summary>
		/// Example: at Zoom 200 with Dx 40 and an unchanged transformation, dx is 20. Results are
		/// truncated toward zero by the int cast.
		/// </summary>
		public void CalculateDeltas(out int dx, out int dy)
		{
			Point startPoint = Helper.MouseMoveOperationHelper.StartPoint;
			Point point = new Point(startPoint.X + (double)Helper.Dx, Helper.MouseMoveOperationHelper.StartPoint.Y + (double)Helper.Dy);
			Point point2 = base.Services.LayerServices.InputToModelViewCanvasTransformation.Transform(point);
			Point point3 = this._oritinalTransformation.Transform(point);
			double num = 100.0 / base.Services.ViewportServices.Zoom;
			dx = (int)((double)Helper.Dx * num - (point3.X - point2.X));
			dy = (int)((double)Helper.Dy * num - (point3.Y - point2.Y));
		}
	}
}
