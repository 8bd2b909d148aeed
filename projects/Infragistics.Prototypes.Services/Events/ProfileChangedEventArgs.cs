/*
 * Event arguments that carry a single Profile, fixed at construction and exposed to handlers
 * through a read-only property.
 */
using System;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Events
{
    public class ProfileChangedEventArgs : EventArgs
    {
        private readonly Profile _profile;

        public ProfileChangedEventArgs(Profile profile)
        {
            _profile = profile;
        }

        public Profile Profile
        {
            get { return _profile; }
        }
    }
}
