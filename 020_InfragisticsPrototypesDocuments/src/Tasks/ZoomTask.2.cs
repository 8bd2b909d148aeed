/*
 * Zooms and recenters the viewport from the mouse wheel and from keyboard shortcuts. Ctrl+1
 * recenters on the content and resets the zoom to 100. Ctrl or Apple with plus or minus steps the
 * zoom by 20. Wheel zooming shifts the viewport center afterward so the point under the cursor
 * stays in place.
 */
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Tasks
{
    public class ZoomTask : BaseTask
    {
        public static readonly Infragistics.Designers.Tools.ToolCommand WheelZoomPanCommand = new Infragistics.Designers.Tools.ToolCommand("WheelZoomPan");

        private const int KeyboardZoomDelta = 20;

        private readonly DesignerServices _services;


        private static readonly Infragistics.Designers.Tools.InputBinding _WheelZoomCommandInput
            = new Infragistics.Designers.Tools.InputBinding(WheelZoomPanCommand,
               new Infragistics.Designers.Input.MouseGesture(Infragistics.Designers.Input.GestureAction.MouseWheel));



        public ZoomTask(DesignerServices services)
        {
            _services = services;

            // The wheel binding is added directly instead of through SubscribeAndActivate, so it
            // uses the ToolCommandBinding constructor with its third argument set to true.
            InputBindings.Add(_WheelZoomCommandInput);
            ToolCommandBindings.Add(new Infragistics.Designers.Tools.ToolCommandBinding(WheelZoomPanCommand, Zoom, true));

            // Zoom commands
            SubscribeAndActivate(Key.D1, ModifierKeys.Control, Zoom100);
            SubscribeAndActivate(Key.Add, ModifierKeys.Control, ZoomIn);
            SubscribeAndActivate(Key.Add, ModifierKeys.Apple, ZoomIn);
            SubscribeAndActivate(Key.Subtract, ModifierKeys.Control, ZoomOut);
            SubscribeAndActivate(Key.Subtract, ModifierKeys.Apple, ZoomOut);
        }

        public void Zoom100()
        {
            Rect contentBounds = this._services.GetContentViewportBounds();
            // The center is set before the zoom, so the zoom change is applied around the
            // content's midpoint.
            this._services.ViewportServices.ViewportCenter = new Point(contentBounds.X + contentBounds.Width / 2, (contentBounds.Y + contentBounds.Height / 2));
            this._services.ViewportServices.Zoom = 100; // Setting 100d value
        }

        public void ZoomIn()
        {
            // Each keystroke changes Zoom by exactly 20. This method applies no bounds of its own.
            _services.ViewportServices.Zoom += KeyboardZoomDelta;
        }

        public void ZoomOut()
        {
            _services.ViewportServices.Zoom -= KeyboardZoomDelta;
        }

        virtual protected void Zoom(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs args)
        {
            var mouseGesture = (Designers.Input.MouseWheelGesture)((Designers.Input.GestureData)args.Parameter).InputGesture;

            // Zoom rises by ten times the wheel delta. For example, a delta of 3 adds 30, and a
            // negative delta zooms out.
            ZoomBy(mouseGesture.Delta * 10, mouseGesture.MousePosition);
        }

        /// <summary>
        /// Records where onPoint falls in model-view coordinates, changes the zoom, and measures
        /// again. If that position moved from (500, 300) to (520, 310), the center is shifted by
        /// (-20, -10), which moves the view back so the same content sits under the cursor.
        /// </summary>
        private void ZoomBy(double percentage, Point onPoint)
        {
            var canvasTransform = _services.LayerServices.ElementToModelViewTransformation(Application.Current.RootVisual);

            Point adornerLayerPositionForRootVisual = canvasTransform.Transform(onPoint);

            _services.ViewportServices.Zoom += percentage;

            Point adornerLayerPositionAfterZoom = _services.LayerServices.ElementToModelViewTransformation(Application.Current.RootVisual).Transform(onPoint);

            double dx = adornerLayerPositionAfterZoom.X - adornerLayerPositionForRootVisual.X;
            double dy = adornerLayerPositionAfterZoom.Y - adornerLayerPositionForRootVisual.Y;

            Point currentViewportCenter = _services.ViewportServices.ViewportCenter;

            _services.ViewportServices.ViewportCenter = new Point(currentViewportCenter.X - dx, currentViewportCenter.Y - dy);
        }

        private void ZoomIn(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs args)
        {
            ZoomIn();
        }

        private void ZoomOut(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs args)
        {
            ZoomOut();
        }

        private void Zoom100(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs e)
        {
            this.Zoom100();
        }
    }
}
