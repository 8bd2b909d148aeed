/*
 * Selection adorner for polylines that uses the default SelectionAdorner style but hides its outer
 * border once the template is applied. Configure registers a polyline-specific task with the main
 * tool for the adorned model's data type, and disposal removes that task again.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class PolylineSelectionAdorner : SelectionAdorner
    {
        private readonly DesignerServices _services;
        private readonly PolylineSelectionAdornerTask _selectionAdornerTask;

        public PolylineSelectionAdorner(DesignerServices services, ReusableAdornerProvider<SelectionAdorner> adornerProvider)
            : base(adornerProvider)
        {
            DefaultStyleKey = typeof(SelectionAdorner);

            _services = services;
            _selectionAdornerTask = new PolylineSelectionAdornerTask(services, this);
        }

        public override void Configure(Models.Data.DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            // Registration runs on every Configure call, keyed by the adorned model's data type.
            _services.MainTool.AddTaskForSingleSelectedModel(adornedModel.GetDataType(), _selectionAdornerTask);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            GetOuterBorder().Visibility = Visibility.Collapsed;
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();

            // Removal is keyed by Polyline.DataTypeInstance, while registration used the adorned
            // model's data type. The two match only when the adorned model is a Polyline.
            _services.MainTool.RemoveTaskForSingleSelectedModel(Polyline.DataTypeInstance, _selectionAdornerTask);
        }
    }
}
