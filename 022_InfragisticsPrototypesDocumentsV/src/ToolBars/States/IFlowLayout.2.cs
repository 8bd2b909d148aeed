using System.Windows;
using Infragistics.Prototypes.Documents.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a flow layout element.
    /// </summary>
    public interface IFlowLayout : IContentElement
    {
        /// <summary>
        /// Gets the default center.
        /// </summary>
        Point DefaultCenter
        {
            get;
        }

        /// <summary>
        /// Gets or sets the shared connector pointer width.
        /// </summary>
        int SharedConnectorPointerWidth
        {
            // All sizes here are integers in layout units. A change takes effect through
            // ReapplyParameters.
            get; set;
        }

        /// <summary>
        /// Gets or sets the elements thickness.
        /// </summary>
        int ConnectorThickness
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the selected thickness.
        /// </summary>
        int SelectedThickness
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the target thickness.
        /// </summary>
        int TargetThickness
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the arrow width.
        /// </summary>
        int ArrowWidth
        {
            get; set;
        }

        /// <summary>
        /// Gets the maximum zoom value.
        /// </summary>
        /// <param name="viewportRealWidth">The width of the viewport in real pixels.</param>
        /// <param name="viewportRealHeight">The height of the viewport in real pixels.</param>
        int GetMaximumZoom(double viewportRealWidth, double viewportRealHeight);

        /// <summary>
        /// Reapplies the layout parameters.
        /// </summary>
        void ReapplyParameters();

        /// <summary>
        /// Relayouts the content elements using the specified zoom factor and returns the transation offset needed to bring the requested item into the center of the viewport (if relevant) which may put the viewport content out of bounds.
        /// </summary>
        /// <param name="newScale">The desired zoom factor.</param>
        /// <param name="translatePoint">The resulting translate offset.</param>
        void Relayout(double newScale, ref Point translatePoint);
    }
}
