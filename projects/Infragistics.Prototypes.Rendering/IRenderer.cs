using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Prototypes.Rendering
{
    /// <summary>
    /// Represents an object that performs model-based rendering onto a pixel-based display.
    /// </summary>
    public interface IRenderer
    {
        /// <summary>
        /// Calls when the data model has changed or when one or more components of the renderer have changed and need to be re-rendered.
        /// </summary>
        void Update();

        /// <summary>
        /// Returns the collection of models at the specified location.
        /// </summary>
        IEnumerable<object> HitModels(int x, int y);


        /// <summary>
        /// Gets the bounds of the specified model.
        /// </summary>
        /// <param name="model">The model whose bounds are returned.</param>
        /// <returns>The area of the rendered model.</returns>
        Rect GetBounds(object model);
    }
}
