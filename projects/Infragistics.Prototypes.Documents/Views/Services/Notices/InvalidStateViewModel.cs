/*
 * One row of the invalid-operations notice: a scene plus the invalid operations found in it.
 * Opening the row checks, in order, that the scene still exists and that at least one operation
 * still has a parent element. If either check fails, it shows a popup and asks the notice to drop
 * rows for that scene. Otherwise it opens the scene for editing and shows the timeline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    using SR = Infragistics.Prototypes.Documents.Views.SR;
    using Extensions.Commands;
    using Model.Views.Interactions;
    using Model.Views.Operations;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class InvalidStateViewModel
    {
        private readonly InvalidOperationsNoticeViewModel _notice;
        private readonly ViewDesignerServices _services;
        private readonly Scene _state;
        private readonly List<Operation> _operations;

        public InvalidStateViewModel(ViewDesignerServices services, InvalidOperationsNoticeViewModel notice, Scene state, IEnumerable<Operation> operations)
        {
            _notice = notice;
            _services = services;
            _state = state;
            // A private copy, so the notice can prune operations from this row without touching
            // the caller's sequence.
            _operations = new List<Operation>(operations);
            OpenCommand = new DelegateCommand(this.OnOpenCommandExecuted);
        }

        public Scene State
        {
            get { return _state; }
        }

        public String StateName
        {
            get { return this.State.Title; }
        }

        public List<Operation> Operations { get { return _operations; } }

        public DelegateCommand OpenCommand { get; private set; }

        private void OnOpenCommandExecuted()
        {
            // The lookup is by Id and is not based on the stored Scene object, which may no longer
            // be in the model.
            var state = _services.SceneEditorServices.GetScene(this.State.Id, false);
            if (state == null)
            {
                _services.NotificationServices.InformPopup(SR.StateDeleted);
                _notice.RemoveItemsFromState(this.State.Id);
                return;
            }

            // A null ParentElement on every operation means none of them is still attached
            // anywhere. All returns true for an empty list, so an empty row takes this branch too.
            if (this.Operations.All(op => op.ParentElement == null))
            {
                _services.NotificationServices.InformPopup(SR.StateHasNoMoreWrongOperations);
                _notice.RemoveItemsFromState(this.State.Id);
                return;
            }

            // The timeline is opened after the scene is made current for editing.
            _services.SceneEditorServices.EditScene(this.State, null);
            _services.ViewDesignerShellServices.IsTimelineOpen = true;
        }
    }
}
