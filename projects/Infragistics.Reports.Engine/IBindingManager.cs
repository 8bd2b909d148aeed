namespace Infragistics.Reports.Engine
{
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Evaluates the bindings of a report item and sets the bound properties.
    /// </summary>
    internal interface IBindingManager : IEngineService
    {
        bool ResolveBindings(IBindable item);

        bool ResolveBindings(IBindable item, bool onlyPostProcessingBindings);
    }
}
