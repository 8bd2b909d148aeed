using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a state in the flow.
    /// </summary>
    public interface IFlowItem : IRenderedElement, IDisposable
    {
        /// <summary>
        /// Gets the z-index property.
        /// </summary>
        int ZIndex
        {
            // Read-only here; the implementer decides the value used for stacking.
            get;
        }

        /// <summary>
        /// Binds the screen to the state.
        /// </summary>
        void Bind();

        /// <summary>
        /// Unbinds the screen from the state.
        /// </summary>
        void Unbind();
    }
}
