/*
 * Carries a failed screen's name, its state id and an error text to ScreenError and PlayerError
 * subscribers. For a "previewFailed" message the error text is empty.
 */
using System;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    public class ScreenErrorEventArgs : EventArgs
    {
        private readonly string _screen;
        private readonly string _stateId;
        private readonly string _error;

        public ScreenErrorEventArgs(string screen, string stateId, string error)
        {
            _screen = screen;
            _stateId = stateId;
            _error = error;
        }

        public string Screen => _screen;
        public string StateId => _stateId;
        public string Error => _error;
    }
}
