using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model {
    /// <summary>
    /// The <see cref="MigrationExtensions"/> extension properties as methods on the migrated objects.
    /// </summary>
    public static class MigrationExtensionsMembers {
        /// <summary>
        /// Whether the object was migrated on load and should be saved back.
        /// </summary>
        public static bool GetSaveOnLoad(this DataObject obj) {
            return MigrationExtensions.GetSaveOnLoad(obj);
        }

        public static void SetSaveOnLoad(this DataObject obj, bool value) {
            MigrationExtensions.SetSaveOnLoad(obj, value);
        }
    }
}
