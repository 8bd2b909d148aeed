using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for designer's *Layer classes that can contain and present information in a form of
    /// WPF's UIElements. <strong>InternalLayer</strong> is more low-level class and usually used by designer's core subsystems exclusively.
    /// </summary>
    public interface IInternalLayer
    {
        /// <summary>
        /// Gets the public identifier of this instance.
        /// </summary>
        LayerIdentifier Identifier { get; }

        /// <summary>
        /// Gets a translate transform used for transforming any point or rectangle from current platform-specific coordinate
        /// system to current platform-specific coordinate system.
        /// </summary>
        /// <param name="element"><strong>UIElement</strong> which is a part of layer's tree.</param>
        /// <remarks>Use <see cref="GeneralTransform.Transform"/> method to transform points and rectangles.</remarks>
        /// <returns>GeneralTransform instance used for specific type of transform.</returns>
        /// <exception cref="System.ArgumentNullException">An attempt to pass null instead of a valid UIElement.</exception>
        /// <exception cref="System.ArgumentException">GeneralTransform to specified <b>visual</b> could not be built.</exception>
        GeneralTransform GetTransformTo(UIElement element);

        /// <summary>
        /// Gets a translate transform used for transforming any point or rectangle from current platform-specific coordinate
        /// system to current platform-specific coordinate system.
        /// </summary>
        /// <param name="element"><strong>UIElement</strong> which is a part of layer's tree.</param>
        /// <remarks>Use <see cref="GeneralTransform.Transform"/> method to transform points and rectangles.</remarks>
        /// <returns>GeneralTransform instance used for specific type of transform.</returns>
        /// <exception cref="System.ArgumentNullException">An attempt to pass null instead of a valid UIElement.</exception>
        /// <exception cref="System.ArgumentException">GeneralTransform to specified <b>visual</b> could not be built.</exception>
        GeneralTransform GetTransformFrom(UIElement element);

        /// <summary>
        /// Updates layer layout.
        /// </summary>
        void UpdateVisualLayout();

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="containerServices">Container services.</param>
        void Initialize(IContainerServices containerServices);
    }
}
