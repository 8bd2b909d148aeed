/*
 * Explicit policy that takes a Polyline as its item only while it is not edited as a line, and
 * follows type changes on selected polylines to switch that item on or off. Selection changes move
 * the property-changed handler from removed polylines to added ones. When the Type property
 * changes on the current item, the handler activates or deactivates it through the base class
 * directly, bypassing this class's own filters.
 */
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class PolylineEditionAdornerPolicy :
        ExplicitPolicy
    {
        private readonly DesignerServices _services;

        public PolylineEditionAdornerPolicy(DesignerServices services)
        {
            _services = services;
            // Subscribed in the constructor, so selection tracking runs for the policy's whole
            // lifetime whether or not it is activated.
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }

        public override void ActivateOnItem(DataObject obj)
        {
            var polyline = obj as Polyline;

            if (polyline != null && !polyline.IsEditedAsLine())
            {
                base.ActivateOnItem(obj);
            }
        }

        public override void DeactivateCurrentItem()
        {
            var polyline = PolicyItems.FirstOrDefault() as Polyline;

            // Deactivation is skipped when no item is active, when the item is not a Polyline, or
            // when it is edited as a line; the property handler covers that last case.
            if (HasActiveItems && polyline != null && !polyline.IsEditedAsLine())
            {
                base.DeactivateCurrentItem();
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.RemovedItems.OfType<Polyline>())
            {
                item.PropertyChanged -= this.OnPropertyChanged;
            }

            foreach (var item in e.AddedItems.OfType<Polyline>())
            {
                item.PropertyChanged += this.OnPropertyChanged;
            }
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property.Name == Polyline.TypeProperty.Name)
            {
                var polyline = PolicyItems.FirstOrDefault();

                if (polyline == sender)
                {
                    var polylineShape = polyline as Polyline;

                    if (polylineShape != null && !polylineShape.IsEditedAsLine())
                    {
                        base.ActivateOnItem(polyline);
                    }
                    else
                    {
                        base.DeactivateCurrentItem();
                    }
                }
            }
        }
    }
}
