using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using QuikGraph;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a line between two states.
    /// </summary>
    public class ConnectorVisual : IEdge, IRenderedElement
    {
        /// <summary>
        /// Creates a connector.
        /// </summary>
        public ConnectorVisual()
        {
            // Starts fully opaque; every other property keeps its default value until the caller
            // assigns it.
            Opacity = 1.0;
        }

        /// <summary>
        /// Indicates to the renderer that the primary flow should not be visible at this time.
        /// </summary>
        public bool IsSecondary { get; set; }
        /// <summary>
        /// Gets or sets the default stroke when the element is not selected, bolded or otherwise touched.
        /// </summary>
        public Color DefaultStrokeColor { get; set; }
        /// <summary>
        /// Gets or sets the ending X coordinate for manual layout.
        /// </summary>
        public int EndX { get; set; }
        /// <summary>
        /// Gets or sets the ending Y coordinate for manual layout.
        /// </summary>
        public int EndY { get; set; }
        /// <summary>
        /// Gets the left position of the connector.
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// Gets the top position of the connector.
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Gets the width of the connector.
        /// </summary>
        public int Width { get { return Math.Abs(EndX - X); } set { EndX = X + value; } }
        /// <summary>
        /// Gets the height of the connector.
        /// </summary>
        public int Height { get { return Math.Abs(EndY - Y); } set { EndY = Y + value; } }

        /// <summary>
        /// Gets the width of the arrow head.
        /// </summary>
        public int ArrowWidth { get; set; }
        /// <summary>
        /// Gets the height of the arrow head.
        /// </summary>
        public int ArrowHeight { get; set; }
        /// <summary>
        /// Gets the path for the arrow head.
        /// </summary>
        public ArrowType ArrowType { get; set; }
        /// <summary>
        /// Gets the position of the start of the arrow.
        /// </summary>
        public ArrowSource ArrowSource { get; set; }
        /// <summary>
        /// Gets the current stroke color.
        /// </summary>
        public Color StrokeColor { get; set; }
        /// <summary>
        /// Gets the current opacity.
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// Gets the source state of this edge.
        /// </summary>
        public INode Source { get; set; }
        /// <summary>
        /// Gets the target node of this edge.
        /// </summary>
        public INode Target { get; set; }
    }
}
