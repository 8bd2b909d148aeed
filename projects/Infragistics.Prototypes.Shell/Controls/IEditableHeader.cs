/*
 * Declares the contract for an item with a readable and settable header and a read-only
 * IsRenamable flag. ValidateHeader takes candidate header text and returns a string.
 */
namespace Infragistics.Prototypes.Shell.Controls
{
    public interface IEditableHeader
    {
        #region properties
        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        /// <value>The header text.</value>
        string Header { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is renamable.
        /// </summary>
        /// <value><c>true</c> if this instance is renamable; otherwise, <c>false</c>.</value>
        bool IsRenamable { get; }
        #endregion

        #region methods
        /// <summary>
        /// Validates the header.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        string ValidateHeader(string text);
        #endregion
    }
}
