namespace Infragistics.Reports.Expressions
{
    using System.Globalization;

    /// <summary>
    /// The region of the current culture.
    /// </summary>
    public class CurrentRegionInfo : IRegionInfo
    {
        public bool IsMetric
        {
            get { return RegionInfo.CurrentRegion.IsMetric; }
        }
    }
}
