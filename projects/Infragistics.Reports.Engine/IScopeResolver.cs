/*
 * Contract that maps a scope string to an object.
 */
namespace Infragistics.Reports.Engine
{
    internal interface IScopeResolver
    {
        object Resolve(string scope);
    }
}
