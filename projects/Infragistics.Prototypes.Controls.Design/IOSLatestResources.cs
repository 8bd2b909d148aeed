using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Provides access to the latest iOS resources (icons, etc)
    /// </summary>
    public static class IOSLatestResources
    {
        /// <summary>
        /// The iOS 7 icon catalog category name.
        /// </summary>
        private const string IconCatalogIOS7CategoryName = "iOS 7";

        /// <summary>
        /// The icon cateogory.
        /// </summary>
        public const string IconCateogory = "iOS 8";

        /// <summary>
        /// The control pack.
        /// </summary>
        public const string ControlPack = "iOS 8";

        /// <summary>
        /// The selected control pack.
        /// </summary>
        public const string SelectedControlPack = "iOS 8 Pack";

        /// <summary>
        /// The notice used when a user selects "convert" from TB IconOptions
        /// </summary>
        public const string ConvertNotice = "iOS 8";

        /// <summary>
        /// DB styles are as follows:
        /// Android, BB10, iOS7, iOS8, WP8, Win8
        /// iOS internal name:
        ///  iOS7
        /// Selected DB style used instead:
        /// iOS8
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns></returns>
        public static string MapIconCategory(string category)
        {
            // Only the exact, case-sensitive "iOS 7" name is remapped to the iOS 8 category; every
            // other name, including null, passes through unchanged.
            if ( category == IconCatalogIOS7CategoryName )
            {
                return IconCateogory;
            }

            return category;
        }

        /// <summary>
        /// Maps the icon categories.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns></returns>
        public static IEnumerable<string> MapIconCategories(DataCollection<string> collection)
        {
            // The Select is deferred, so the mapping runs each time the result is enumerated and
            // reflects the collection at that moment.
            return collection.Select(c => MapIconCategory(c));
        }
    }
}
