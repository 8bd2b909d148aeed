namespace Infragistics.Reports.Client
{
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// What a report URI resolver found: the report definition's stream, and the assembly that holds the report's
    /// code, if any.
    /// </summary>
    public class UriResolverData
    {
        public UriResolverData(Stream reportDefinitionStream)
            : this(reportDefinitionStream, null)
        {
        }

        public UriResolverData(Stream reportDefinitionStream, Assembly runtimeAssembly)
        {
            this.ReportDefinitionStream = reportDefinitionStream;
            this.RuntimeAssembly = runtimeAssembly;
        }

        public Stream ReportDefinitionStream { get; private set; }

        public Assembly RuntimeAssembly { get; private set; }
    }
}
