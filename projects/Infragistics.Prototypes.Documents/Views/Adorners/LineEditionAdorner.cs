/*
 * The provider creates pooled adorners, each bound to the view designer services. When an adorner
 * is configured for a model, it registers its own LineEditAdornerTask with the main tool under the
 * model's data type and positions itself over the model's bounds in adorner-layer coordinates. It
 * then rebuilds an end handle on each end and a length label inside its code-built Canvas
 * template. Update does nothing until the template is applied and the model is a Polyline.
 * Disposal removes the task again.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Polyline = Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Hands out the end point adorner of the selected polyline edited as a line
    /// (LineSingleSelectionPolicy).
    /// </summary>
    [UsesItemPolicy(typeof(LineSingleSelectionPolicy))]
    public class LineEditionAdornerProvider : ReusableAdornerProvider<LineEditionAdorner>
    {
        public LineEditionAdornerProvider(ViewDesignerServices services)
            : base(services)
        {
        }

        protected override LineEditionAdorner CreatePooledAdorner()
        {
            // Each pooled adorner gets its own LineEditAdornerTask, built in its constructor.
            return new LineEditionAdorner(this, (ViewDesignerServices)Services);
        }
    }

    /// <summary>
    /// A handle on each end of a line that hits as ResizeLine at the end's point index (0 or the
    /// end position), and the line's length shown while an end is dragged. Its LineEditAdornerTask
    /// does the dragging while it is shown.
    /// </summary>
    public class LineEditionAdorner : MultiActionAdorner<InteractiveOperation>
    {
        private const double HandleSize = 8;

        private readonly ViewDesignerServices _services;
        private readonly LineEditAdornerTask _task;
        /// <summary>
        /// Reused across Updates and collapsed until ShowLength; because it is not hit-testable, a
        /// drag started on it does not reach it.
        /// </summary>
        private readonly TextBlock _length = new TextBlock { Visibility = Visibility.Collapsed, IsHitTestVisible = false };
        private Canvas _layoutRoot;

        public LineEditionAdorner(LineEditionAdornerProvider provider, ViewDesignerServices services)
            : base(provider)
        {
            _services = services;
            _task = new LineEditAdornerTask(services, provider);
            // The template is a lone Canvas named LayoutRoot, which OnApplyTemplate looks up by
            // that name.
            Template = new ControlTemplate(typeof(LineEditionAdorner)) { VisualTree = new FrameworkElementFactory(typeof(Canvas), "LayoutRoot") };
        }

        private Polyline Polyline
        {
            get { return AdornedModel as Polyline; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _layoutRoot = (Canvas)GetTemplateChild("LayoutRoot");
            // Needed because Configure can run before the template exists, and Update returned
            // early at that time.
            Update();
        }

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            // The data type and task registered here are the same pair removed in
            // OnAdornerDisposed, so both places must use the same key.
            _services.MainTool.AddTaskForSingleSelectedModel(adornedModel.GetDataType(), _task);
            UpdateRelativeProperties(adornedModel, adornedVisual);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect bounds = Services.Tree.GetBounds(AdornedModel);
            // Empty bounds leave the previous position, size and handles as they were.
            if (bounds.IsEmpty)
                return;
            // Converts the model-view bounds into the adorner layer, so the adorner's box lines up
            // with the line's drawn extent.
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(bounds);
            Canvas.SetLeft(this, newBounds.X);
            Canvas.SetTop(this, newBounds.Y);
            Width = newBounds.Width;
            Height = newBounds.Height;
            Update();
        }

        /// <summary>
        /// Shows the line's length next to it.
        /// </summary>
        public void ShowLength()
        {
            _length.Visibility = Visibility.Visible;
            Update();
        }

        /// <summary>
        /// Hides the length shown by ShowLength.
        /// </summary>
        public void HildeLength()
        {
            // Does not call Update; the label is only collapsed and stays in the canvas.
            _length.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Puts the end handles and the length on the line's ends again.
        /// </summary>
        public void Update()
        {
            var polyline = Polyline;
            if (_layoutRoot == null || polyline == null)
                return;
            // The handles are recreated on every call, so nothing from the previous layout stays
            // behind.
            _layoutRoot.Children.Clear();
            Point start = ToAdorner(polyline, polyline.GetStartPosition()), end = ToAdorner(polyline, polyline.GetEndPosition());
            foreach (var position in new[] { polyline.GetStartPosition(), polyline.GetEndPosition() })
            {
                var center = position == polyline.GetStartPosition() ? start : end;
                var handle = new System.Windows.Shapes.Ellipse { Width = HandleSize, Height = HandleSize, Fill = Brushes.White, Stroke = Brushes.DodgerBlue, StrokeThickness = 1 };
                SetAction(handle, InteractiveOperation.ResizeLine);
                // Tags each handle with its point index as invariant text, so a ResizeLine hit can
                // tell which end was grabbed.
                SetPosition(handle, position.ToString(CultureInfo.InvariantCulture));
                // Centers the 8-unit circle on the end: an end at (40, 10) gives left 36 and top
                // 6.
                Canvas.SetLeft(handle, center.X - HandleSize / 2);
                Canvas.SetTop(handle, center.Y - HandleSize / 2);
                _layoutRoot.Children.Add(handle);
            }
            // The length is measured between the model's points, not the adorner's, then rounded;
            // for example, ends (0,0) and (3,4) show 5.
            _length.Text = Math.Round(Polyline.Distance(polyline.GetStart(), polyline.GetEnd())).ToString(CultureInfo.CurrentCulture);
            // Places the label past the midpoint by one handle size: ends (0,0) and (100,50) put
            // it at (58, 33).
            Canvas.SetLeft(_length, (start.X + end.X) / 2 + HandleSize);
            Canvas.SetTop(_length, (start.Y + end.Y) / 2 + HandleSize);
            _layoutRoot.Children.Add(_length);
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            // The task is removed only when a model is still set, using the same data type that
            // Configure registered it under.
            if (AdornedModel != null)
                _services.MainTool.RemoveTaskForSingleSelectedModel(AdornedModel.GetDataType(), _task);
        }

        /// <summary>
        /// The end's place in the adorner: the line's extent stretched over the adorner's size.
        /// </summary>
        private Point ToAdorner(Polyline polyline, int position)
        {
            // Normalizes the end within the line's extent and scales it to the adorner size: with
            // a=(10,20), b=(110,20) and Width 50, b maps to x = 100*50/100 = 50. A zero extent on
            // an axis (a horizontal or vertical line) or an unset (NaN) size gives 0 on that axis.
            var a = polyline.GetStart();
            var b = polyline.GetEnd();
            var p = position == polyline.GetStartPosition() ? a : b;
            double dx = Math.Abs(b.X - a.X), dy = Math.Abs(b.Y - a.Y);
            double x = dx > 0 && !double.IsNaN(Width) ? (p.X - Math.Min(a.X, b.X)) * Width / dx : 0;
            double y = dy > 0 && !double.IsNaN(Height) ? (p.Y - Math.Min(a.Y, b.Y)) * Height / dy : 0;
            return new Point(x, y);
        }
    }
}
