/*
 * Tells UpdatePolicyState whether more than one object is selected and checks again on every
 * change to the selection. The handler is subscribed in OnActivated and removed in OnDeactivated,
 * so it only runs between those two calls.
 */
using Infragistics.Designers;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class MultipleSelectionPolicy : ModelRootBasedPolicy
    {
        public MultipleSelectionPolicy(DesignerServices services)
            : base(services)
        {
        }

        protected override void OnActivated()
        {
            this.Services.SelectionServices.SelectionChanged += this.OnSelectionChanged;
        }

        protected override void OnDeactivated()
        {
            this.Services.SelectionServices.SelectionChanged -= this.OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // One selected object gives false and two or more give true.
            this.UpdatePolicyState(this.Services.SelectionServices.Selection.Count > 1);
        }
    }
}
