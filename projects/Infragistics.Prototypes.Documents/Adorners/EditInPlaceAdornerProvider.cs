/*
 * Keeps a single EditInPlaceAdorner that is created on first activation and reused for every item.
 * TurnOnFor records the cell and asks the policy to move to the given model. Activate configures
 * the adorner with the cell stored most recently and makes it the only adorner. ForceEdit and the
 * EditionStarted event forward to that adorner.
 */
using System;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Adorners
{
    [UsesItemPolicy(typeof(NewEditInPlacePolicy))]
    public class EditInPlaceAdornerProvider : AdornerProvider
    {
        private readonly NewEditInPlacePolicy _policy;
        private readonly DesignerServices _services;
        private EditInPlaceAdorner _editInPlaceAdorner;
        private ICell _cell;

        public EditInPlaceAdornerProvider(DesignerServices services, NewEditInPlacePolicy policy)
        {
            _services = services;
            _policy = policy;
        }

        public void TurnOnFor(DataObject model, ICell cell)
        {
            // The current item is released before _cell is replaced, so its deactivation does not
            // see the new cell.
            _policy.DeactivateCurrentItem();
            _cell = cell;
            _policy.ActivateOnItem(model);
        }

        public void TurnOff()
        {
            _policy.DeactivateCurrentItem();
        }

        /// <summary>
        /// Does nothing unless the policy currently has an active item.
        /// </summary>
        public void ForceEdit()
        {
            if (_policy.HasActiveItems)
            {
                _editInPlaceAdorner.StartEditCurrentValue();
            }
        }

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            // Clearing first leaves exactly one adorner in the list.
            Adorners.Clear();
            if (_editInPlaceAdorner == null)
            {
                _editInPlaceAdorner = CreateAdorner();
            }
            _editInPlaceAdorner.Configure(model, visual, _cell);
            Adorners.Add(_editInPlaceAdorner);
        }

        public override void Deactivate()
        {
            _editInPlaceAdorner.Deactivate();
            base.Deactivate();
        }

        protected virtual EditInPlaceAdorner CreateAdorner()
        {
            return new EditInPlaceAdorner(_services);
        }

        /// <summary>
        /// Handlers attach to the adorner directly, so subscribing requires Activate to have
        /// created it.
        /// </summary>
        public event EventHandler EditionStarted
        {
            add { _editInPlaceAdorner.EditionStarted += value; }
            remove { _editInPlaceAdorner.EditionStarted -= value; }
        }
    }
}
