using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
    /// Hands out the point editing adorner of the polyline that PolylineEditionAdornerPolicy
    /// activates (one at a time).
    /// </summary>
    [UsesItemPolicy(typeof(PolylineEditionAdornerPolicy))]
    public class PolylineEditionAdornerProvider : ReusableAdornerProvider<PolylineEditionAdorner>
    {
        public PolylineEditionAdornerProvider(ViewDesignerServices services)
            : base(services)
        {
        }

        /// <summary>
        /// The adorner shown now, or null.
        /// </summary>
        public PolylineEditionAdorner ActiveAdorner
        {
            get { return ActiveAdorners.Count > 0 ? (PolylineEditionAdorner)ActiveAdorners[0] : null; }
        }

        protected override PolylineEditionAdorner CreatePooledAdorner()
        {
            return new PolylineEditionAdorner(this, (ViewDesignerServices)Services);
        }
    }

    /// <summary>
    /// Point editing of a polyline: a handle on each point (point 0 is the start point, point k
    /// the end of segment k - 1) that hits as MovePoint at its index, the selected points, and the
    /// preview line from the selected end point to the pointer while points are being added. Its
    /// PolylineEditAdornerTask does the editing while it is shown.
    /// </summary>
    public class PolylineEditionAdorner : MultiActionAdorner<InteractiveOperation>
    {
        private const double HandleSize = 8;

        private readonly ViewDesignerServices _services;
        private readonly PolylineEditAdornerTask _task;
        private readonly List<int> _selectedControlPoints = new List<int>();
        private readonly System.Windows.Shapes.Line _creationLine = new System.Windows.Shapes.Line { Stroke = Brushes.DodgerBlue, StrokeThickness = 1, IsHitTestVisible = false };
        private Canvas _layoutRoot;
        private bool _creationPointEnabled;
        private bool _creationPointShown;
        private bool _closeShown;

        public PolylineEditionAdorner(PolylineEditionAdornerProvider provider, ViewDesignerServices services)
            : base(provider)
        {
            _services = services;
            _task = new PolylineEditAdornerTask(services, provider);
            Template = new ControlTemplate(typeof(PolylineEditionAdorner)) { VisualTree = new FrameworkElementFactory(typeof(Canvas), "LayoutRoot") };
        }

        /// <summary>
        /// The indices of the selected points.
        /// </summary>
        public IList<int> SelectedControlPoints
        {
            get { return _selectedControlPoints; }
        }

        /// <summary>
        /// Whether Ctrl is held, which adds clicked points to the selection.
        /// </summary>
        public bool IsControlPressed { get; set; }

        private Polyline Polyline
        {
            get { return AdornedModel as Polyline; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _layoutRoot = (Canvas)GetTemplateChild("LayoutRoot");
            Update();
        }

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            _selectedControlPoints.Clear();
            _closeShown = false;
            _services.MainTool.AddTaskForSingleSelectedModel(adornedModel.GetDataType(), _task);
            UpdateRelativeProperties(adornedModel, adornedVisual);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect bounds = Services.Tree.GetBounds(AdornedModel);
            if (bounds.IsEmpty)
                return;
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(bounds);
            Canvas.SetLeft(this, newBounds.X);
            Canvas.SetTop(this, newBounds.Y);
            Width = newBounds.Width;
            Height = newBounds.Height;
            Update();
        }

        /// <summary>
        /// The selected point, the last one selected when there are several; -1 when none is.
        /// </summary>
        public int GetSelectedPosition()
        {
            return _selectedControlPoints.Count > 0 ? _selectedControlPoints[_selectedControlPoints.Count - 1] : -1;
        }

        /// <summary>
        /// Selects the point; with multiple the point is added to (or, when selected, taken out
        /// of) the selection, otherwise it becomes the only one. A negative index clears it.
        /// </summary>
        public void SelectControlPoint(int position, bool multiple)
        {
            if (!multiple)
                _selectedControlPoints.Clear();
            if (position >= 0)
            {
                if (multiple && _selectedControlPoints.Contains(position))
                    _selectedControlPoints.Remove(position);
                else if (!_selectedControlPoints.Contains(position))
                    _selectedControlPoints.Add(position);
            }
            UpdateSelectedControlPoints();
        }

        /// <summary>
        /// Selects the two end points of the segment that ends at the position.
        /// </summary>
        public void SelectControlPointsOfBezier(int position)
        {
            SelectControlPoint(position, false);
            if (position > 0)
                SelectControlPoint(position - 1, true);
        }

        public void ClearSelectedPoints()
        {
            _selectedControlPoints.Clear();
            UpdateSelectedControlPoints();
        }

        /// <summary>
        /// Closing joins the last point to the first: offered on an open polyline of two segments
        /// or more while the preview line from one of its ends reaches the other end.
        /// </summary>
        public bool AllowClose()
        {
            return Polyline != null && !Polyline.IsClosed && Polyline.Segments.Count > 1 && _closeShown;
        }

        public void HideCloseAdorner()
        {
            _closeShown = false;
        }

        public void EnableCreationPoint()
        {
            _creationPointEnabled = true;
        }

        public void DisableCreationPoint()
        {
            _creationPointEnabled = false;
            HideCreationPoint();
        }

        public void HideCreationPoint()
        {
            _creationPointShown = false;
            _closeShown = false;
            _creationLine.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Whether points are being added: the preview line follows the pointer from one end.
        /// </summary>
        public bool IsCreationLineEnabled()
        {
            return _creationPointEnabled;
        }

        /// <summary>
        /// Draws the preview line from the selected end point to the position (in model-view
        /// coordinates).
        /// </summary>
        public void MoveCreationPoint(Point positionInModelView)
        {
            var index = GetSelectedPosition();
            if (!_creationPointEnabled || index < 0 || _layoutRoot == null)
                return;
            var from = GetHandleCenter(index);
            var to = Services.LayerServices.ModelViewToAdornerLayerTransformation.Transform(positionInModelView);
            _creationLine.X1 = from.X;
            _creationLine.Y1 = from.Y;
            _creationLine.X2 = to.X - Canvas.GetLeft(this);
            _creationLine.Y2 = to.Y - Canvas.GetTop(this);
            _creationLine.Visibility = Visibility.Visible;
            _creationPointShown = true;
            var last = Polyline.Segments.Count;
            var other = GetHandleCenter(index == 0 ? last : 0);
            _closeShown = (index == 0 || index == last) && Math.Abs(_creationLine.X2 - other.X) <= HandleSize / 2 && Math.Abs(_creationLine.Y2 - other.Y) <= HandleSize / 2;
        }

        /// <summary>
        /// Lays the handles out again after the segments changed.
        /// </summary>
        public void EnableBezierAdornersUpdate()
        {
            Update();
        }

        /// <summary>
        /// Rebuilds the point handles from the polyline.
        /// </summary>
        public void Update()
        {
            if (_layoutRoot == null)
                return;
            _layoutRoot.Children.Clear();
            _layoutRoot.Children.Add(_creationLine);
            if (!_creationPointShown)
                _creationLine.Visibility = Visibility.Collapsed;
            if (Polyline == null)
                return;
            for (int i = 0; i <= Polyline.Segments.Count; i++)
            {
                var handle = new System.Windows.Shapes.Rectangle { Width = HandleSize, Height = HandleSize, Stroke = Brushes.DodgerBlue, StrokeThickness = 1 };
                SetAction(handle, InteractiveOperation.MovePoint);
                SetPosition(handle, i.ToString(CultureInfo.InvariantCulture));
                var center = GetHandleCenter(i);
                Canvas.SetLeft(handle, center.X - HandleSize / 2);
                Canvas.SetTop(handle, center.Y - HandleSize / 2);
                _layoutRoot.Children.Add(handle);
            }
            UpdateSelectedControlPoints();
        }

        /// <summary>
        /// Fills the handles of the selected points.
        /// </summary>
        public void UpdateSelectedControlPoints()
        {
            if (_layoutRoot == null)
                return;
            foreach (var handle in _layoutRoot.Children.OfType<System.Windows.Shapes.Rectangle>())
            {
                int index;
                int.TryParse(GetPosition(handle), NumberStyles.Integer, CultureInfo.InvariantCulture, out index);
                handle.Fill = _selectedControlPoints.Contains(index) ? Brushes.DodgerBlue : Brushes.White;
            }
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            if (AdornedModel != null)
                _services.MainTool.RemoveTaskForSingleSelectedModel(AdornedModel.GetDataType(), _task);
        }

        /// <summary>
        /// The point's place in the adorner: the polyline's limits stretched over the adorner's size.
        /// </summary>
        private Point GetHandleCenter(int index)
        {
            var polyline = Polyline;
            if (polyline == null || index < 0 || index > polyline.Segments.Count)
                return new Point();
            int left = 0, top = 0, right = 0, bottom = 0;
            Polyline.GetLimits(polyline, ref left, ref top, ref right, ref bottom);
            var point = index == 0 ? polyline.StartPoint : polyline.Segments[index - 1].EndPoint;
            double scaleX = right > left && !double.IsNaN(Width) ? Width / (right - left) : 1;
            double scaleY = bottom > top && !double.IsNaN(Height) ? Height / (bottom - top) : 1;
            return new Point((point.X - left) * scaleX, (point.Y - top) * scaleY);
        }
    }
}
