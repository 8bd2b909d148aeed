/*
 * Toggles IsEnabled on a control, which turns all of its interactions on or off. The description
 * names the next step, so it reads disable while the control is enabled. When an ancestor is
 * disabled, Execute opens a notice instead of toggling. Accepting the notice selects that disabled
 * ancestor, entering its container first when the ancestor is an editable container. Whether the
 * action is offered depends on a metadata flag and on active transitions, so transition add and
 * remove events reload it. The event subscriptions are made in the constructor and removed in
 * Unload.
 */
using System;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EnableDisableAllInteractionsAction : SelectableElementEditorActionBaseViewModel
    {
        private Model.Views.Control _model;
        private DesignMetadata _modelMetadata;
        /// <summary>
        /// Stored by OnLoading so that the transition handlers can request a reload.
        /// </summary>
        private Action<EditorAction> _reloadActionCallback;

        public EnableDisableAllInteractionsAction(ViewDesignerServices services) : base(services)
        {
            NoticeDescription = SR.DisableInteractionsNoticeDescription;
            NoticeOkText = SR.DisableInteractionsNoticeOkText;
            NoticeCancelText = SR.DisableInteractionsNoticeCancelText;

            Services.SceneEditorServices.TransitionRemoved += SceneEditorServicesTransitionRemoved;
            Services.SceneEditorServices.TransitionAdded += SceneEditorServicesTransitionAdded;
            Services.TreeServices.NodeAdded += TreeServiceNodeAdded;
        }

        protected Action<EditorAction> Reload
        {
            get { return _reloadActionCallback; }
        }

        public override void Unload()
        {
            if (_model != null)
            {
                _model.PropertyChanged -= ModelOnPropertyChanged;
                _model = null;
            }

            Services.SceneEditorServices.TransitionRemoved -= SceneEditorServicesTransitionRemoved;
            Services.SceneEditorServices.TransitionAdded -= SceneEditorServicesTransitionAdded;
            Services.TreeServices.NodeAdded -= TreeServiceNodeAdded;
        }

        public override void Execute(bool insideTransaction)
        {
            // Toggling under a disabled ancestor would have no visible effect, so the user is
            // pointed to the parent through the notice instead.
            if (ModelHasDisabledParent())
            {
                HandleExecution = true;
                NoticeIsOpen = true;
                return;
            }

            HandleExecution = false;

            Action action = () =>
            {
                _model.IsEnabled = !_model.IsEnabled;
            };

            if (insideTransaction == false)
                Services.ExecuteInsideTransaction(_model.IsEnabled ? SR.DisableAllInteractions : SR.EnableAllInteractions, action);
            else
                action();

            // Updated explicitly here as well as in the IsEnabled change handler, so the label is
            // current once Execute returns.
            UpdateDescriptionAndTooltip();
        }

        public override void NoticeCancel()
        {
            NoticeIsOpen = false;
        }

        public override void NoticeOk()
        {
            Model.Views.Control parent = Services.TreeServices.GetDisabledParent(_model);

            if (parent != null)
            {
                // Editable containers are entered through the container edit services before the
                // parent is selected.
                if (parent is IEditableContainer)
                    Services.ContainerEditServices.EditParentContainer(parent, ControlContentsEditServices.ContainerEditSource.Other);

                Services.SelectionServices.UnselectAll();
                Services.SelectionServices.SelectOnly(parent);
            }

            NoticeIsOpen = false;
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            _model = (Model.Views.Control)model;
            // The subscription keeps the label in step with IsEnabled changes made from anywhere,
            // such as an undo.
            _model.PropertyChanged += ModelOnPropertyChanged;
            _modelMetadata = _model.GetDataType().GetMetadata<DesignMetadata>(true);
            _reloadActionCallback = reloadActionCallback;

            // The action is offered when the metadata does not hide it, or when the control has
            // active transitions even though the metadata hides it.
            if (_modelMetadata.HideEnableDisableAllIteractionsAction == false || Services.SceneEditorServices.GetActiveTransitions(_model, true).Any())
            {
                UpdateDescriptionAndTooltip();
                return true;
            }

            // A hidden action must not leave the control disabled. Execute(false) toggles it back
            // to enabled in its own transaction, unless a disabled ancestor makes Execute open the
            // notice instead.
            if (_model.IsEnabled == false)
                Execute(false);

            return false;
        }

        private void TreeServiceNodeAdded(object sender, NodeEventArgs e)
        {
            // A newly added tree node for this control may now have a different parent, which can
            // change the label.
            if (e.Node.Model == _model)
                UpdateDescriptionAndTooltip();
        }

        private bool ModelHasDisabledParent()
        {
            return Services.TreeServices.HasDisabledParent(_model);
        }

        private void ModelOnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == Model.Views.Control.IsEnabledProperty)
                UpdateDescriptionAndTooltip();
        }

        private void SceneEditorServicesTransitionRemoved(object sender, SceneTransitionEventArgs e)
        {
            // With the hide flag set, removing the last active transition must hide the action, so
            // loading runs again.
            if (_modelMetadata != null && _modelMetadata.HideEnableDisableAllIteractionsAction && !Services.SceneEditorServices.GetActiveTransitions(_model, true).Any())
                Reload(this);
        }

        private void SceneEditorServicesTransitionAdded(object sender, SceneTransitionEventArgs e)
        {
            // With the hide flag set, a new transition can make the hidden action visible again.
            if (_modelMetadata != null && _modelMetadata.HideEnableDisableAllIteractionsAction)
                Reload(this);
        }

        private void UpdateDescriptionAndTooltip()
        {
            if (_model != null)
            {
                // The description says disable only when the control and all its ancestors are
                // enabled. For example, an enabled control under a disabled parent shows enable,
                // and Execute then opens the notice.
                if (_model.IsEnabled && Services.TreeServices.HasDisabledParent(_model) == false)
                    Description = SR.DisableAllInteractions;
                else
                    Description = SR.EnableAllInteractions;
            }
        }
    }
}
