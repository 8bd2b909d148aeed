/*
 * Holds the layout and look of one transition-target box in a state-flow diagram: integer position
 * and size, colors, border and opacity, plus the transition and scene instance it stands for and
 * the edges attached to it.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Interactions;
using QuikGraph;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class TargetVisual : INode, IRenderedElement
	{
		private readonly List<IEdge> _edges;

		public TargetVisual(FlowVisual flow)
		{
			Flow = flow;
			// Opacity starts fully opaque; the colors and border thickness keep their default
			// values until set.
			Opacity = 1;
			_edges = new List<IEdge>();
		}

		public SceneTransition Transition { get; set; }
		public SceneInstance Target { get; set; }
		public FlowVisual Flow { get; private set; }

		public Color DefaultBorderColor { get; set; }
		public int DefaultBorderThickness { get; set; }

		public object Model { get; set; }

		public int Width { get; set; }
		public int Height { get; set; }

		public int X { get; set; }
		public int Y { get; set; }

		/// <summary>
		/// EndX and EndY are the far edges; setting one keeps X or Y fixed and resizes instead,
		/// e.g. X = 10 and EndX set to 50 gives Width 40.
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

		public Color FillColor { get; set; }
		public Color BorderColor { get; set; }
		public int BorderThickness { get; set; }
		public double Opacity { get; set; }

		public IEnumerable<IEdge> Connectors
		{
			get
			{
				return _edges;
			}
		}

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
