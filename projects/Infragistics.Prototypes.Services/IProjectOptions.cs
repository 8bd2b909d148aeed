/*
 * Gets and sets a project's recent colors and last used fonts as strings.
 */
using System.Collections.Generic;


namespace Infragistics.Prototypes.Services
{
    public interface IProjectOptions
    {
        IEnumerable<string> GetRecentColors();
        void SetRecentColors(IEnumerable<string> recentColors);

        IEnumerable<string> GetLastUsedFonts();
        /// <summary>
        /// Takes one font, while SetRecentColors takes a whole sequence.
        /// </summary>
        void SetLastUsedFont(string font);
    }
}
