/*
 * Gives a progress bar no cells and hidden cell borders. While the manager is active and the bar
 * is determinate, it turns on the helper's scrollbars for the bar. Activate subscribes to the
 * control's property changes and Deactivate removes the handler, so the two calls must alternate.
 * Flipping IsIndeterminate while active turns the scrollbars on or off to match.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using ProgressBar = Infragistics.Prototypes.Model.Views.Controls.ProgressBar;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class ProgressBarCellManager : CellManagerBase<ProgressBar, object>
    {
        /// <summary>
        /// Thumb size passed to ActivateScrollbars; nothing in this class changes it.
        /// </summary>
        private int _thumbSize = 16;

        public ProgressBarCellManager(ProgressBar control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override bool HasCurrentCell
        {
            get { return false; }
        }

        public override bool HideCellBorders
        {
            get { return true; }
        }

        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return false;
        }

        public override ICell GetCurrentCell()
        {
            return null;
        }

        public override void Activate()
        {
            base.Activate();

            // Each Activate adds the handler once, so an Activate without a matching Deactivate
            // would attach it twice.
            Control.PropertyChanged += ControlPropertyChanged;

            if (!Control.IsIndeterminate)
            {
                ActivateScroll();
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            Control.PropertyChanged -= ControlPropertyChanged;
        }

        protected override void OnStateRestored(object oldState)
        {
        }

        private void ControlPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Every other property change is ignored.
            if (e.Property != ProgressBar.IsIndeterminateProperty)
            {
                return;
            }

            if (!Control.IsIndeterminate)
            {
                ActivateScroll();
            }
            else
            {
                Helper.DeactivateScrollbars();
            }
        }

        private void ActivateScroll()
        {
            // The visual is fetched only to confirm it exists; with no visual, the scrollbars are
            // not activated.
            var progressBar = (System.Windows.Controls.ProgressBar)Helper.ToVisual(Control);
            if (progressBar != null)
            {
                // The selector casts the visual given back by the helper to the WPF progress bar
                // type.
                Helper.ActivateScrollbars(Control,
                                          x => (System.Windows.Controls.ProgressBar) x,
                                          null,
                                          _thumbSize);
            }
        }
    }
}
