/*
 * Reads and updates the recent colors and last-used fonts held on one Project. Setters write the
 * project through EnvironmentServices after a change. New projects are not written, and a failed
 * write is logged and swallowed, so setters do not throw on save errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    ///     Implements IProjectOptions.
    /// </summary>
    public class ProjectOptions : IProjectOptions
    {
        private static readonly ILog _Log = Log.GetLogger(typeof (ProjectOptions));
        private readonly Project _project;
        private readonly EnvironmentServices _environmentServices;

        /// <summary>
        ///     Creates a new ProjectOptions.
        /// </summary>
        /// <param name="environmentServices">The EnvironmentServices instance.</param>
        /// <param name="project">The project instance.</param>
        public ProjectOptions(EnvironmentServices environmentServices, Project project)
        {
            _environmentServices = environmentServices;
            _project = project;
        }

        #region IProjectOptions members

        /// <see cref="IProjectOptions.GetRecentColors"/>
        public IEnumerable<string> GetRecentColors()
        {
            // ToArray returns a snapshot, so a later SetRecentColors does not change what the
            // caller holds.
            return _project.RecentColors.ToArray();
        }

        /// <summary>
        ///     Sets the recent color collection.
        /// </summary>
        /// <param name="recentColors">The colors.</param>
        public void SetRecentColors(IEnumerable<string> recentColors)
        {
            // SequenceEqual is order-sensitive, so the same colors in another order still rewrite
            // and save; an identical sequence skips the save.
            if (!_project.RecentColors.SequenceEqual(recentColors))
            {
                _project.RecentColors.Clear();
                foreach (var color in recentColors)
                {
                    _project.RecentColors.Add(color);
                }
                SaveProjectOptions();
            }
        }

        /// <see cref="IProjectOptions.GetLastUsedFonts"/>
        public IEnumerable<string> GetLastUsedFonts()
        {
            // Unlike GetRecentColors, this hands out the project's own collection.
            return _project.LastUsedFonts;
        }

        /// <summary>
        ///     Sets the last used font.
        /// </summary>
        /// <param name="font">The font name.</param>
        public void SetLastUsedFont(string font)
        {
            // it already exists, remove it first
            if (_project.LastUsedFonts.Contains(font))
            {
                // Removing first keeps each font in the list only once.
                _project.LastUsedFonts.Remove(font);
            }

            // Newest first, capped at two: [A,B] plus C gives [C,A,B], then index 2 goes, leaving
            // [C,A]; setting A on [C,A] gives [C] then [A,C].
            _project.LastUsedFonts.Insert(0, font);
            if (_project.LastUsedFonts.Count > 2)
            {
                _project.LastUsedFonts.RemoveAt(2);
            }

            // Saves on every call, even when the order did not change.
            this.SaveProjectOptions();
        }

        #endregion

        private void SaveProjectOptions()
        {
            try
            {
                // For a new project the change stays in memory only.
                if (!_project.IsNew)
                {
                    _environmentServices.SaveReference(_project.ProjectFile.Content, _project);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the write ends here and is not rethrown.
                _Log.Error(ex, "Couldn't write project options.");
            }
        }
    }
}
