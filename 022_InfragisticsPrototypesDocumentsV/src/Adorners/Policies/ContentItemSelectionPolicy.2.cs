/*
 * Keeps this model-root-based policy active exactly while the selection services report a non-null
 * sub-selection. The state is checked once on activation and again on every SubSelectionChanged
 * event. All activation state handling is done by UpdatePolicyState in the base class.
 */
using System;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Models.Data;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ContentItemSelectionPolicy : ModelRootBasedPolicy
    {
        private readonly ViewDesignerServices _services;
        
    	public ContentItemSelectionPolicy(ViewDesignerServices services)
			: base(services)
		{
            _services = services;
        }

		protected override void OnActivated(IContainerServices container)
		{
			base.OnActivated(container);
            _services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;
            // Checking right away picks up a sub-selection that already exists, without waiting
            // for the next change event.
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
