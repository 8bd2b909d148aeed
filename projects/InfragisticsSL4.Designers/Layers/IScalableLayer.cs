using System;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for capturing the state of zoom / scale.
    /// </summary>
    public interface IScalableLayer
    {
        /// <summary>
        /// Occurs when the scale of the layer has changed.
        /// </summary>
        event EventHandler ScaleChanged;

        /// <summary>
        /// Gets the current scale of the layer.
        /// </summary>
        double Scale { get; }
    }
}
