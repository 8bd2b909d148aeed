/*
 * Immutable pair passed to hotspot handlers: the original mouse button event, and whether the
 * pointer hit that handler (true) or missed it (false).
 */
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class HotspotEventArgs
    {
        private readonly MouseButtonEventArgs _mouseEventArgs;
        private readonly bool _wasHit;

        public HotspotEventArgs(MouseButtonEventArgs mouseEventArgs, bool wasHit)
        {
            _mouseEventArgs = mouseEventArgs;
            _wasHit = wasHit;
        }

        public MouseButtonEventArgs MouseEventArgs
        {
            get { return _mouseEventArgs; }
        }

        public bool WasHit
        {
            get { return _wasHit; }
        }
    }
}
