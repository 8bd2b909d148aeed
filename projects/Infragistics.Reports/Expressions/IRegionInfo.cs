namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// The measurement system of the region the report is shown in.
    /// </summary>
    public interface IRegionInfo
    {
        /// <summary>
        /// Whether the region measures in centimetres rather than inches.
        /// </summary>
        bool IsMetric { get; }
    }
}
