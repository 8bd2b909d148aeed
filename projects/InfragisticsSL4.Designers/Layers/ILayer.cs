using System.Windows;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides abstraction for designer's layers. Layers are vertically stacked surfaces that can present
    /// information and/or accept input from the user and forward gestures and commands to designer's subsystems.
    /// Layers are an important building block for abstracting away platform-specific information and design canvas
    /// and make that layered structure accessible for other subsystems of the designer.
    /// </summary>
    public interface ILayer : ICoordinateSystem
    {
        /// <summary>
        /// Gets the public identifier of this instance.
        /// </summary>
        LayerIdentifier Identifier { get; }
    }
}
