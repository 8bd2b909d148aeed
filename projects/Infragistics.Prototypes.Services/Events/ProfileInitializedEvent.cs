/*
 * MEF-exported composite event whose arguments extend ProfileChangedEventArgs, passing the profile
 * to the base and also keeping it in a field.
 */
using System;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System.ComponentModel.Composition;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(ProfileInitializedEvent))]
    public class ProfileInitializedEvent : CompositePresentationEvent<ProfileInitializedEventArgs>
    {
    }

    public class ProfileInitializedEventArgs : ProfileChangedEventArgs
    {
        private readonly Profile _profile;

        public ProfileInitializedEventArgs(Profile profile)
            : base(profile)
        {
            _profile = profile;
        }

        /// <summary>
        /// Returns the constructor's profile; being declared new rather than override, it applies
        /// only when the instance is reached as ProfileInitializedEventArgs.
        /// </summary>
        public new Profile Profile
        {
            get
            {
                return _profile;
            }
        }
    }
}
