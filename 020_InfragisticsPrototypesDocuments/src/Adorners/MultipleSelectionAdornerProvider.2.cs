/*
 * Supplies the designer with one multiple-selection adorner, built once with the designer services
 * and reused. Each activation points it at the model root and makes it the provider's only
 * adorner. The attribute links this provider to MultipleSelectionPolicy.
 */
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    [UsesItemPolicy( typeof( MultipleSelectionPolicy ) )]
    public class MultipleSelectionAdornerProvider : AdornerProvider
    {
        private readonly MultipleSelectionAdorner _multipleSelectionAdorner;
        private readonly DesignerServices _services;

        public MultipleSelectionAdornerProvider(DesignerServices services)
        {
            _services = services;
            _multipleSelectionAdorner = new MultipleSelectionAdorner(services);
        }

        public MultipleSelectionAdorner MultipleSelectionAdorner
        {
            get
            {
                return _multipleSelectionAdorner;
            }
        }

        public override void Activate( DataObject model, FrameworkElement visual )
        {
            // The model and visual arguments are ignored; the adorner is always set to the model
            // root because it takes its position from the selection bounds.
            _multipleSelectionAdorner.Configure( _services.ModelRoot, _services.ToVisual(_services.ModelRoot) );
            // Clearing first keeps repeated activations from adding the same adorner twice.
            Adorners.Clear();
            Adorners.Add( _multipleSelectionAdorner );
        }
    }
}
