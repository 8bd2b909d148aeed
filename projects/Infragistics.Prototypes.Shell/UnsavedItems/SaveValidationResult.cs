/*
 * Save validation outcomes; Succeeded is zero and every other member is nonzero.
 */
namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public enum SaveValidationResult
    {
        Succeeded = 0,
        PathTooLong = 10,
        ProjectNameTooLong = 11,
        DocumentNameTooLong = 12,
        /// <summary>
        /// Unnumbered, so it takes 13; the next two follow as 14 and 15.
        /// </summary>
        DocumentNameRepeated,
        DocumentNameAlreadyInUse,
        DocumentNameNotValid,
    }
}
