/*
 * Adorner provider under the interactive-creation policy that owns one InteractiveCreationAdorner
 * for its lifetime. Activation ignores the model and visual passed in and reconfigures the adorner
 * against the model root and its visual. Deactivation forwards to the adorner, which collapses its
 * rectangle and raises OperationEnded.
 */
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(InteractiveCreationPolicy))]
    public class InteractiveCreationAdornerProvider : AdornerProvider
    {
        private readonly ViewDesignerServices _services;

        public InteractiveCreationAdornerProvider(ViewDesignerServices services)
        {
            _services = services;
            InteractiveCreationAdorner = new InteractiveCreationAdorner(services);
        }

        public InteractiveCreationAdorner InteractiveCreationAdorner { get; private set; }

        public override void Activate(DataObject model, System.Windows.FrameworkElement visual)
        {
            // Clearing first makes the single adorner the only entry and keeps repeated
            // activations from adding it twice.
            Adorners.Clear();
            InteractiveCreationAdorner.Configure(_services.ModelRoot, _services.ToVisual(_services.ModelRoot));
            Adorners.Add(InteractiveCreationAdorner);
        }

        public override void Deactivate()
        {
            InteractiveCreationAdorner.Deactivate();
        }
    }
}
