using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for managing designer's layered structure. <strong>LayerManager</strong> implements generic
    /// behavior on top of the <see cref="IVisualStructureBuilder"/> and allows access to the concrete instances.
    /// Through <strong>LayerManager</strong> core subsystems such as tools or adorners, can gain access to designer's layers
    /// and forward commands and gestures to them.
    /// <p/><strong>Note:</strong>
    /// <p/><strong>LayerManager</strong> is used internally and designer platform users can rely on mechanism
    /// provided through <see cref="IVisualServices"/>. This type is constructed implicitly by the framework and
    /// programmers can simply access provided functionalities as needed.
    /// </summary>
    public interface ILayerManager : IDisposable
    {
        /// <summary>
        /// Occurs when layers are available.
        /// </summary>
        event EventHandler LayersInitialized;

        /// <summary>
        /// Gets whether layers are initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets the top-level rooted UI element of this instance. All layers and child elements are
        /// located in the visual tree of this instance.
        /// </summary>
        FrameworkElement DesignerRootVisual { get; }

        // *LayerType layers

        /// <summary>
        /// Gets the instance of <see cref="IModelViewLayer"/>.
        /// </summary>
        IModelViewLayer ModelViewLayer { get; }

        /// <summary>
        /// Gets the instance of <see cref="IAdornerLayer"/>.
        /// </summary>
        IAdornerLayer AdornerLayer { get; }

        /// <summary>
        /// Gets the collection of <see cref="IInputCaptureLayer"/> types.
        /// </summary>
        IEnumerable<IInputCaptureLayer> InputLayers { get; }

        /// <summary>
        /// Gets the default instance of <see cref="IInputCaptureLayer"/>.
        /// </summary>
        IInputCaptureLayer DefaultInputLayer { get; }

        /// <summary>
        /// Gets all layer implementations.
        /// </summary>
        IEnumerable<IInternalLayer> AllLayers { get; }

        /// <summary>
        /// Gets an instance of <see cref="IInternalLayer"/> that is an internal presentation of specified
        /// <paramref name="layer"/>.
        /// </summary>
        /// <param name="layer">External representation of instance of <see cref="IInternalLayer"/>.</param>
        /// <returns>Instance of <see cref="IInternalLayer"/>.</returns>
        IInternalLayer GetInternalLayer(ILayer layer);

        /// <summary>
        /// Gets an instance of <see cref="ILayer"/> that is an external representation of specified
        /// <paramref name="layer"/>.
        /// </summary>
        /// <param name="layer">Instance of <see cref="IInternalLayer"/>.</param>
        /// <returns>Instance of <see cref="ILayer"/> that is an external representation of <paramref name="layer"/>.</returns>
        ILayer GetExternalLayer(IInternalLayer layer);
    }
}
