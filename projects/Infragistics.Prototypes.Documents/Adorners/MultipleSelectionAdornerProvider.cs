/*
 * Supplies one selection adorner that is built in the constructor and reused on every activation.
 * Activate ignores the model and visual it receives. It configures the adorner against the
 * designer's model target root and that root's visual, then makes the adorner the provider's only
 * entry. The adorner takes its bounds from the selection services, so the root serves only as its
 * configured target.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Provides the selection adorner for single or multiple component selection
    /// </summary>
    [Designers.UsesItemPolicy(typeof(Policies.MultipleSelectionPolicy))]
    public class MultipleSelectionAdornerProvider : Designers.Features.AdornerProvider
    {
        #region Members
        private readonly MultipleSelectionAdorner _multipleSelectionAdorner;
        private readonly DesignerServices _services;
        #endregion Members

        #region Properties
        public MultipleSelectionAdorner MultipleSelectionAdorner
        {
            get { return _multipleSelectionAdorner; }
        }
        #endregion Properties

        #region IAdornerProvider
        public override void Activate(Models.Data.DataObject model, FrameworkElement visual)
        {
            _multipleSelectionAdorner.Configure(_services.ModelTargetRoot,
                (FrameworkElement)_services.ToVisual(_services.ModelTargetRoot));
            // Clearing before adding keeps exactly one entry in the list across repeated
            // activations.
            Adorners.Clear();
            Adorners.Add(_multipleSelectionAdorner);
        }
        #endregion IAdornerProvider

        #region Constructors
        public MultipleSelectionAdornerProvider(DesignerServices services)
        {
            _services = services;
            // The adorner gets the same services instance that Activate later reads the model
            // target root from.
            _multipleSelectionAdorner = new MultipleSelectionAdorner(services);
        }
        #endregion Constructors
    }
}
