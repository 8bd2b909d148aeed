/*
 * Event data naming the screen and state id reported by a "previewRendered" message from the page.
 */
using System;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    public class ScreenRenderedEventArgs : EventArgs
    {
        private readonly string _screen;
        private readonly string _stateId;

        public ScreenRenderedEventArgs(string screen, string stateId)
        {
            _screen = screen;
            _stateId = stateId;
        }

        public string Screen => _screen;
        public string StateId => _stateId;
    }
}
