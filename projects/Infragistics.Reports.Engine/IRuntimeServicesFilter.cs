namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Chooses, by their export metadata, the runtime providers that serve the current report.
    /// </summary>
    internal interface IRuntimeServicesFilter<in TMetadata>
    {
        bool IsMatch(TMetadata metadata);
    }
}
