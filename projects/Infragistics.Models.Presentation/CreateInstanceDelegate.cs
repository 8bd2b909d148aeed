using Infragistics.Models.Data;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Delegate that produces visual items for a given model and context.
    /// The returned object can be of any type. The framework will then
    /// determine which corresponding value converter can be used to 
    /// convert it to a <see cref="System.Windows.UIElement"/>.
    /// </summary>
    /// <param name="model">Model object. If this is null, the return must be null or else an exception will be thrown.</param>
    /// <param name="context">The context of the rendering operation.</param>
    /// <returns>The contents of the visual tree to be used given the provided model and context.</returns>
    public delegate object CreateInstanceDelegate(DataObject model, IRenderContext context);
}
