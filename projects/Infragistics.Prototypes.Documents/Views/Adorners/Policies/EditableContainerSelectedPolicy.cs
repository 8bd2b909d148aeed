/*
 * Policies that follow the single selection and also react to sub-selection changes.
 * SingleSelectionOrSubSelectionPolicy adds a SubSelectionChanged listener for as long as it is
 * active and calls UpdateActiveItem on each change. EditableContainerSelectedPolicy chooses as its
 * item the selected or sub-selected object whose IRootContainer adapter has a non-empty selection
 * tooltip.
 */
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class SingleSelectionOrSubSelectionPolicy<T> : SingleSelectionPolicy<T> where T:DataObject
    {
        public SingleSelectionOrSubSelectionPolicy(ViewDesignerServices services) : base(services)
        {
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Subscribing on activation and unsubscribing on deactivation keeps the handler
            // attached only while the policy is active.
            Services.SelectionServices.SubSelectionChanged += SubSelectionChanged;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            Services.SelectionServices.SubSelectionChanged -= SubSelectionChanged;
        }

        private void SubSelectionChanged(object sender, Documents.Services.SubSelectionChangedEventArgs subSelectionChangedEventArgs)
        {
            UpdateActiveItem();
        }
    }

    public class EditableContainerSelectedPolicy : SingleSelectionOrSubSelectionPolicy<DataObject>
    {

        public EditableContainerSelectedPolicy(ViewDesignerServices services) : base(services)
        {
        }

        /// <summary>
        /// Works only with exactly one selected item. The primary selection wins if it qualifies;
        /// otherwise the sub-selection is tried. Returns null when neither qualifies or when the
        /// selection holds zero items or more than one.
        /// </summary>
        protected override DataObject GetSelected()
        {
            if (Services.SelectionServices.Selection.Count == 1)
            {
                var primarySelection = Services.SelectionServices.Selection.First();
                if (ShouldDisplayTooltip(primarySelection))
                {
                    return primarySelection;
                }

                if (Services.SelectionServices.SubSelection != null)
                {
                    var subselection = Services.SelectionServices.SubSelection;
                    if (ShouldDisplayTooltip(subselection))
                    {
                        return subselection;
                    }
                }
            }
            return null;
        }

        private bool ShouldDisplayTooltip(DataObject selected)
        {
            var rootContainer = Services.AdapterService.Get<IRootContainer>(selected);
            // An object with no IRootContainer adapter, or one whose tooltip is null or empty,
            // does not qualify.
            return rootContainer != null && !string.IsNullOrEmpty(rootContainer.SelectionTooltip);
        }
    }
}
