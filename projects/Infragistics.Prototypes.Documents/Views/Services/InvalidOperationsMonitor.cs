/*
 * Keeps a single notice in the designer's actions bar listing keyframe operations that the scene
 * editor reports as invalid, grouped by the scene they belong to. The monitor checks once when it
 * is created. It checks again whenever the active document switches back to this designer's view.
 * Each check first removes the notice it added before, then builds a new
 * InvalidOperationsNoticeViewModel and adds it if any invalid keyframe operations remain. Dispose
 * removes the notice and unsubscribes from the event aggregator.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    using Infragistics.Prototypes.Documents.Views.Services.Notices;
    using Model.Views.Interactions;
    using Model.Views.Operations;
    using System;
    using System.Linq;
    using Extensions.Events;
    using Infragistics.Prototypes.Services.Events;

    public class InvalidOperationsMonitor : IDisposable
    {
        private readonly ViewDesignerServices _services;

        private IDesignerNotice _currentNotice;

        public InvalidOperationsMonitor(ViewDesignerServices services)
        {
            _services = services;
            services.EnvironmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Subscribe(OnActiveDocumentChanged);
            // Checking now makes operations that are already invalid show up without waiting for a
            // document switch.
            CheckInvalidOperations();
        }

        public void Dispose()
        {
            TryRemoveCurrentNotice();
            //Make sure nothing strongly references us
            _services.EnvironmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Unsubscribe(OnActiveDocumentChanged);
        }

        private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs e)
        {
            // Documents belonging to other designers are ignored, so switching to them leaves this
            // notice untouched.
            if (_services.EnvironmentServices.ActiveDocument != null && _services.EnvironmentServices.ActiveDocument.Content == _services.SceneEditorServices.View)
            {
                CheckInvalidOperations();
            }
        }

        private void CheckInvalidOperations()
        {
            TryRemoveCurrentNotice();

            // Only operations whose ParentElement is a KeyFrame are counted; the list is
            // materialized because it is both counted and grouped.
            var invalidOperations = _services.SceneEditorServices.GetInvalidOperations().Where(o => o.ParentElement is KeyFrame).ToList();

            if (invalidOperations.Count > 0)
            {
                var notice = new InvalidOperationsNoticeViewModel(_services.SceneEditorServices);

                //by states
                var invalidByStates = invalidOperations.Where(o => o.KeyFrame != null).GroupBy(o => o.KeyFrame.Scene);

                // One row per scene. Operations whose KeyFrame is null were dropped by the
                // grouping query, so they add no row.
                foreach (var stateGroup in invalidByStates)
                {
                    notice.InvalidStates.Add(new InvalidStateViewModel(_services, notice, stateGroup.Key, stateGroup));
                }

                // The shell returns a handle, and that handle is what TryRemoveCurrentNotice later
                // passes back to RemoveNotice.
                _currentNotice = this._services.ViewDesignerShellServices.AddNotice(NotificationArea.ActionsBar, notice);
            }
        }

        private void TryRemoveCurrentNotice()
        {
            if (_currentNotice != null)
            {
                this._services.ViewDesignerShellServices.RemoveNotice(_currentNotice);
            }
        }
    }
}
