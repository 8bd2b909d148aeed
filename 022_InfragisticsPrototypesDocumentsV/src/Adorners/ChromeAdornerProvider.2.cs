/*
 * Supplies one ChromeAdorner per provider: it is created on the first activation and reused after
 * that. Activate configures it for the given model and visual and makes it the only adorner in the
 * list, and Deactivate empties the list before base deactivation.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(ChromeAdornerPolicy))]
    public class ChromeAdornerProvider : AdornerProvider
    {
        private readonly ViewDesignerServices _services;
        private readonly ViewportPropertiesViewModel _viewportProperties;
        private ChromeAdorner _adorner;

        public ChromeAdornerProvider(ViewDesignerServices services, ViewportPropertiesViewModel viewportProperties)
        {
            _services = services;
            _viewportProperties = viewportProperties;
        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            if (_adorner == null)
            {
                _adorner = new ChromeAdorner(_services, _viewportProperties);
            }
            _adorner.Configure(model, visual);

            // Clearing before the add keeps repeated activations from listing the same adorner
            // twice.
            Adorners.Clear();
            Adorners.Add(_adorner);
        }

        public override void Deactivate()
        {
            Adorners.Clear();

            base.Deactivate();
        }
    }
}
