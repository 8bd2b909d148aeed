/*
 * Describes a content element that lays out the flow, exposing a default center, connector and
 * arrow sizes, and a maximum zoom for a given viewport.
 */
using System.Windows;
using Infragistics.Prototypes.Documents.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public interface IFlowLayout : IContentElement
    {
        Point DefaultCenter { get; }

        int SharedConnectorPointerWidth { get; set; }

        int ConnectorThickness { get; set; }

        int SelectedThickness { get; set; }

        int TargetThickness { get; set; }

        int ArrowWidth { get; set; }


        int GetMaximumZoom(double viewportRealWidth, double viewportRealHeight);

        void ReapplyParameters();

        /// <summary>
        /// The translate point is passed by reference, so a relayout at the new scale can change
        /// the caller's offset.
        /// </summary>
        void Relayout(double newScale, ref Point translatePoint);
    }
}
