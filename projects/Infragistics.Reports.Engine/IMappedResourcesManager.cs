namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Keeps the resources of a report (images, fonts) in the report storage and hands out URLs for them.
    /// </summary>
    internal interface IMappedResourcesManager : IEngineService
    {
        string MappedUrlFromResource(byte[] resourceBytes, string format, bool asAttachment);

        string MappedUrlFromFile(string resourceFilePath, string format, bool asAttachment);

        byte[] ResourceFromMappedUrl(string mappedUrl);

        bool CanUseLocalStorage { get; }

        string SaveResourceToFile(byte[] resourceBytes);
    }
}
