/*
 * Active while the selection services report a non-null sub-selection and inactive otherwise,
 * re-evaluated on every SubSelectionChanged between activation and deactivation.
 */
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using System;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{

    public class ContentItemSelectionPolicy : ModelRootBasedPolicy
    {
        private readonly ViewDesignerServices _services;

        public ContentItemSelectionPolicy(ViewDesignerServices services) : base(services)
        {
            _services = services;
        }

        /// <summary>
        /// Unlike the other overrides here, this one receives the container services and passes
        /// them on to the base.
        /// </summary>
        protected override void OnActivated(Designers.Services.IContainerServices container)
        {
            base.OnActivated(container);
            _services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;
            // Evaluates right away, so a sub-selection that existed before activation is reflected
            // without waiting for an event.
            UpdatePolicyState(_services.SelectionServices.SubSelection != null);
        }

        protected override void OnDeactivated()
        {
            _services.SelectionServices.SubSelectionChanged -= OnSubSelectionChanged;
            base.OnDeactivated();
        }

        private void OnSubSelectionChanged(object sender, EventArgs e)
        {
            UpdatePolicyState(_services.SelectionServices.SubSelection != null);
        }
    }
}
