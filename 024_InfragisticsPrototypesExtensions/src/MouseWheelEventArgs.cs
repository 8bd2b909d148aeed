/*
 * Carries a wheel delta and a pointer position to event handlers, with a Handled flag that any
 * handler can set.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Extensions
{
    public class MouseWheelEventArgs : EventArgs
    {
        private readonly double _delta;


        /// <summary>
        /// Without a position, Position is the default Point, (0,0).
        /// </summary>
        public MouseWheelEventArgs(double delta) : this(delta, new Point()) {}

        public MouseWheelEventArgs(double delta, Point position)
        {
            _delta = delta;
            _position = position;
        }

        public double Delta
        {
            get { return _delta; }
        }

        private Point _position;

        public Point Position
        {
            get { return _position; }
            // Only code in this assembly can move the position after construction; Delta stays
            // fixed.
            internal set { _position = value; }
        }

        public bool Handled { get; set; }
    }
}
