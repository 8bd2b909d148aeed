/*
 * Shows a single reused EditorCanvasAdorner on one item at a time, driven through the injected
 * EditorCanvasAdornerPolicy. TurnOnFor moves the policy's active item to a new element, and
 * TurnOff clears it and empties the adorner's children. Activate reuses the same adorner instance
 * and reconfigures it for the new model.
 */
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Adorners
{
    [UsesItemPolicy(typeof(EditorCanvasAdornerPolicy))]
    public class EditorCanvasAdornerProvider : AdornerProvider
    {
        private readonly EditorCanvasAdornerPolicy _policy;
        private EditorCanvasAdorner _adorner;
        public EditorCanvasAdornerProvider(EditorCanvasAdornerPolicy policy)
        {
            this._policy = policy;
        }

        public EditorCanvasAdorner Adorner { get { return _adorner; } }

        public void TurnOnFor(DataObject element)
        {
            // Deactivating first means the old item's removal is reported on its own before
            // ActivateOnItem adds the new one. Passing the current item removes it and then adds
            // it again.
            _policy.DeactivateCurrentItem();
            _policy.ActivateOnItem(element);
        }

        public void TurnOff()
        {
            _policy.DeactivateCurrentItem();
            if (_adorner != null)
            {
                _adorner.Children.Clear();
            }

        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            // Clearing before the add leaves the reused adorner as the collection's only entry,
            // however often Activate runs.
            Adorners.Clear();
            if (_adorner == null)
            {
                _adorner = CreateAdorner();
               
            }

            _adorner.Configure(model, visual);
            Adorners.Add(_adorner);
        }

        protected EditorCanvasAdorner CreateAdorner()
        {
            return new EditorCanvasAdorner();
        }
    }
}
