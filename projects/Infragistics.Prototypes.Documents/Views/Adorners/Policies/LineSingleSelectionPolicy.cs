/*
 * Single-selection policy whose active item is the one selected polyline, provided it is enabled
 * and edited as a line. It watches the selection, attaching a property-change handler to each
 * added polyline and detaching it from each removed one. When a watched polyline's type property
 * changes, the active item is re-evaluated, so switching into or out of line editing updates the
 * policy.
 */
using System.Linq;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class LineSingleSelectionPolicy : SingleSelectionPolicy<Polyline>
    {
        public LineSingleSelectionPolicy(DesignerServices services)
            : base(services)
        {
            // Subscribed in the constructor rather than on activation, so polylines are tracked
            // from construction onward.
            Services.SelectionServices.SelectionChanged += SelectionChanged;
        }

        protected override Polyline GetSelected()
        {
            if (Services.SelectionServices.Selection.Count == 1)
            {
                var selectedItem = Services.SelectionServices.Selection.First() as Polyline;

                if (selectedItem == null || !IsEnabled(selectedItem) || !selectedItem.IsEditedAsLine())
                {
                    return null;
                }

                return selectedItem;
            }

            return null;
        }

        private void SelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            foreach (var item in e.RemovedItems.OfType<Polyline>())
            {
                item.PropertyChanged -= OnPropertyChanged;
            }

            foreach (var item in e.AddedItems.OfType<Polyline>())
            {
                item.PropertyChanged += OnPropertyChanged;
            }
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Properties are matched by name, and any other property change is ignored.
            if (e.Property.Name == Polyline.TypeProperty.Name)
            {
                UpdateActiveItem();
            }
        }
    }
}
