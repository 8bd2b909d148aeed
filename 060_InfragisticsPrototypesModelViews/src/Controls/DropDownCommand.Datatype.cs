/*
 * Builds the schema descriptor for DropDownCommand. It is a class-kind DataType that derives from
 * Control. Its factory creates a new instance, and its member loader registers one string Text
 * property that defaults to empty. GetDataType returns this one shared descriptor for every
 * instance.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    public partial class DropDownCommand
    {
        /// <summary>
        /// Keep this above TextProperty. Static field initializers run in textual order, and the
        /// TextProperty Create call reads this field.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls",
            "DropDownCommand",
            DataTypeKind.Class,
            typeof(DropDownCommand),
            typeof(Control),
            null,
            t => new DropDownCommand(),
            LoadTypeMembers,
            null);

        public static readonly DataProperty TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(String), string.Empty, DataPropertyFlags.None);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(DropDownCommand.TextProperty);
        }

        /// <summary>
        /// Gets the data type for this Data Model object.
        /// </summary>
        /// <returns>The DataType instance, which describes the schema of the object instance.</returns>
        public override DataType GetDataType()
        {
            return DropDownCommand.DataTypeInstance;
        }
    }
}
