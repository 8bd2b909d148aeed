using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Shows the direct-manipulation adorner (cell navigation, insertion and swapping) over the
    /// control whose cell manager is turned on; one adorner is reused for every activation.
    /// </summary>
    [UsesItemPolicy(typeof(DirectManipulationPolicy))]
    public class DirectManipulationAdornerProvider : AdornerProvider
    {
        private readonly DesignerServices _services;
        private readonly DirectManipulationPolicy _policy;
        private readonly EditInPlaceAdornerProvider _editInPlaceProvider;
        private DirectManipulationAdorner _adorner;
        private ICellManager _cellManager;

        public DirectManipulationAdornerProvider(DesignerServices services, DirectManipulationPolicy policy, EditInPlaceAdornerProvider editInPlaceProvider)
        {
            _services = services;
            _policy = policy;
            _editInPlaceProvider = editInPlaceProvider;
        }

        /// <summary>The manager is stored before activation, because the adorner reads it when activated.</summary>
        public void TurnOnFor(ICellManager manager)
        {
            _policy.DeactivateCurrentItem();
            _cellManager = manager;
            _policy.ActivateOnItem(manager.Control);
        }

        /// <summary>Returns whether the adorner was on.</summary>
        public bool TurnOff()
        {
            bool wasOn = _policy.HasActiveItems;
            _policy.DeactivateCurrentItem();
            _cellManager = null;
            return wasOn;
        }

        /// <summary>Starts editing the current cell in place.</summary>
        public void ForceEdit()
        {
            _editInPlaceProvider.ForceEdit();
        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            Adorners.Clear();
            if (_adorner == null)
                _adorner = new DirectManipulationAdorner(_services, _editInPlaceProvider);
            _adorner.Configure(model, visual, _cellManager);
            Adorners.Add(_adorner);
        }
    }
}
