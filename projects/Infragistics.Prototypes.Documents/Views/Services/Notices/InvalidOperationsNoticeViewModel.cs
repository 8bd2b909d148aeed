/*
 * View model for the invalid-operations notice. It holds one InvalidStateViewModel per scene.
 * While bound, it listens to the scene editor's OperationRemoved event. Each removed invalid
 * operation is pruned from every row, rows left empty are dropped, and NoticeRemoved is raised
 * when no rows remain. RemoveAll hands the work to the scene editor's RemoveAllInvalidOperations.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    using Extensions.Commands;
    using Model.Views.Interactions;
    using Model.Views.Operations;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    public class InvalidOperationsNoticeViewModel : DesignerNoticeViewModel
    {
        private readonly SceneEditorServices _services;
        private readonly ObservableCollection<InvalidStateViewModel> _invalidStates;

        public InvalidOperationsNoticeViewModel(SceneEditorServices services)
        {
            _services = services;
            _invalidStates = new ObservableCollection<InvalidStateViewModel>();
            this.RemoveAll = new DelegateCommand(OnRemoveAll);
        }

        public ObservableCollection<InvalidStateViewModel> InvalidStates
        {
            get { return _invalidStates; }
        }

        public DelegateCommand RemoveAll { get; private set; }

        /// <summary>
        /// Iterating over a snapshot allows removal during the loop. Every row whose scene Id
        /// matches is removed, not just the first.
        /// </summary>
        public void RemoveItemsFromState(string id)
        {
            foreach (var state in InvalidStates.ToList())
            {
                if (state.State.Id == id)
                {
                    InvalidStates.Remove(state);
                }
            }
        }

        /// <summary>
        /// The subscription lasts only while the notice is bound, so an unbound notice no longer
        /// reacts to removals.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();
            _services.OperationRemoved += OnOperationRemoved;
        }

        protected override void OnUnbind()
        {
            _services.OperationRemoved -= OnOperationRemoved;
            base.OnUnbind();
        }

        /// <summary>
        /// Removals of valid operations are ignored. Only references equal to the removed operation
        /// are taken out of each row.
        /// </summary>
        private void OnOperationRemoved(object sender, KeyFrameChangedEventArgs e)
        {
            if (e.Operation.IsInvalid)
            {
                foreach (var state in InvalidStates.ToList())
                {
                    state.Operations.RemoveAll(o => o == e.Operation);

                    if (state.Operations.Count == 0)
                    {
                        this.InvalidStates.Remove(state);
                    }
                }

                // When this check runs, the last row has just been emptied, so the notice
                // announces that it can be taken away.
                if (this.InvalidStates.Count == 0)
                {
                    this.RaiseNoticeRemoved();
                }
            }
        }

        private void OnRemoveAll()
        {
            _services.RemoveAllInvalidOperations();
        }
    }
}
