/*
 * Holds one run of adjacent mask positions that SectionManager builds between accepted literal
 * masks.
 */
namespace Infragistics
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Infragistics.Controls.Editors;

    /// <summary>
    /// Internal class, used by SectionManager
    /// </summary>
    internal class Section
    {
        #region Properties
        /// <summary>
        /// Offset summed from RequiredValueLength of every earlier mask, literals included.
        /// </summary>
        public int StartPosition
        { get; set; }

        /// <summary>
        /// Total RequiredValueLength of the run's masks; lengths 2 and 3 give 5.
        /// </summary>
        public int Length
        { get; set; } 
        #endregion
    }
}
