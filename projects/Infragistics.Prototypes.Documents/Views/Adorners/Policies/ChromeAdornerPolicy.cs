/*
 * Turns itself on or off once, when the designer services finish initializing. It is active when
 * chromes are supported and the view is not a ScreenPart, and it applies that state through the
 * base class's UpdatePolicyState.
 */
using System;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ChromeAdornerPolicy : ModelRootBasedPolicy
    {
        private readonly ViewDesignerServices _services;

        public ChromeAdornerPolicy(ViewDesignerServices services) : base(services)
        {
            _services = services;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            _services.Initialized += ServicesOnInitialized;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _services.Initialized -= ServicesOnInitialized;
        }

        private void ServicesOnInitialized(object sender, EventArgs eventArgs)
        {
            // Unsubscribes first, so the check runs at most once per activation and is not
            // repeated on later Initialized events.
            _services.Initialized -= ServicesOnInitialized;
            Update();
        }

        private void Update()
        {
            var isActive = Features.SupportsChromes() && !(_services.View is ScreenPart);
            UpdatePolicyState(isActive);
        }

    }
}
