using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    /// <summary>
    /// Super class for editor actions that are associated to particular shapes.
    /// </summary>
    public class EditShapeEditorAction : SelectableElementEditorActionBaseViewModel
    {
        #region Private mutable members

        private Polyline _model;

        #endregion

        #region Constructors

        /// <summary>Creates an instance of the <see cref="EditShapeEditorAction"/> class.</summary>
        /// <param name="services">Services for performing certain actions in the designer.</param>
        public EditShapeEditorAction(ViewDesignerServices services)
            : base(services)
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// When it fails to load, it should be manually unloaded by calling this method,
        /// since usually Unload will not be called in this case.
        /// </summary>
        public override void Unload()
        {
            // _model is null until the first successful load.
            if (_model != null)
            {
                // Only the handler is detached; _model keeps its reference after Unload.
                _model.PropertyChanged -= ModelPropertyChanged;
            }
        }

        /// <summary>
        /// Executes the EditorAction to alter its target DataObject. Use the insideTransaction boolean to indicate if
        /// a transaction was automatically begun around this method so that you don't need to wrap the change in an
        /// explicit transaction.
        /// </summary>
        /// <param name="insideTransaction">Indicates if a transaction encompasses this method.</param>
        public override void Execute(bool insideTransaction)
        {
            Action convertAction = () => _model.Type = ShapeType.Polyline;

            // The conversion runs only when the type differs, so an existing Polyline is edited
            // without any model change.
            if (_model.Type != ShapeType.Polyline)
            {
                // Only open a transaction when the caller has not already begun one around
                // Execute.
                if (!insideTransaction)
                {
                    Services.ExecuteInsideTransaction("Edit as Polyline", convertAction);
                }
                else
                {
                    convertAction();
                }
            }

            //Activate line edition policy
            Services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>().ActivateOnItem(_model);
            //Deactivate the selection or the adorner wont be shown
            Services.ContainerServices.GetExportedValue<ExplicitSelectionPolicy>().DeactivateItem(_model);
        }
        #endregion

        #region Protected overrides
        /// <summary>When overridden, handles the loading process from the model of an editor.</summary>
        /// <param name="model">The model for the affected object.</param>
        /// <param name="reloadActionCallback">The action program for reloading of the target in the array.</param>
        /// <returns>If <c>true</c>, the widget should be shown; otherwise, <c>false</c>.</returns>
        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            // Detach from the previous model before replacing it, so the old model no longer
            // updates this action's text.
            Unload();

            // Arrow returns false before _model is replaced, so the widget is hidden for arrows.
            if (model is Arrow)
            {
                return false;
            }

            // Any model other than a Polyline fails this cast; callers must only load polylines
            // here.
            _model = (Polyline)model;
            _model.PropertyChanged += ModelPropertyChanged;
            UpdateDescription();

            return true;
        }
        /// <summary>
        /// Description and Tooltip both depend only on Type and are recomputed whenever Type
        /// changes.
        /// </summary>
        private void UpdateDescription()
        {
            Description = _model.Type == ShapeType.Polyline || _model.Type == ShapeType.Custom
                //user can only convert into polyline or edit custom shape
                //if its type is not either of these, the text
                //describes the action we can perform ON this object
                ? SR.EditLinesAndPoints
                : SR.ConvertToCustomShape;

            Tooltip = _model.Type == ShapeType.Polyline || _model.Type == ShapeType.Custom
                ? SR.CtxPanelCustomizeShapeTooltip
                : string.Empty;
        }

        /// <summary>
        /// Listen to changes in the model and update the description and tool tip.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Other property changes do not affect the text and are ignored.
            if (e.Property == Polyline.TypeProperty)
            {
                UpdateDescription();
            }
        }
        #endregion
    }
}
