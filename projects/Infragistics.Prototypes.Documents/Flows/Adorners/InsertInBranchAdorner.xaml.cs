/*
 * Draws a 65-unit placeholder at the midpoint of each connector that leads from a step to a
 * committed neighbour. It marks the neighbour's branch while a pointer position touches that
 * placeholder. Configure builds the placeholders and registers a task on the main tool, and
 * OnAdornerDisposed removes the task and clears every mark in the active flow. Placeholders use
 * step-local canvas coordinates, so connector and pointer positions are shifted by the step's X
 * and Y before use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Flows.Utils;
namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    public partial class InsertInBranchAdorner : PlacementBasedUserControlAdorner
    {
        private readonly FlowDesignerServices _services;
        InsertStepInBranchAdornerTask _task;

        /// <summary>
        /// Maps each placeholder to the step at the far end of its connector; it is rebuilt along
        /// with the placeholders on every Configure.
        /// </summary>
        private readonly Dictionary<FrameworkElement, Step> _stepRelations = new Dictionary<FrameworkElement, Step>();
        public InsertInBranchAdorner() : this(null, null)
        {
        }

        public InsertInBranchAdorner(IReusableAdornerProvider provider, FlowDesignerServices services)
            : base(provider, false)
        {
            InitializeComponent();
            _services = services;
        }

        public override void Configure(Models.Data.DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            // Each Configure creates a new task and OnAdornerDisposed removes it, so the two calls
            // must stay paired or tasks accumulate on the main tool.
            _task = new InsertStepInBranchAdornerTask(_services, this);
            _services.MainTool.Tasks.Add(_task);
            var step = adornedModel as Step;

            // Clearing both first drops placeholders from any earlier configuration, so the canvas
            // and the map stay matched.
            LayoutRoot.Children.Clear();
            _stepRelations.Clear();
            // Covers outgoing connectors plus bidirectional ones that end at this step; the far
            // end is whichever side is not this step.
            foreach (var conn in step.Connectors.Where(conn => conn.Source == step || (conn.Bidirectional && conn.Target == step)))
            {
                var t = conn.Source == step ? conn.Target : conn.Source;
                // Connectors whose far step is uncommitted are skipped and get no placeholder.
                if (!t.GetIsCommitted())
                    continue;
                var position = GetAdornerPosition(conn);
                var placeholder = new ContentControl
                {
                    Width = 65,
                    Height = 65,
                    Style = (Style)Resources["StepPlaceHolder"],
                };
                // Centres the placeholder on the position, then makes it relative to the step. For
                // example, position (300, 200) with the step at (100, 50) gives Left 300 − 32.5 −
                // 100 = 167.5 and Top 200 − 32.5 − 50 = 117.5.
                position.X -= placeholder.Width / 2;
                position.Y -= placeholder.Height / 2;

                Canvas.SetLeft(placeholder, position.X - step.X);
                Canvas.SetTop(placeholder, position.Y - step.Y);
                _stepRelations.Add(placeholder, t);
                LayoutRoot.Children.Add(placeholder);
            }
        }

        public void ProcessMouseMove(Point position)
        {
            var step = (Step)AdornedModel;
            // A 4x4 probe centred on the pointer, shifted into the same step-local space as the
            // placeholders.
            var visualPosition = new Rect(position.X-2-step.X, position.Y - 2 - step.Y, 4, 4);
            foreach (var child in LayoutRoot.Children)
            {
                var element = (ContentControl) child;
                var visualBounds = new Rect(Canvas.GetLeft(element), Canvas.GetTop(element), element.Width, element.Height);
                // Intersect leaves Rect.Empty when the rectangles do not overlap, so any other
                // result means the probe touches this placeholder.
                visualBounds.Intersect(visualPosition);
                if (visualBounds != Rect.Empty)
                {
                    // Every placeholder is updated on each call, so touching one unmarks the
                    // others unless they also overlap the probe.
                    VisualStateManager.GoToState(element, "OnHover", true);
                    _stepRelations[element].SetBranchIsMarkedToInsert(true);
                }
                else
                {
                    VisualStateManager.GoToState(element, "Normal", true); 
                    _stepRelations[element].SetBranchIsMarkedToInsert(false);
                }
            }
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            _services.MainTool.Tasks.Remove(_task);
            // Clears the mark on every step in the active flow, not just on the steps tied to
            // placeholders.
            _services.ActiveFlow.Items.OfType<Step>().ToList().ForEach(s=>s.SetBranchIsMarkedToInsert(false));
            _task = null;
        }

        /// <summary>
        /// Gets the position of the adorner for a connector. If the connector has an explicit middle point, that point is used.
        /// Otherwise the segment between the connector's end points is intersected with the source and the target bounds
        /// and the mid point of the two intersections becomes the position where the adorner is placed.
        /// If the intersections cannot be found, the middle point is returned.
        /// </summary>
        private static Point GetAdornerPosition(Connector connector)
        {
            System.Windows.Point startPoint = default(System.Windows.Point),
                middlePoint = default(System.Windows.Point),
                endPoint = default(System.Windows.Point);
            connector.LoadPoints(out startPoint, out middlePoint, out endPoint);
            // A non-zero stored middle coordinate counts as an explicit middle point.
            if(connector.MiddleX !=0 || connector.MiddleY != 0)
                return middlePoint.ToNative();

            var segment = new Segment(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
            double x, y;
            var sourceRect = new System.Windows.Rect(connector.Source.X, connector.Source.Y, connector.Source.VisualWidth, connector.Source.VisualHeight);
            if (segment.IntersectRect(sourceRect, out x, out y, true))//Intersect with the Source
            {
                var intersection = new Point(x, y);
                var targetRect = new System.Windows.Rect(connector.Target.X,connector.Target.Y , connector.Target.VisualWidth, connector.Target.VisualHeight);
                if (!targetRect.IsEmpty)
                {
                    if (segment.IntersectRect(targetRect, out x, out y, true))//Intersect the segment with target bounds 
                    {
                        var intersection2 = new Point(x, y);
                        // For example, leaving the source at (100, 25) and meeting the target at
                        // (300, 25) places the adorner at (200, 25).
                        return new Point((intersection.X + intersection2.X) / 2, (intersection.Y + intersection2.Y) / 2);
                    }
                }
            }
            return middlePoint.ToNative();
        }
    }
}
