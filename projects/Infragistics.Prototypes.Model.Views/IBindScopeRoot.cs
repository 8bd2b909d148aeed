/*
 * Contract for an element that roots a bind scope, exposing its control, its content and the scope
 * itself.
 */
using Infragistics.Prototypes.Model.Views.Data;

namespace Infragistics.Prototypes.Model.Views
{
    public interface IBindScopeRoot
    {
        ViewElement Control { get; }

        ViewElement Content { get; }

        IBindScope BindScope { get; }
    }
}
