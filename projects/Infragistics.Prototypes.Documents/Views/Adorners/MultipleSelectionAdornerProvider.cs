/*
 * Adorner provider under the multiple-selection policy that builds one MultipleSelectionAdorner in
 * its constructor and reuses it. Each activation ignores the model and visual passed in,
 * reconfigures the adorner against the model root and its visual, and replaces the adorner list
 * with that single adorner.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(MultipleSelectionPolicy))]
    public class MultipleSelectionAdornerProvider : AdornerProvider
    {
        private readonly MultipleSelectionAdorner _multipleSelectionAdorner;
        private readonly DesignerServices _services;

        public MultipleSelectionAdornerProvider(DesignerServices services)
        {
            _services = services;

            _multipleSelectionAdorner = new MultipleSelectionAdorner(services);
        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            Adorners.Clear();
            _multipleSelectionAdorner.Configure(_services.ModelRoot, _services.ToVisual(_services.ModelRoot));
            Adorners.Add(_multipleSelectionAdorner);
        }
    }
}
