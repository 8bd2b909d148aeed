using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers.Features;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for *Layer types that can contain adorners.
    /// </summary>
    public interface IAdornerLayer : IInternalLayer
    {
        /// <summary>
        /// Adds specified adorner to the layer.
        /// </summary>
        /// <param name="adorner">Adorner to add.</param>
        void AddAdorner(IAdorner adorner);

        /// <summary>
        /// Removes specified adorner from the layer.
        /// </summary>
        /// <param name="adorner">Adorner to remove.</param>
        void RemoveAdorner(IAdorner adorner);

        /// <summary>
        /// Gets whether this instance contains specified adorner.
        /// </summary>
        /// <param name="adorner">Adorner whose existance in this layer should be verified.</param>
        /// <returns>True if <paramref name="adorner"/> exists; false, otherwise.</returns>
        bool Contains(IAdorner adorner);

        /// <summary>
        /// Gets adorners located on this layer.
        /// </summary>
        IEnumerable<IAdorner> Adorners { get; }

        /// <summary>
        /// Gets the number of adorners on this layer.
        /// </summary>
        int AdornerCount { get; }

        /// <summary>
        /// Gets whether specified <paramref name="visual"/> has been attached to one of this layer adornment.
        /// </summary>
        /// <param name="visual">Visual whose existance in any adornment on this layer should be verified.</param>
        /// <returns>True if <paramref name="visual"/> exists in any of child adornments; false, otherwise.</returns>
        bool IsAdornerVisualAttached(FrameworkElement visual);

        /// <summary>
        /// Gets the topmost adorner that is placed at given position.
        /// </summary>
        /// <param name="hostPosition">Position to examine, in <see cref="IVisualStructureBuilder.DesignerRootVisual"/>'s coordinate system.</param>
        /// <returns>Instance of <see cref="IAdorner"/> or null.</returns>
        IAdorner GetTopmostAdornerAt(Point hostPosition);

        /// <summary>
        /// Gets the root canvas of this instance.
        /// </summary>
        Canvas RootCanvas { get; }
    }
}
