using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Controls.Editors;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a line between two states.
    /// </summary>
    public class Connector : ViewModelBase, IEdge, IFlowItem, IRenderedElement, IDisposable
    {
        /// <summary>
        /// Each highlight flag raises change notifications for IsHighlighted, ZIndex and
        /// HighlightKind too, because all three are computed from these flags.
        /// </summary>
        private bool _isStateHighlighted;
        private bool _isTriggerHighlighted;
        private bool _isSourceHighlighted;
        private bool _isTargetHighlighted;
        private int _x, _y;

        #region Constructor

        /// <summary>
        /// Creates a connector.
        /// </summary>
        public Connector()
        {
            Triggers = new ObservableCollection<ConnectorTrigger>();
        }

        #endregion

        /// <summary>
        /// Gets the layer index.
        /// </summary>
        public virtual int ZIndex
        {
            // A highlighted connector is drawn on layer 1 so it sits above ordinary connectors on
            // layer 0.
            get { return IsHighlighted ? 1 : 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the connector is shared.
        /// </summary>
        public virtual bool IsShared
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this connector is highlighted for any reason.
        /// </summary>
        public bool IsHighlighted
        {
            get { return HighlightKind != HighlightKind.None; }
        }

        /// <summary>
        /// Gets the kind of highlighting this connector exhibits.
        /// </summary>
        public HighlightKind HighlightKind
        {
            // The order of the checks sets the priority: trigger beats target, target beats
            // source. IsStateHighlighted is never checked, so on its own it leaves the kind as
            // None.
            get
            {
                if (IsTriggerHighlighted)
                    return ToolBars.States.HighlightKind.Trigger;
                if (IsTargetHighlighted)
                    return ToolBars.States.HighlightKind.Target;
                if (IsSourceHighlighted)
                    return ToolBars.States.HighlightKind.Source;

                return ToolBars.States.HighlightKind.None;
            }
        }

        /// <summary>
        /// Indicates to the renderer that the primary flow should not be visible at this time.
        /// </summary>
        public virtual bool IsSecondary { get; set; }

        /// <summary>
        /// Gets a value indicating whether this connector is not linked to any source or target.
        /// </summary>
        public bool IsDisconnected
        {
            // True when the connector has no triggers left, whatever SourceState and TargetState
            // hold.
            get { return Triggers.Count == 0; }
        }

        INode IEdge.Source
        {
            get { return SourceState; }
        }

        INode IEdge.Target
        {
            get { return TargetState; }
        }

        /// <summary>
        /// Gets a list of triggers that connect these states.
        /// </summary>
        public ObservableCollection<ConnectorTrigger> Triggers { get; private set; }

        /// <summary>
        /// The source view model.
        /// </summary>
        public TargetViewModel SourceState { get; set; }

        /// <summary>
        /// The target view model.
        /// </summary>
        public TargetViewModel TargetState { get; set; }

        /// <summary>
        /// Gets the owning flow.
        /// </summary>
        public StatesFlowViewModel Flow
        {
            // Needs SourceState to be set; after Dispose clears it, this and everything that reads
            // Flow will throw.
            get { return SourceState.Flow; }
        }

        /// <summary>
        /// Gets a value indicating whether this transition represents currenlty visible states.
        /// </summary>
        public bool IsCurrentTransition
        {
            // Compares by reference against the flow's current source and target states.
            get { return Flow.CurrentSource == SourceState && Flow.CurrentTarget == TargetState; }
        }

        /// <summary>
        /// Gets the position of the start of the arrow.
        /// </summary>
        public ArrowSource ArrowSource { get; set; }

        /// <summary>
        /// Gets the path for the arrow head.
        /// </summary>
        public ArrowType ArrowType { get; set; }

        /// <summary>
        /// Gets a value indicating whether the connector leads to or from the highlighted state.
        /// </summary>
        public bool IsStateHighlighted
        {
            get { return _isStateHighlighted; }
            // SetValue also raises notifications for the computed properties that bindings read,
            // so the view sees the new ZIndex and HighlightKind.
            set { SetValue(ref _isStateHighlighted, value, "IsStateHighlighted", "IsHighlighted", "ZIndex", "HighlightKind"); }
        }

        /// <summary>
        /// Gets a value indicating whether the connector leads to or from the highlighted trigger.
        /// </summary>
        public bool IsTriggerHighlighted
        {
            get { return _isTriggerHighlighted; }
            set { SetValue(ref _isTriggerHighlighted, value, "IsTriggerHighlighted", "IsHighlighted", "ZIndex", "HighlightKind"); }
        }

        /// <summary>
        /// Gets a value indicating whether the connector leads directly from (but not to) a highlighted trigger.
        /// </summary>
        public bool IsSourceHighlighted
        {
            get { return _isSourceHighlighted; }
            set { SetValue(ref _isSourceHighlighted, value, "IsSourceHighlighted", "IsHighlighted", "ZIndex", "HighlightKind"); }
        }

        /// <summary>
        /// Gets a value indicating whether the connector leads directly to (but not from) a highlighted trigger.
        /// </summary>
        public bool IsTargetHighlighted
        {
            get { return _isTargetHighlighted; }
            set { SetValue(ref _isTargetHighlighted, value, "IsTargetHighlighted", "IsHighlighted", "ZIndex", "HighlightKind"); }
        }

        #region IRenderedElement implementation

        /// <summary>
        /// Gets the left position of the connector.
        /// </summary>
        public int X
        {
            get { return _x; }
            set { SetValue(ref _x, value, "X"); }
        }
        /// <summary>
        /// Gets the top position of the connector.
        /// </summary>
        public int Y
        {
            get { return _y; }
            set { SetValue(ref _y, value, "Y"); }
        }
        /// <summary>
        /// Gets a value indicating whether this connector can be selected.
        /// </summary>
        public bool IsSelectable
        {
            get { return false; }
        }
        /// <summary>
        /// Gets the width of the connector.
        /// </summary>
        public int Width
        {
            // Absolute value, so a connector ending left of X still reports a positive width. The
            // setter always puts EndX to the right of X.
            get { return Math.Abs(EndX - X); }
            set { EndX = X + value; }
        }
        /// <summary>
        /// Gets the height of the connector.
        /// </summary>
        public int Height
        {
            get { return Math.Abs(EndY - Y); }
            set { EndY = Y + value; }
        }
        /// <summary>
        /// Gets the path data for this connector.
        /// </summary>
        public Geometry Geometry
        {
            // Builds a new geometry on every read. Update raises change notification for Geometry
            // so bindings read it again after the positions change.
            get { return LoadGeometry(); }
        }

        /// <summary>
        /// Gets or sets the ending X coordinate for manual layout.
        /// </summary>
        public int EndX { get; set; }
        /// <summary>
        /// Gets or sets the ending Y coordinate for manual layout.
        /// </summary>
        public int EndY { get; set; }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes any data and handlers used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Clears the state references and disposes every trigger. After this, Triggers is
            // null, so IsDisconnected and Flow will throw if read.
            TargetState = null;
            SourceState = null;

            if (Triggers != null)
            {
                Triggers.ForEach(t => t.Dispose());
                Triggers = null;
            }
        }

        #endregion

        internal virtual void Update()
        {
            // Raises change notification for every layout-dependent property at once, because the
            // auto-properties EndX and EndY raise nothing when set.
            RaisePropertyChanged("IsDisconnected", "Geometry", "Height", "Width", "X", "Y", "EndX", "EndY");
        }

        private Geometry LoadGeometry()
        {
            // Points are relative to (X, Y). A shared connector stops short by
            // SharedConnectorPointerWidth to leave room for its pointer.
            var X1 = X;
            var Y1 = Y;
            var X2 = IsShared ? EndX - Flow.SharedConnectorPointerWidth : EndX;
            var Y2 = EndY;
            var ArrowWidth = Flow.ArrowWidth;
            var ArrowHeight = Flow.ArrowHeight;
            int Right = X2 - X1;
            int Bottom = Y2 - Y1;


            // straight
            if (ArrowType == ArrowType.Straight || Math.Abs(Y1 - Y2) < 2)
            {
                // Builds the arrow along the positive x axis and then rotates it by the
                // connector's angle. For example, with Right=30 and Bottom=40 the length is 50 and
                // the head's base sits at 50-ArrowWidth.
                var length = Math.Sqrt(Right * Right + Bottom * Bottom);
                var downHeadPoint = new Point(length - ArrowWidth, 0);
                var upHeadPoint = new Point(length - ArrowWidth, -ArrowHeight);
                var downPoint = new Point(length - ArrowWidth, ArrowHeight);

                var angle = Math.Atan2(Y2 - Y1, X2 - X1);
                var cos = Math.Cos(angle);
                var sin = Math.Sin(angle);
                downHeadPoint = new Point(
                    downHeadPoint.X * cos - downHeadPoint.Y * sin,
                    downHeadPoint.X * sin + downHeadPoint.Y * cos);
                upHeadPoint = new Point(
                    upHeadPoint.X * cos - upHeadPoint.Y * sin,
                    upHeadPoint.X * sin + upHeadPoint.Y * cos);
                downPoint = new Point(
                    downPoint.X * cos - downPoint.Y * sin,
                    downPoint.X * sin + downPoint.Y * cos);

                var pathGeometry = new PathGeometry();
                var pathFigures = pathGeometry.Figures;
                var figure1 = new PathFigure();

                figure1.StartPoint = new Point(0, 0);
                figure1.IsFilled = true;
                // The figure goes out to the arrow head and back over the same points, so the
                // filled shape has no area except the triangular head.
                figure1.Segments.Add(new LineSegment { Point = new Point(0, 0) });
                figure1.Segments.Add(new LineSegment { Point = downHeadPoint });
                figure1.Segments.Add(new LineSegment { Point = upHeadPoint });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = downPoint });
                figure1.Segments.Add(new LineSegment { Point = downHeadPoint });
                pathFigures.Add(figure1);

                return pathGeometry;
            }

            // bottom
            if (ArrowSource == ArrowSource.Bottom)
            {
                var pathGeometry = new PathGeometry();
                var pathFigures = pathGeometry.Figures;
                var figure1 = new PathFigure();

                figure1.StartPoint = new Point(0, 0);
                figure1.IsFilled = true;
                // Drops straight down to the target's height, then runs horizontally to the head,
                // and finally comes back along the same lines.
                figure1.Segments.Add(new LineSegment { Point = new Point(0, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom - ArrowHeight) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom + ArrowHeight) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(0, Bottom) });
                pathFigures.Add(figure1);

                return pathGeometry;
            }

            // top
            if (ArrowSource == ArrowSource.Top)
            {
                // Unlike Right, this ignores the shared pointer offset. For example, with X=10 and
                // EndX=110 the vertical leg is at x=50.
                var middleX = (EndX - X) / 2;

                var pathGeometry = new PathGeometry();
                var pathFigures = pathGeometry.Figures;
                var figure1 = new PathFigure();

                figure1.StartPoint = new Point(0, 0);
                figure1.IsFilled = true;
                figure1.Segments.Add(new LineSegment { Point = new Point(middleX, 0) });
                figure1.Segments.Add(new LineSegment { Point = new Point(middleX, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom - ArrowHeight) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom + ArrowHeight) });
                figure1.Segments.Add(new LineSegment { Point = new Point(Right - ArrowWidth, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(middleX, Bottom) });
                figure1.Segments.Add(new LineSegment { Point = new Point(middleX, 0) });
                pathFigures.Add(figure1);

                return pathGeometry;
            }

            // Reached only when ArrowSource is neither Bottom nor Top and the arrow is not drawn
            // straight.
            throw DataContract.RaiseUnexpectedEnumValue(ArrowSource);
        }

        void IFlowItem.Bind()
        {
            Bind();
        }

        void IFlowItem.Unbind()
        {
            Unbind();
        }
    }
}
