/*
 * Defines a three-valued constraint enum, Must, Automatic or Skip, with no behavior of its own.
 */
namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    public enum AlgorithmConstraints
    {
        Must,
        Automatic,
        Skip
    }
}
