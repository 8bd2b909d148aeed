/*
 * Supplies one property editor adorner, created on first use, and keeps it positioned relative to
 * other adorners that register with this provider. Activate clears the provider's adorner list,
 * configures the editor for the given model and visual, and adds it back. Deactivate runs the base
 * logic and then empties the list. A registered adorner's size changes make the editor recompute
 * its position. When the editor is dismissed, focus goes back to the input services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Presentation;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [global::Infragistics.Designers.UsesItemPolicy(typeof(PropertyEditorAdornerPolicy))]
    public class PropertyEditorAdornerProvider : AdornerProvider
    {
        private readonly ViewDesignerServices _services;
        private PropertyEditorAdorner _propertyEditorAdorner;

        /// <summary>
        /// This list instance is passed to the editor's constructor. The add and remove methods
        /// below change its entries.
        /// </summary>
        private readonly List<IAdorner> _adornersToConsiderForPositioning = new List<IAdorner>();

        public PropertyEditorAdornerProvider(ViewDesignerServices services)
        {
            _services = services;
        }

        public global::Infragistics.Prototypes.Documents.Views.Adorners.PropertyEditorAdorner Adorner
        {
            get
            {
                // Lazy creation means the Dismissed handler is attached only once, however often
                // Activate runs.
                if (_propertyEditorAdorner == null)
                {
                    _propertyEditorAdorner = new PropertyEditorAdorner(_services, _adornersToConsiderForPositioning);
                    _propertyEditorAdorner.Dismissed += new EventHandler<EventArgs>(PropertyEditorAdornerDismissed);
                }
                return _propertyEditorAdorner;
            }
        }

        public override void Activate(global::Infragistics.Models.Data.DataObject model, FrameworkElement visual)
        {
            // Clearing first keeps repeated activations from listing the same editor twice.
            Adorners.Clear();
            Adorner.Configure(model, visual);
            Adorners.Add(Adorner);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            Adorners.Clear();
        }

        public void AddAdornerToConsiderForPositioning(BaseControlAdorner adorner)
        {
            // The adorner serves both as the list entry and as the element whose SizeChanged is
            // observed.
            AddAdornerToConsiderForPositioning(adorner, adorner);
        }

        public void AddAdornerToConsiderForPositioning(BaseUserControlAdorner adorner)
        {
            AddAdornerToConsiderForPositioning(adorner, adorner);
        }

        private void AddAdornerToConsiderForPositioning(IAdorner adorner, FrameworkElement element)
        {
            // Duplicates are ignored so SizeChanged is never subscribed twice for one adorner.
            if (_adornersToConsiderForPositioning.Contains(adorner))
                return;

            _adornersToConsiderForPositioning.Add(adorner);
            element.SizeChanged += new SizeChangedEventHandler(DependentAdornerSizeChanged);
            // Reading Adorner here creates the editor if it does not exist yet.
            Adorner.UpdatePosition(false, false);
        }

        public void RemoveAdornerToConsiderForPositioning(BaseControlAdorner adorner)
        {
            RemoveAdornerToConsiderForPositioning(adorner, adorner);
        }

        public void RemoveAdornerToConsiderForPositioning(BaseUserControlAdorner adorner)
        {
            RemoveAdornerToConsiderForPositioning(adorner, adorner);
        }

        private void RemoveAdornerToConsiderForPositioning(IAdorner adorner, FrameworkElement element)
        {
            // There is no guard here, so an adorner that was never added leaves both the list and
            // the subscription unchanged. The editor is not repositioned after removal.
            _adornersToConsiderForPositioning.Remove(adorner);
            element.SizeChanged -= new SizeChangedEventHandler(DependentAdornerSizeChanged);
        }

        private void DependentAdornerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Adorner.UpdatePosition(false, false);
        }

        private void PropertyEditorAdornerDismissed(object sender, EventArgs e)
        {
            _services.InputServices.SetFocus();
        }
    }
}
