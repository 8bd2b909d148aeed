namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The steps of a share operation, reported through its progress handler.
    /// </summary>
    public enum SharingStage
    {
        PackingShare,
        CreatingShareID,
        UpladingImages,
        UploadingShare,
        ServerProcessingShare,
        // Names that the share dialogs give the stages above.
        CreatingContent = PackingShare,
        ProcessingContent = ServerProcessingShare,
        CreatingShare = CreatingShareID,
        UploadingImages = UpladingImages,
        UploadingFiles = UploadingShare
    }
}
