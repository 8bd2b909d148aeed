using System.Diagnostics.CodeAnalysis;
using Infragistics.Reports.Client;
using Infragistics.Reports.Engine;
using Infragistics.Reports.Server;

namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Hands out child viewboxes, which callers return through ReleaseViewbox when done.
    /// </summary>
    internal interface IViewboxFactory
    {
        System.Windows.Controls.Viewbox GetChildViewbox();

        void ReleaseViewbox(System.Windows.Controls.Viewbox viewbox);

        /// <summary>
        /// Write-only; the root viewbox is set by the owner and cannot be read back.
        /// </summary>
        System.Windows.Controls.Viewbox RootViewbox { set; }

        /// <summary>
        /// Both readable and settable, so callers may mark whether the visual is ready.
        /// </summary>
        bool IsVisualReady { get; set; }

    }

    /// <summary>
    /// Specifies the directions in which the report can be placed to fit perfectly inside the viewer dimensions.
    /// </summary>
    public enum PageFit
    {
        /// <summary>
        /// Empty value.
        /// </summary>
        ZoomScale,
        /// <summary>
        /// The report should be aligned to width.
        /// </summary>
        Width,
        /// <summary>
        /// The report should be aligned to page.
        /// </summary>
        Page,
    }
}
