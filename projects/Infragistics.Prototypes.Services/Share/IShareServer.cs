/*
 * Declares the server side of sharing: creating plain or password-protected shares, adding project
 * streams and named asset streams by share id, and looking up a stored project's file path, with
 * an optional folder path, as a status result.
 */
namespace Infragistics.Prototypes.Services.Share
{
    using System;
    using System.IO;

    /// <summary>
    /// Ok is the zero value and thus the default.
    /// </summary>
    public enum ShareServiceResult
    {
        Ok,
        NotFound,
        Forbidden,
        BadResponse,
        Unknown
    }

    public interface IShareServer
    {
        string CreateShare(Stream projectContent);
        string CreateSecureShare(string password);

        void AddProject(string shareId, Stream projectContent);
        void AddAsset(string shareId, string fileName, Stream fileContent);

        ShareServiceResult TryGetProject(string shareId, out string projectFilePath);
        ShareServiceResult TryGetProject(string shareId, string password, out string projectFilePath);
        ShareServiceResult TryGetProject(string shareId, string password, out string projectFilePath, out string projectFolderPath);
    }

    /// <summary>
    /// Holds four unsigned 32-bit fields named A to D.
    /// </summary>
    internal struct ABCDStruct
    {
        public UInt32 A;
        public UInt32 B;
        public UInt32 C;
        public UInt32 D;
    }
}
