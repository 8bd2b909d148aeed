/*
 * Holds the drawable state of one node in the scene-flow diagram: its rectangle, fill and border
 * colours, opacity and the edges attached to it. StatesRenderer reads these values on every Update
 * and walks Connectors right after drawing the node, while the animations in
 * StatesRendererAnimations change Opacity, BorderColor and BorderThickness between frames.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class TargetVisual : INode, IRenderedElement
    {
        private readonly List<IEdge> _edges;

        public TargetVisual(FlowVisual flow)
        {
            Flow = flow;
            // Starts fully opaque; the add-target animation drives it from 0 up to 1.
            Opacity = 1.0;
            _edges = new List<IEdge>();
        }

        public SceneTransition Transition { get; set; }
        public SceneInstance Target { get; set; }

        public FlowVisual Flow { get; private set; }

        public Color DefaultBorderColor { get; set; }
        public int DefaultBorderThickness { get; set; }

        #region Implementation of IRenderedElement

        public object Model { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        /// <summary>
        /// Setting EndX changes Width and keeps X, so X = 10 followed by EndX = 50 gives Width 40;
        /// set X first or the width comes out wrong. EndY works the same way with Y and Height.
        /// </summary>
        public int EndX
        {
            get
            {
                return X + Width;
            }
            set
            {
                Width = value - X;
            }
        }

        public int EndY
        {
            get
            {
                return Y + Height;
            }
            set
            {
                Height = value - Y;
            }
        }

        #endregion

        #region Implementation of IState

        public Color FillColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }
        public double Opacity { get; set; }

        /// <summary>
        /// Returns the live list rather than a copy, so calling AddEdge or RemoveEdge while it is
        /// being enumerated makes the enumeration throw.
        /// </summary>
        public IEnumerable<IEdge> Connectors
        {
            get
            {
                return _edges;
            }
        }
        #endregion

        public void AddEdge(IEdge edge)
        {
            _edges.Add(edge);
        }

        public void RemoveEdge(IEdge edge)
        {
            _edges.Remove(edge);
        }
    }
}
