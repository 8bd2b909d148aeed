using System.Windows;
using System.Windows.Media;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The service, providing data related to the registered layers.
    /// </summary>
    public interface ILayerServices
    {
        /// <summary>
        /// Gets all the available layers.
        /// </summary>
        System.Collections.Generic.IEnumerable<ILayer> Layers { get; }

        /// <summary>
        /// Gets the layer known by the given identifier.
        /// </summary>
        /// <param name="id">The identifier of the layer.</param>
        /// <returns>The layer specified by the identifier <i>id</i>.</returns>
        ILayer GetLayer(LayerIdentifier id);

        /// <summary>
        /// Gets the transformation between the specified layers.
        /// </summary>
        /// <param name="fromLayer">The source layer.</param>
        /// <param name="toLayer">The destination layer.</param>
        /// <returns>A matrix that will convert outputs from one layer to inputs for the other.</returns>
        Matrix GetTransformation(ILayer fromLayer, ILayer toLayer);

        /// <summary>
        /// Gets the transformation between the specified layers.
        /// </summary>
        /// <param name="fromLayerId">The identifier of the input layer.</param>
        /// <param name="toLayerId">The identifier of the output layer.</param>
        /// <returns>A matrix that will convert outputs from one layer to inputs for the other.</returns>
        Matrix GetTransformation(LayerIdentifier fromLayerId, LayerIdentifier toLayerId);

        /// <summary>
        /// Gets the transformation from one of the layers to a UIElement.
        /// </summary>
        /// <param name="fromLayer">The source layer.</param>
        /// <param name="toElement">The destination UIElement.</param>
        /// <returns>A matrix that will convert outputs from the layer to inputs for the target element.</returns>
        GeneralTransform GetGeneralTransformation(ILayer fromLayer, UIElement toElement);

        /// <summary>
        /// Gets the transformation from a UIElement to one of the layers.
        /// </summary>
        /// <param name="fromElement">The source element.</param>
        /// <param name="toLayer">The destination layer.</param>
        /// <returns>A matrix that will convert outputs from the source element to inputs for the target layer.</returns>
        GeneralTransform GetGeneralTransformation(UIElement fromElement, ILayer toLayer);

        /// <summary>
        /// Gets the transformation from the input layer to the model view layer.
        /// </summary>
        Matrix InputToModelViewCanvasTransformation { get; }

        /// <summary>
        /// Gets the transformation from the input layer to the adorner layer.
        /// </summary>
        Matrix InputToAdornerLayerTransformation { get; }

        /// <summary>
        /// Gets the transformation from the model view layer to the adorner layer.
        /// </summary>
        Matrix ModelViewToAdornerLayerTransformation { get; }

        /// <summary>
        /// Gets the transformation from the adorner layer to the model view layer.
        /// </summary>
        Matrix AdornerLayerToModelViewTransformation { get; }

        /// <summary>
        /// Gets the transformation from the model view canvas to the specified element.
        /// </summary>
        /// <param name="targetElement">The element to provide the transformation for.</param>
        /// <returns>The transformation to the element.</returns>
        GeneralTransform ModelViewToElementTransformation(UIElement targetElement);

        /// <summary>
        /// Gets the transformation from the specified element to the model view canvas.
        /// </summary>
        /// <param name="targetElement">The element to provide the transformation for.</param>
        /// <returns>The transformation to the element.</returns>
        GeneralTransform ElementToModelViewTransformation(UIElement targetElement);

        /// <summary>
        /// Gets the transformation from the specified element to the input layer.
        /// </summary>
        /// <param name="sourceElement">The element to provide the transformation from.</param>
        /// <returns>The transformation from the element.</returns>
        GeneralTransform ElementToInputTransformation(UIElement sourceElement);

        /// <summary>
        /// Gets the transformation from the specified element to the adorner layer.
        /// </summary>
        /// <param name="targetElement">The element to provide the transformation for.</param>
        /// <returns>The transformation to the element.</returns>
        GeneralTransform ElementToAdornerTransformation(UIElement targetElement);

        /// <summary>
        /// Gets the adorners whose visuals are at the specified host position, topmost first.
        /// </summary>
        /// <param name="hostPosition">The position relative to the host.</param>
        System.Collections.Generic.IEnumerable<Infragistics.Designers.Features.IAdorner> GetAdornersAt(Point hostPosition);
    }
}
