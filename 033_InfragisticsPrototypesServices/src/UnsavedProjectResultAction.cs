using System;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Describes where and under which name an unsaved project is stored.
    /// </summary>
    public class UnsavedProjectResultAction
    {
        private string _fullSavePath;

        /// <summary>
        /// Gets or sets the full save path, which always ends with the path separator.
        /// </summary>
        public string FullSavePath
        {
            // Returns null until the setter has run once.
            get { return _fullSavePath; }
            set
            {
                // A null value throws here. The check ignores case, and an existing separator is
                // kept, so "C:\Projects\" and "C:\Projects" both store "C:\Projects\".
                _fullSavePath = value.EndsWith(FileExtensions.Separator, StringComparison.OrdinalIgnoreCase)
                    ? value
                    : value + FileExtensions.Separator;
            }
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the project file.
        /// </summary>
        public File File { get; set; }
    }
}
