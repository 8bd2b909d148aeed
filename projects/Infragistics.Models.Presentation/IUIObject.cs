using Infragistics.Models.Data;
using System;
using System.Windows;

namespace Infragistics.Models.Presentation
{
    using System.Threading.Tasks;

    /// <summary>
    /// Internal interface for interacting with UIObjects in a way that is otherwise independent of the type of <see cref="UIObject"/>.
    /// </summary>
    interface IUIObject : IDisposable
    {
        /// <summary>
        /// Gets the <see cref="DataObject"/> whose representation this is.
        /// </summary>
        DataObject Model { get; }

        /// <summary>
        /// Gets the <see cref="RenderedObject"/> that this is a part of.
        /// </summary>
        RenderedObject RenderedObject { get; }

        /// <summary>
        /// Gets the <see cref="UIElement"/> that represents the given target object.
        /// </summary>
        /// <param name="targetObject">The rendered object to convert.</param>
        Task<UIElement> ToUIElement(object targetObject);
    }
}
