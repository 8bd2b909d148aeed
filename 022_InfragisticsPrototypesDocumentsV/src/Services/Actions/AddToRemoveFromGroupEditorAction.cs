/*
 * Toggle action that either adds an element to the group currently being edited or removes it from
 * that group. Load accepts the element only while a group is being edited and the element may join
 * it. It then looks up the element's view object and listens there for lock or parent changes.
 * Each such change, and each Execute, recomputes whether the element already sits under the
 * editing group. That result picks the next operation and the Description text. Unload detaches
 * the listener.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class AddToRemoveFromGroupEditorAction : ViewDesignerEditorAction
    {
        private DataObject _model;
        private DataObject _viewModel;

        /// <summary>
        /// True when the current editing group is an ancestor of the model. UpdateState recomputes
        /// it, and Execute reads it to choose removal over addition.
        /// </summary>
        private bool _insideEditingGroup;

        public AddToRemoveFromGroupEditorAction(ViewDesignerServices services)
            : base(services)
        {
        }

        public override void Unload()
        {
            if (_viewModel != null)
                _viewModel.PropertyChanged -= ViewModelPropertyChanged;

            _viewModel = null;
            _model = null;
        }

        public override void Execute(bool insideTransaction)
        {
            if (_insideEditingGroup)
                RemoveElement(insideTransaction);
            else
                AddElement(insideTransaction);

            UpdateState();
        }

        public void AddElement(bool insideTransaction)
        {
            var action = new Action(() => this.Services.GroupingServices.AddElementToCurrentGroup(_model as Model.Views.Control));

            // Without an outer transaction the change gets its own named transaction; otherwise it
            // runs directly inside the caller's.
            if (!insideTransaction)
                this.Services.ExecuteInsideTransaction(SR.TransactionAddElementToGroup, action);
            else
                action();
        }

        public void RemoveElement(bool insideTransaction)
        {
            var action = new Action(() => this.Services.GroupingServices.RemoveElementFromCurrentGroup(_model as Model.Views.Control));

            if (!insideTransaction)
                this.Services.ExecuteInsideTransaction(SR.TransactionRemoveElementFromGroup, action);
            else
                action();
        }

		protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            // Unloading first detaches any listener left on a previous view object before a new
            // one is attached.
            Unload();

            if (!this.Services.GroupingServices.IsEditingGroup || !this.Services.GroupingServices.CanBeAddedToGroup(this.Services.GroupingServices.CurrentEditingGroup, model))
                return false;

            _model = model;
            // State is computed as soon as the model is stored, before the view object lookup that
            // can still reject the load.
            UpdateState();

            _viewModel = this.Services.SceneEditorServices.ToViewObject<DataObject>(model, false);

            if (_viewModel == null)
                return false;

            // Changes are observed on the view object found above, not on the model that was
            // passed in.
            _viewModel.PropertyChanged += ViewModelPropertyChanged;
            return true;
        }

        private void ViewModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == ControlExtensions.LockedExtensionProperty || e.Property == ViewElement.ParentElementProperty)
            {
                UpdateState();
            }
        }

        private void UpdateState()
        {
            // With no group being edited, _insideEditingGroup and Description keep their previous
            // values.
            if (!this.Services.GroupingServices.IsEditingGroup)
                return;

            if (_model == null)
                return;

            _insideEditingGroup = this.Services.TreeHelper.IsAncestor(this.Services.GroupingServices.CurrentEditingGroup, _model);
            Description = _insideEditingGroup ? Controls.Design.SR.RemoveFromGroupAction : Controls.Design.SR.AddToGroupAction;
        }
    }
}
