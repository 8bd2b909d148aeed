namespace Infragistics.Reports
{
    using System;
    using Infragistics.Reports.Client;

    /// <summary>
    /// Finds the report definition a URI names and hands its content over (reports may export their own resolvers).
    /// </summary>
    public interface IReportUriResolver : IDisposable
    {
        void Resolve(Uri reportUri, Action<UriResolverData> result);
    }
}
