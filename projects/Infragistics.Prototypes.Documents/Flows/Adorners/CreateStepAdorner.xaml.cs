/*
 * Shows a create-step adorner beside a flow step. In adorner space it is a strip 60 units wide and
 * as tall as the step's thumbnail panel, placed against the step's right edge. Its single task is
 * added in the constructor and initialized again on each Configure. A disable flag set by its
 * provider decides visibility only when Configure next runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Designers.Core;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Documents.Services;
using Point = System.Windows.Point;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    public partial class CreateStepAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Read only in Configure, so Disable and Enable change visibility at the next Configure,
        /// not at once.
        /// </summary>
        private bool _disabledByStepCreationTool =false;
        public CreateStepAdorner() : this((CreateStepAdornerProvider)null, null,null)
        {
        }

        public CreateStepAdorner(CreateStepAdornerProvider provider, FlowDesignerServices services, FlowClipboardServices flowClipboardServices)
            : base(provider, true)
        {
            Tasks.Add(new CreateStepAdornerTask(services, provider, flowClipboardServices));
            InitializeComponent();
        }

        public void Disable()
        {
            _disabledByStepCreationTool = true;
        }

        public void Enable()
        {
            _disabledByStepCreationTool = false;
        }

        public override void Configure(Models.Data.DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            ((CreateStepAdornerTask)Tasks[0]).Initialize();
            Visibility = _disabledByStepCreationTool ? Visibility.Collapsed : Visibility.Visible;
        }

        public override void UpdateRelativeProperties(Models.Data.DataObject model, FrameworkElement visual)
        {
            Rect oldBounds = GetAdornerBounds();

            Rect adornedVisualRect = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual).TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
            // The visual must be a FlowStep. Both rectangles are in adorner coordinates, and
            // newBounds is also the value compared with oldBounds to detect a change.
            Rect newBounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual).TransformBounds(new Rect(0, 0, 60, ((FlowStep)visual).ThumbnailPanel.ActualHeight));
            if (newBounds != oldBounds)
            {
                // Dividing by the scale turns the adorner-space size back into the control's own
                // units; at ScaleX 2, a bound 120 wide gives Width 60.
                Width = newBounds.Width / Scale.ScaleX;
                Height = newBounds.Height / Scale.ScaleY;

                // Left is the adorned visual's right edge, so the adorner sits flush against it
                // and is aligned with its top.
                Canvas.SetLeft(this, adornedVisualRect.Left + adornedVisualRect.Width);
                Canvas.SetTop(this, adornedVisualRect.Top);
                NotifyBoundsChanged(oldBounds, newBounds);
            }
        }
    }
}
