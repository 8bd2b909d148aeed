/*
 * Thin wrapper over two highlight policies, one for ordinary highlights and one for invalid
 * controls. Each of the three highlight methods returns early for a Layer, so a layer never
 * reaches either policy. The stop methods pass straight through with no such check.
 */
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class HighlightServices
    {
        private readonly HighlightedElementPolicy _highlightedElementPolicy;
        private readonly InvalidControlHighlightedElementPolicy _invalidControlHighlightedElementPolicy;

        public HighlightServices(HighlightedElementPolicy highlightedElementPolicy, InvalidControlHighlightedElementPolicy invalidControlHighlightedElementPolicy)
        {
            _highlightedElementPolicy = highlightedElementPolicy;
            _invalidControlHighlightedElementPolicy = invalidControlHighlightedElementPolicy;
        }

        /// <summary>
        /// Goes through the policy's ActivateOnly, whereas HighlightControl below uses Activate on
        /// the same policy.
        /// </summary>
        public void HighlightOnlyItem(DataObject item)
        {
            // Layers are excluded from highlighting, so the call ends before the policy is
            // touched.
            if (item is Layer)
            {
                return;
            }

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
            _invalidControlHighlightedElementPolicy.ActivateOnItem(item);
        }

        /// <summary>
        /// Takes no item: the invalid-control policy is told to drop whichever item it currently
        /// holds.
        /// </summary>
        public void StopHighlightingInvalidControl()
        {
            _invalidControlHighlightedElementPolicy.DeactivateCurrentItem();
        }

        public void StopHighlightingControl(DataObject item)
        {
            _highlightedElementPolicy.Deactivate(item);
        }

        /// <summary>
        /// Clears every ordinary highlight at once; the invalid-control highlight is left as it is.
        /// </summary>
        public void StopHighlighting()
        {
            _highlightedElementPolicy.DeactivateAll();
        }
    }
}
