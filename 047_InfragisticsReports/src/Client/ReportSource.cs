namespace Infragistics.Reports.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Names the report definition that a processor works on.
    /// </summary>
    [DataContract]
    public class ReportSource
    {
    }
}
