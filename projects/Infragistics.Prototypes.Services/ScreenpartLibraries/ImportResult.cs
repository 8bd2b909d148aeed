/*
 * Holds the outcome of a library import: a status and, on success, the number of imported
 * screenpart files and an undo handle.
 */
namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
    public class ImportResult
    {
        /// <summary>
        /// Error results leave Undo null and ImportedFileCount at zero.
        /// </summary>
        public static ImportResult CreateError(ImportResultStatus error)
        {
            return new ImportResult
            {
                Status = error
            };
        }

        public static ImportResult CreateSucceed(IImportScreenpartLibraryUndo undo, int fileCount)
        {
            return new ImportResult
            {
                Status = ImportResultStatus.Succeed,
                Undo = undo,
                ImportedFileCount = fileCount
            };
        }

        public ImportResultStatus Status { get; private set; }
        public int ImportedFileCount { get; private set; }
        public IImportScreenpartLibraryUndo Undo { get; private set; }
    }
}
