namespace Infragistics.Reports.Instance
{
    /// <summary>
    /// Tells a visitor walking a processed report whether it is to stop.
    /// </summary>
    public interface ICancelationProvider
    {
        bool Canceled { get; set; }
    }
}
