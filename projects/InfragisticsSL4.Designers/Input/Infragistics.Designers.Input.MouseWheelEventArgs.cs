using System;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// Provides data for mouse wheel events.
    /// </summary>
    public class MouseWheelEventArgs : EventArgs
    {
        private readonly double _delta;

        /// <summary>
        /// Creates new instance of this type.
        /// </summary>
        /// <param name="delta">The mouse wheel turn amount.</param>
        public MouseWheelEventArgs(double delta)
        {
            _delta = delta;
        }

        /// <summary>
        /// Gets the mouse wheel turn amount.
        /// </summary>
        public double Delta
        {
            get { return _delta; }
        }

        /// <summary>
        /// Gets or sets whether the event was already handled. If set to <b>true</b>, it signals that <b>MouseWheel</b> event handling is no longer necessary.
        /// </summary>
        public bool Handled { get; set; }
    }
}
