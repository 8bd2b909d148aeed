using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// A view model rendered from a model: the model and the context that renders it to its visual.
    /// </summary>
    public interface IRenderToViewModel<TModel, TVisual>
        where TModel : DataObject
        where TVisual : UIElement
    {
        IRenderContext RenderContext { get; }

        TModel Model { get; }
    }
}
