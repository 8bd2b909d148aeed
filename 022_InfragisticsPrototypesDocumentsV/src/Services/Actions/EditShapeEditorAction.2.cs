/*
 * Action for polyline shapes other than arrows that either edits their points or first converts
 * them into a custom polyline. Execute sets the shape type to Polyline when needed, activates the
 * polyline editing adorner for the shape, and removes the shape from explicit selection. The label
 * and tooltip follow the current shape type and are refreshed whenever the type property changes.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditShapeEditorAction : SelectableElementEditorActionBaseViewModel
    {
        private Polyline _model;

        public EditShapeEditorAction(ViewDesignerServices services)
            : base(services)
        {
        }

        public override void Unload()
        {
            if (_model != null)
            {
                _model.PropertyChanged -= ModelPropertyChanged;
            }
        }

        public override void Execute(bool insideTransaction)
        {
            var action = new System.Action(() => _model.Type = ShapeType.Polyline);
            // The type change is skipped when the shape is already a polyline; the adorner is
            // activated in both cases.
            if (_model.Type != ShapeType.Polyline)
            {
                if (!insideTransaction)
                {
                    this.Services.ExecuteInsideTransaction("Edit as Polyline", action);
                }
                else
                {
                    action();
                }
            }
            this.Services.ContainerServices.GetExportedValue<Adorners.Policies.PolylineEditionAdornerPolicy>().ActivateOnItem(_model);
            this.Services.ContainerServices.GetExportedValue<Policies.ExplicitSelectionPolicy>().DeactivateItem(_model);
        }

    	protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            Unload();

            // Arrows are rejected before the cast; every other model is cast straight to Polyline.
            if (model is Arrow)
                return false;

            _model = (Polyline)(object)model;
            _model.PropertyChanged += ModelPropertyChanged;
            UpdateDescription();

            return true;
        }

        private void UpdateDescription()
        {
        	// Example: Line and Polyline read as editing lines and points, while any other type
        	// offers conversion and shows an empty tooltip.
        	Description = _model.Type == ShapeType.Polyline || _model.Type == ShapeType.Line ? SR.EditLinesAndPoints : SR.ConvertToCustomShape;
        	Tooltip = _model.Type == ShapeType.Polyline || _model.Type == ShapeType.Line ? SR.CtxPanelCustomizeShapeTooltip : string.Empty;
        }

        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == Polyline.TypeProperty)
                UpdateDescription();
        }
    }
}
