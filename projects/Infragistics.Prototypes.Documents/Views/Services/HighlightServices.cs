/*
 * Forwards highlight requests for data objects to two adorner policies, one for ordinary
 * highlights and one for invalid controls. Layer objects are never highlighted, while the stop
 * methods pass any item through unfiltered.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class HighlightServices
    {
        private readonly HighlightedElementPolicy _highlightedElementPolicy;
        private readonly InvalidControlHighlightedElementPolicy _invalidControlHighlightedElementPolicy;

        public HighlightServices(
            HighlightedElementPolicy highlightedElementPolicy,
            InvalidControlHighlightedElementPolicy invalidControlHighlightedElementPolicy)
        {
            _highlightedElementPolicy = highlightedElementPolicy;
            _invalidControlHighlightedElementPolicy = invalidControlHighlightedElementPolicy;
        }


        public void HighlightOnlyItem(DataObject item)
        {
            if (item is Layer)
            {
                return;
            }

            // Uses ActivateOnly, unlike HighlightControl, which calls Activate on the same policy.
            _highlightedElementPolicy.ActivateOnly(item);
        }

        public void HighlightControl(DataObject item)
        {
            if (item is Layer)
            {
                return;
            }

            _highlightedElementPolicy.Activate(item);
        }

        public void HighlightInvalidControl(DataObject item)
        {
            if (item is Layer)
            {
                return;
            }

            // The invalid-control policy works on one current item, which
            // StopHighlightingInvalidControl clears without needing the item.
            _invalidControlHighlightedElementPolicy.ActivateOnItem(item);
        }

        public void StopHighlightingInvalidControl()
        {
            _invalidControlHighlightedElementPolicy.DeactivateCurrentItem();
        }

        public void StopHighlightingControl(DataObject item)
        {
            _highlightedElementPolicy.Deactivate(item);
        }

        public void StopHighlighting()
        {
            // Clears ordinary highlights only; the invalid-control highlight is left to
            // StopHighlightingInvalidControl.
            _highlightedElementPolicy.DeactivateAll();
        }
    }
}
