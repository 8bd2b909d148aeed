using System;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// A rendered flow element that is also IDisposable. Unbind detaches the data source that Bind
    /// attached.
    /// </summary>
    public interface IFlowItem : IRenderedElement, IDisposable
    {
        /// <summary>
        /// Gets the ZIndex of the item in the designer canvas.
        /// </summary>
        int ZIndex { get; }

        /// <summary>
        /// Binds the renderer to a data source.
        /// </summary>
        void Bind();

        /// <summary>
        /// Unbinds the renderer from the current data source.
        /// </summary>
        void Unbind();
    }
}
