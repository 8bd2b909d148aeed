using System.Windows;

namespace Infragistics.Designers.Input
{
    public class MouseWheelGesture : MouseGesture
    {
        readonly double _delta;
        readonly Point _position;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseWheelGesture" /> class.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="position">The position.</param>
        public MouseWheelGesture(MouseWheelEventArgs args, Point position) : base(GestureAction.WheelTurned, position, position)
        {
            // With null arguments, the delta and the stored position stay at zero and the origin.
            if (args == null) { return; }
            _delta = args.Delta;
            _position = position;
        }

        /// <summary>
        /// The position is fixed at the origin, and args must not be null.
        /// </summary>
        internal MouseWheelGesture(System.Windows.Input.MouseWheelEventArgs args) : base(GestureAction.WheelTurned, new Point(), new Point())
        {
            _delta = args.Delta;
        }

        public double Delta { get { return _delta; } }
    }
}
