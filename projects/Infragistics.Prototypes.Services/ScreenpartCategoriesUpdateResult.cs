using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Result of screenpart categories update.
    /// </summary>
    public class ScreenpartCategoriesUpdateResult
    {
        private readonly File _screenpart;
        /// <summary>
        /// The sets are exposed as-is through the properties, so callers fill and change them in
        /// place.
        /// </summary>
        private readonly HashSet<string> _addedToCategories;
        private readonly HashSet<string> _removedFromCategories;
        private readonly HashSet<string> _newCategories;
        #region Ctor
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="screenpart">The screenpart for which the update was made.</param>
        public ScreenpartCategoriesUpdateResult(File screenpart)
        {
            _screenpart = screenpart;
            // All three sets compare category names case-insensitively with the invariant culture,
            // so "Buttons" and "buttons" are one entry.
            _addedToCategories = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            _removedFromCategories = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            _newCategories = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        }
        #endregion Ctor

        /// <summary>
        /// Gets the screenpart for which the update was made.
        /// </summary>
        public File Screenpart { get { return _screenpart; } }

        /// <summary>
        /// Gets the collection of categories to which the screenpart was added.
        /// </summary>
        public HashSet<string> AddedToCategories { get { return _addedToCategories; } }

        /// <summary>
        /// Gets the collection of categories from which the screenpart was removed.
        /// </summary>
        public HashSet<string> RemovedFromCategories { get { return _removedFromCategories; } }

        /// <summary>
        /// Gets the collection of new screenpart categories which screenpart is in.
        /// </summary>
        public HashSet<string> NewCategories { get { return _newCategories; } }

        /// <summary>
        /// Creates the copy of <see cref="NewCategories"/>.
        /// </summary>
        /// <returns>The new categories copy.</returns>
        public HashSet<string> CreateNewCategoriesCopy()
        {
            // The copy keeps the same comparer. A plain new HashSet<string>(NewCategories) would
            // use the default, case-sensitive comparer.
            var copy = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            _newCategories.ForEach(c => copy.Add(c));
            return copy;
        }
    }
}
