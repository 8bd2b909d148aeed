namespace Infragistics.Prototypes
{
    /// <summary>
    /// OK is last and has the value 4, so default(FileValidationResult) is ReservedWord.
    /// </summary>
    public enum FileValidationResult
    {
        ReservedWord,
        InvalidChars,
        Empty,
        FilePathTooLong,
        OK,

        // The names the newer callers use for the same results.
        ReservedWords = ReservedWord,
        ReservedChars = InvalidChars,
        InvalidCharacters = InvalidChars,
        EmptyFilename = Empty,
        TooLong = FilePathTooLong,
        PathAndFileNameTooLong = FilePathTooLong
    }
}
