/*
 * Supplies the adorners for a single selected popover. Activate clears the current list, then
 * configures and adds two adorners: a resizing PopoverAdorner, and a PopoverArrowPlacementAdorner
 * that is given the resizing adorner. Both are created on the first activation and reused on later
 * ones.
 */
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Design.Controls;
using Slider = Infragistics.Prototypes.IOS.Design.Controls.Slider;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    [UsesItemPolicy(typeof(SingleSelectionPolicy<Infragistics.Prototypes.IOS.Model.Popover>))]
    public class PopoverAdornerProvider : AdornerProvider
    {
        #region Constants

        private readonly DesignerServices _services;
        /// <summary>
        /// Created lazily in Activate. It must exist before the arrow placement adorner, which
        /// receives it in its constructor.
        /// </summary>
        private PopoverAdorner _popoverAdorner;
        private PopoverArrowPlacementAdorner _popoverArrowPlacementAdorner;
        #endregion

        #region Constructor

       
        public PopoverAdornerProvider(DesignerServices services)
        {
            _services = services;
        }

        #endregion

        #region Methods

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            // Clearing first keeps repeated activations from adding the same adorners twice.
            Adorners.Clear();

            #region Resizing adorner

            if (_popoverAdorner == null)
            {
                _popoverAdorner = new PopoverAdorner(_services);
            }

            // The visual is cast directly to the design Popover control, so any other visual
            // throws InvalidCastException. Its slider and arrow width are passed to both adorners.
            Slider slider = ((Popover)visual).Slider;
            int popoverArrowWidth = Convert.ToInt32(((Popover)visual).ArrowWidth); 
            _popoverAdorner.Configure(model, visual, slider, null, true, true, popoverArrowWidth);

            Adorners.Add(_popoverAdorner);

            #endregion Resizing adorner

            #region Move 

            if (_popoverArrowPlacementAdorner == null)
            {
                this._popoverArrowPlacementAdorner = new PopoverArrowPlacementAdorner(this._services, _popoverAdorner);
            }

            // Reconfigured on every activation, so it follows the current model and visual even
            // when the instance is reused.
            _popoverArrowPlacementAdorner.Configure(model, visual, slider, popoverArrowWidth);

            Adorners.Add(_popoverArrowPlacementAdorner);

            #endregion Move
        }
        #endregion
    }
}
