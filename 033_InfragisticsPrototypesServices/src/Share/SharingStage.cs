namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The steps of a share operation, reported through its progress handler.
    /// </summary>
    public enum SharingStage
    {
        CreatingContent,
        ProcessingContent,
        PackingShare,
        CreatingShareID,
        CreatingShare,
        UpladingImages,
        UploadingImages,
        UploadingFiles,
        UploadingShare,
        ServerProcessingShare
    }
}
