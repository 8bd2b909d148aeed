/*
 * Declares one contract that renders a model object, with its view model, into a UIObject.
 */
using Infragistics.Models.Data;
using System;

namespace Infragistics.Models.Presentation
{
    public interface IObjectRenderer
    {
        UIObject Render(DataObject obj, DataObject viewModel, Func<string, object> getViewChild, DataRendererBindingContext context);
    }
}
