/*
 * Turns the policy on for a fixed time after every paste that produced objects. A DispatcherTimer
 * is used, so the tick runs on the dispatcher thread. A new paste during the active period resets
 * the state and restarts the timer, so the period is always counted from the last paste.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class PastePolicy : ModelRootBasedPolicy
    {
        /// <summary>
        /// The timer runs for four times this value, 2.8 seconds. PasteAdorner starts its fade
        /// after 20% of it (0.14 s) and fades for 80% (0.56 s), so the fade finishes well before
        /// the timer ends.
        /// </summary>
        public const double AnimationDurationInSeconds = 0.7;

        #region Fields

        private readonly DispatcherTimer _timer;
        private bool _active;
        private readonly List<DataObject> _activeItems = new List<DataObject>();

        #endregion

        #region Constructor

        public PastePolicy(ViewDesignerServices services) : base(services)
        {
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(AnimationDurationInSeconds * 4) };
            _timer.Tick += TimerTick;
        }

        #endregion

        #region Properties

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                return _activeItems;
            }
        }

        #endregion

        #region Overrides of Policy

        protected override void OnActivated()
        {
            Services.ClipboardServices.ItemsPasted += ClipboardServicesOnItemsPasted;
        }

        protected override void OnDeactivated()
        {
            Services.ClipboardServices.ItemsPasted -= ClipboardServicesOnItemsPasted;
        }

        #endregion

        #region Event Handling

        private void ClipboardServicesOnItemsPasted(object sender, ClipboardEventArgs clipboardEventArgs)
        {
            // A paste with no objects leaves the current state and timer untouched.
            if (clipboardEventArgs.PastedObjects.Count == 0)
            {
                return;
            }

            // When already active, the state is first set to false and the timer stopped, so the
            // following activation and Start count from zero again.
            if (_active)
            {
                StopTimer();
            }

            UpdatePolicyState(true);

            _timer.Start();
            _active = true;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            StopTimer();
        }

        private void StopTimer()
        {
            // The state is updated before the flag and the timer, and this path is shared by the
            // tick and by a restarted paste.
            UpdatePolicyState(false);

            _active = false;
            _timer.Stop();
        }

        #endregion
    }
}
