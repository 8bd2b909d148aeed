/*
 * Exception carrying the screen, state id and error text as properties. Its message combines all
 * three, for example screen "Home", state "s1" and error "boom" give "Screen 'Home#s1' error:
 * boom".
 */
using System;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    public class ScreenErrorException : Exception
    {
        private readonly string _screen;
        private readonly string _stateId;
        private readonly string _error;

        public ScreenErrorException(string screen, string stateId, string error) : base(string.Format("Screen '{0}#{1}' error: {2}", screen, stateId, error))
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
