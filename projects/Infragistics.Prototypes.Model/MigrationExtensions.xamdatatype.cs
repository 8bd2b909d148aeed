using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model {
    /// <summary>
    /// Contains properties that are used to support migration, usually executing some tool message based migrations
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")] 
    public class MigrationExtensions : DataObject {

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model",
            "MigrationExtensions",
            DataTypeKind.Class,
            typeof(MigrationExtensions),
            typeof(DataObject),
            null,
            _ => new MigrationExtensions(),
            LoadTypeMembers,
            null);

        public static readonly DataProperty SaveOnLoadExtensionProperty = 
            DataProperty.Create(
                DataTypeInstance,
                "SaveOnLoad",
                typeof(bool),
                false,
                DataPropertyFlags.ExtensionProperty | 
                DataPropertyFlags.None | 
                DataPropertyFlags.Hidden);

        public MigrationExtensions() {
        }

        /// <summary>
        /// Gets the attached property value for SaveOnLoad on an existing <see cref="DataObject"/>.
        /// </summary>
        /// <param name="obj">
        /// The DataObject containing the attached property value.
        /// </param>
        /// <returns>
        /// The attached property value.
        /// </returns>
        public static bool GetSaveOnLoad(DataObject obj) {
            return (bool)SaveOnLoadExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the attached property value for SaveOnLoad on an existing <see cref="DataObject"/>.
        /// </summary>
        /// <param name="obj">
        /// The DataObject to have the attached property value set.
        /// </param>
        /// <param name="value">
        /// The new value for the attached property.
        /// </param>
        public static void SetSaveOnLoad(DataObject obj, bool value) {
            SaveOnLoadExtensionProperty.SetValue(obj, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(SaveOnLoadExtensionProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
