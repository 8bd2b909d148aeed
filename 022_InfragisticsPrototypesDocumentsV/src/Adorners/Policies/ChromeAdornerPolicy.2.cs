/*
 * Turns this model-root-based policy on once, after the designer services report they are
 * initialized. Nothing happens if Features says chromes are unsupported or if the view is a
 * ScreenPart. This code only ever switches the state on, never off.
 */
using System;

using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Models.Data;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ChromeAdornerPolicy : ModelRootBasedPolicy
    {
        private readonly ViewDesignerServices _services;

        public ChromeAdornerPolicy(ViewDesignerServices services)
            : base(services)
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
            // The handler removes itself on its first run, so later Initialized events do not
            // repeat the update; the removal in OnDeactivated then does nothing.
            _services.Initialized -= ServicesOnInitialized;
            Update();
        }

        private void Update()
        {
            // When this returns early, the policy state is left untouched rather than set to
            // false.
            if (Features.SupportsChromes() == false)
                return;

            if (_services.View is ScreenPart)
                return;

			UpdatePolicyState(true);
		}
	}
}
