using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for <strong>VisualStructureBuilder</strong> types that are responsible for building layers structure and
    /// materializing them on the (physical) visual tree.
    /// <p/>Layers are logical and conceptual entities that build upon more lower-level API in a form o WPF's UIElements.
    /// This abstraction allows for better decoupling of designer's implementation from platform-specific code.
    /// </summary>
    public interface IVisualStructureBuilder
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="containerServices">Container services.</param>

        void BuildLayersStructure(IContainerManager containerServices);

        /// <summary>
        /// Initializes the visual of this instance.
        /// </summary>
        void InitializeVisual();

        /// <summary>
        /// Gets the rooted (physical) visual object for this instance.
        /// </summary>
        FrameworkElement DesignerRootVisual { get; }

        /// <summary>
        /// Gets whether visual part of this instance is initialized.
        /// </summary>
        bool IsVisualInitialized { get; }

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
        /// Gets or sets whether the designer is active.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Raised when layers are available.
        /// </summary>
        event EventHandler LayerVisualInitialized;
    }

    /// <summary>
    /// Indicates the alignment of the layer when its tranform has changed.
    /// </summary>
    public enum LayerAlignment
    {
        /// <summary>
        /// Align the layer by scaling.
        /// </summary>
        Scale = 0,
        /// <summary>
        /// Align the layer by moving.
        /// </summary>
        Translate = 1,
        /// <summary>
        /// Align the layer by moving and scaling.
        /// </summary>
        ScaleTranslate = 2,
        /// <summary>
        /// The layer asks for no alignment of its own; AutomaticAlignedLayer handles it as it handles Scale.
        /// </summary>
        None = 3
    }
}
