/*
 * MEF-exported composite event whose payload holds two flags, Required and Completed, which
 * publishers and handlers may both read and set.
 */
using System;
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(AnonymousFeedbackAgreementEvent))]
    public class AnonymousFeedbackAgreementEvent : CompositePresentationEvent<AnonymousFeedbackAgreementEventArgs>
    {
    }

    public class AnonymousFeedbackAgreementEventArgs : EventArgs
    {
        public bool Required { get; set; }

        public bool Completed { get; set; }
    }
}
