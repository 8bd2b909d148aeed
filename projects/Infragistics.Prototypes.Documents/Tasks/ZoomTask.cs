/*
 * Zooms the design viewport from the mouse wheel and from keyboard shortcuts. The constructor
 * binds a wheel gesture to a tool command and key combinations to handlers. Every path ends by
 * writing Zoom, sometimes together with ViewportCenter, on the stored viewport services. Wheel
 * zoom keeps the point under the cursor fixed, while keyboard zoom steps around the current
 * center.
 */
using System.Windows;
using System.Windows.Input;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.Tasks
{
    public class ZoomTask : BaseTask
    {
        /// <summary>
        /// Raised on any wheel turn through the shared static binding below.
        /// </summary>
        public static readonly ToolCommand WheelZoomPanCommand = new ToolCommand("WheelZoomPan");
        private static readonly InputBinding _WheelZoomCommandInput =
            new InputBinding(WheelZoomPanCommand, new MouseGesture(GestureAction.WheelTurned));
        /// <summary>
        /// Step applied per key press: ZoomIn from 100 gives 120.
        /// </summary>
        private const int KeyboardZoomDelta = 20;

        private readonly DesignerServices _services;

        public ZoomTask(DesignerServices services)
        {
            _services = services;
            InputBindings.Add(_WheelZoomCommandInput);
            ToolCommandBindings.Add(new ToolCommandBinding(WheelZoomPanCommand, Zoom, true));
            // Both the top-row 0 and the numpad 0 reset the zoom; plus and minus accept either
            // Ctrl or the Windows key.
            SubscribeAndActivate(Key.D0, ModifierKeys.Control, Zoom100);
            SubscribeAndActivate(Key.NumPad0, ModifierKeys.Control, Zoom100);
            SubscribeAndActivate(Key.Add, ModifierKeys.Control, ZoomIn);
            SubscribeAndActivate(Key.Add, ModifierKeys.Windows, ZoomIn);
            SubscribeAndActivate(Key.Subtract, ModifierKeys.Control, ZoomOut);
            SubscribeAndActivate(Key.Subtract, ModifierKeys.Windows, ZoomOut);
        }


        /// <summary>
        /// Centers on the middle of the content bounds, so bounds at (0,0) sized 800x600 give
        /// (400,300), then sets Zoom to 100.
        /// </summary>
        public void Zoom100()
        {
            var rect = _services.GetContentViewportBounds();
            _services.ViewportServices.ViewportCenter = new Point(rect.X+rect.Width/2, rect.Y+rect.Height/2);
            _services.ViewportServices.Zoom = 100;
        }

        public void ZoomIn()
        {
            _services.ViewportServices.Zoom = _services.ViewportServices.Zoom+KeyboardZoomDelta;
        }

        public void ZoomOut()
        {
            _services.ViewportServices.Zoom = _services.ViewportServices.Zoom - KeyboardZoomDelta;
        }

        protected virtual void Zoom(object sender, ExecutedToolEventArgs args)
        {

            GestureData gestureData = (GestureData)args.Parameter;
            var gesture = (MouseWheelGesture)gestureData.InputGesture;
            // The sign of Delta decides whether Zoom rises or falls.
            var percentage = gesture.Delta * 10; //Gesture.Delta is a multpler of 120.
            ZoomBy(percentage, gesture.MousePosition);
        }

        /// <summary>
        /// Maps onPoint into model-view space before and after changing Zoom, then moves the center
        /// back by the shift so the content under the cursor stays put; mapping only after the
        /// change would give no shift.
        /// </summary>
        private void ZoomBy(double percentage, Point onPoint)
        {
            var pointInTargetCoordSpace = _services.LayerServices.ElementToModelViewTransformation(Application.Current.RootVisual).Transform(onPoint);
            _services.ViewportServices.Zoom += percentage;

            var newPointInTargetCoordSpace = _services.LayerServices.ElementToModelViewTransformation(Application.Current.RootVisual).Transform(onPoint);
            var deltaX = newPointInTargetCoordSpace.X - pointInTargetCoordSpace.X;
            var deltaY = newPointInTargetCoordSpace.Y - pointInTargetCoordSpace.Y;
            var center = _services.ViewportServices.ViewportCenter;
            _services.ViewportServices.ViewportCenter = new Point(center.X - deltaX, center.Y - deltaY);

        }

        /// <summary>
        /// Adapters from the tool-event signature to the public methods.
        /// </summary>
        private void ZoomIn(object sender, ExecutedToolEventArgs args)
        {
            ZoomIn();
        }

        private void ZoomOut(object sender, ExecutedToolEventArgs args)
        {
            ZoomOut();
        }

        private void Zoom100(object sender, ExecutedToolEventArgs e)
        {
            Zoom100();
        }
    }

}
