/*
 * Action that switches an element's bounds to auto size in both directions while keeping its left
 * and top position. It is offered only while at least one dimension is still fixed. After loading
 * it watches the model's bounds and, when a change flips that condition, invokes the reload
 * callback so the host can re-evaluate the action. Execute runs the change in its own transaction
 * unless the caller already holds one.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class AutoSizeEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private DataObject _model;

        protected DataObject Model
        {
            get
            {
                return _model;
            }
        }

        /// <summary>
        /// Supplied at load time. When it is null, a bounds change detaches the handler instead of
        /// reloading.
        /// </summary>
        private Action<EditorAction> _reloadActionCallback;

        protected Action<EditorAction> Reload
        {
            get
            {
                return _reloadActionCallback;
            }
        }

        public AutoSizeEditorAction(ViewDesignerServices services)
            : base(services)
        {
        }

        public override void Unload()
        {
            // Nothing is loaded, so there is no handler to detach.
            if (_model == null)
                return;

            _model.PropertyChanged -= ModelOnPropertyChanged;
            _model = null;
            _reloadActionCallback = null;
        }

        public override void Execute(bool insideTransaction)
        {
            var action = new Action(() =>
            {
                var bounds = BoundsHelper.GetBounds(_model);
                // Zero width and height are passed together with auto size; left and top come from
                // the current bounds.
                BoundsHelper.SetBounds(_model, Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
            });

            if (!insideTransaction)
                this.Services.ExecuteInsideTransaction(SR.AutoSize, action);
            else
                action();
        }

    	protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            this.Unload();

            _reloadActionCallback = reloadActionCallback;
            _model = model;
            // Removing before adding keeps the handler from being attached twice to the same
            // model.
            _model.PropertyChanged -= ModelOnPropertyChanged;
            _model.PropertyChanged += this.ModelOnPropertyChanged;

            var bounds = BoundsHelper.GetBounds(_model);
            // Example: bounds with both AutoWidth and AutoHeight set return false here, but _model
            // and the handler stay in place, so a later bounds change can still trigger a reload.
            if (bounds.AutoWidth && bounds.AutoHeight)
                return false;

            Description = SR.SizeToText;
            Tooltip = SR.CtxPanelSizeToTextTooltip;
            return true;
        }

        protected virtual void ModelOnPropertyChanged(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
        {
            if (dataPropertyChangedEventArgs.Property == Infragistics.Prototypes.Model.Views.Panel.BoundsExtensionProperty)
            {
                if (dataPropertyChangedEventArgs.Property == Infragistics.Prototypes.Model.Views.Panel.BoundsExtensionProperty)
                {
                    // Both values come from ShouldShowAction, applied to the new and the old
                    // bounds. Equal results mean visibility is unchanged, so no reload follows.
                    var show = ShouldShowAction((Bounds)dataPropertyChangedEventArgs.NewValue);
                    var hide = ShouldShowAction((Bounds)dataPropertyChangedEventArgs.OldValue);
                    if (show == hide)
                        return;
                }

                if (_reloadActionCallback == null)
                    ((DataObject)sender).PropertyChanged -= this.ModelOnPropertyChanged;
                else
                    _reloadActionCallback(this);
            }
        }

        private bool ShouldShowAction(Bounds bounds)
        {
            return !bounds.AutoHeight || !bounds.AutoWidth;
        }
    }
}
