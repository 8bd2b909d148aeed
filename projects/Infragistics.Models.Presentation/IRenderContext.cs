using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Provides access to rendering-specific properties during construction / initialization
    /// of the visual representation.
    /// </summary>
    /// <remarks>
    /// This interface is implemented by DataRendererBindingContext. The interface is only
    /// used to not expose all context data.
    /// </remarks>
    public interface IRenderContext
    {

        /// <summary>
        /// Returns mapped UI element.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>The UI element or null if not rendered by this context</returns>
        UIElement ToUIElement(DataObject obj);
        /// <summary>
        /// Async form of ToUIElement; the result completes after the element has been made, which
        /// some renderers do lazily.
        /// </summary>
        Task<UIElement> ToUIElementAsync(DataObject obj);
        /// <summary>
        /// Finds the model behind a rendered element. When throwIfNotFound is false, an element not
        /// produced here gives null instead of an exception.
        /// </summary>
        DataObject ToDataObject(UIElement element, bool throwIfNotFound = true);
        /// <summary>
        /// Root element of the visual output for this context.
        /// </summary>
        UIElement Root { get; }

        /// <summary>
        /// Updates the bindings for the corresponding item.
        /// </summary>
        /// <param name="obj">The model object</param>
        /// <param name="propertyName">The name of the changed property</param>
        void UpdateBindings(DataObject obj, string propertyName);

        /// <summary>
        /// Indicates if rendering is for design surface
        /// 
        /// </summary>
        bool IsDesignMode { get; }
    }
}
