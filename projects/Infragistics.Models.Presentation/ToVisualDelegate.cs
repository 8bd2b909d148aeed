using Infragistics.Models.Data;
using System.Threading.Tasks;
using System.Windows;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Represents the method that will be used to convert a model object and its associated visual 
    /// implementaiton into a <see cref="UIElement"/>
    /// </summary>
    /// <param name="model">Model object.  May be <c>null</c> such as when this method is called to return the <c>null</c> case.</param>
    /// <param name="visual">The corresponding visual element.  May be <c>null</c> such as when this method is called to return the <c>null</c> case.</param>
    /// <param name="context">The rendering context.</param>
    /// <returns>Returns the <see cref="UIElement"/> corresponding to the visual element output by the
    /// rendering operation.</returns>
    public delegate Task<UIElement> ToVisualDelegate(DataObject model, object visual, IRenderContext context);
}
