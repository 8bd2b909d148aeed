namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents available options for initial selecting of the edit text in the edit text box.
    /// </summary>
    public enum SelectOption
    {
        /// <summary>
        /// Denotes selecting the text up to the last dot.
        /// </summary>
        Default,

        /// <summary>
        /// Denotes selecting all the text.
        /// </summary>
        All,

        /// <summary>
        /// Denotes putting the cursor at the end of the text and not selecting anything. 
        /// </summary>
        End,

        /// <summary>
        /// Denotes selecting all the text whenever it was shown trimmed.
        /// </summary>
        Always
    }
}
