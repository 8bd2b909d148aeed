namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Why uploading a project or its assets was refused.
    /// </summary>
    public enum ShareError
    {
        Unknown,
        AssetErrors,
        AssetMaxRequestLengthExceeded,
        ProjectMaxRequestLengthExceeded
    }
}
