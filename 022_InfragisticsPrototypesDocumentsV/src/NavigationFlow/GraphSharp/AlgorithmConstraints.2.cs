namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    /// <summary>
    /// Describes to what extent will the algorithm respect the constraints supplied in the graph.
    /// </summary>
    public enum AlgorithmConstraints
    {
        /// <summary>
        /// The algorithm must only use elements that satisfy all constraints defined on the graph.
        /// </summary>
        Must,
        /// <summary>
        /// The algorithm will try to satisfy constraints but is not obliged to do so.
        /// </summary>
        Automatic,
        /// <summary>
        /// Skip constraints handling.
        /// </summary>
        Skip,
    }
}
