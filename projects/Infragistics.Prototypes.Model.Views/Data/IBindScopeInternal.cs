/*
 * Internal bind scope that also exposes the scope's control map.
 */
namespace Infragistics.Prototypes.Model.Views.Data
{
    internal interface IBindScopeInternal : IBindScope
    {
        ControlMap ControlMap { get; }
    }
}
