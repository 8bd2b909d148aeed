/*
 * Carries a wheel delta that is fixed at construction, a position that only this assembly can
 * change after creation, and a Handled flag that listeners may set.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Extensions
{
    public class MouseWheelEventArgs : EventArgs
    {
        private readonly double _delta;
        private Point _position;

        /// <summary>
        /// Without a position the event reports the default Point, (0, 0).
        /// </summary>
        public MouseWheelEventArgs(double delta)
            : this(delta, new Point())
        {
                
        }

        public MouseWheelEventArgs(double delta, Point position)
        {
            _delta = delta;
            _position = position;
        }

        public double Delta { get { return _delta; } }
        public Point Position { get { return _position; } internal set { _position = value; } }
        public bool Handled { get; set; }
    }
}
