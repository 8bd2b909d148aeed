/*
 * MEF-exported composite event whose payload holds two settable flags, Required and Completed,
 * that publishers and handlers may read or change.
 */
using System;
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    public class FirstTimeIntroEventArgs : EventArgs
    {
        public bool Required { get; set; }

        public bool Completed { get;  set; }
    }

    [Export(typeof(FirstTimeIntroEvent))]
    public class FirstTimeIntroEvent : CompositePresentationEvent<FirstTimeIntroEventArgs>
    {
    }
}
