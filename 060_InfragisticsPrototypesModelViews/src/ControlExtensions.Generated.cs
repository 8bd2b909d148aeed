using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views
{
    #region ControlExtensions

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class ControlExtensions : DataObject
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views",
            "ControlExtensions",
            DataTypeKind.Class,
            typeof(ControlExtensions),
            typeof(DataObject),
            null,
            (t) => { return new ControlExtensions(); }, LoadTypeMembers,
            null
        );

        public static readonly DataProperty DesignTimeParentExtensionProperty = DataProperty.Create(DataTypeInstance, "DesignTimeParent", typeof(ViewElement), null, (DataPropertyFlags)2313);
        public static readonly DataProperty LockedExtensionProperty = DataProperty.Create(DataTypeInstance, "Locked", typeof(bool), false, (DataPropertyFlags)1);

        [DebuggerNonUserCode]
        public static ViewElement GetDesignTimeParent(DataObject obj)
        {
            return (ViewElement)DesignTimeParentExtensionProperty.GetValue(obj);
        }

        [DebuggerNonUserCode]
        public static void SetDesignTimeParent(DataObject obj, ViewElement value)
        {
            DesignTimeParentExtensionProperty.SetValue(obj, value);
        }

        [DebuggerNonUserCode]
        public static bool GetLocked(DataObject obj)
        {
            return (bool)LockedExtensionProperty.GetValue(obj);
        }

        [DebuggerNonUserCode]
        public static void SetLocked(DataObject obj, bool value)
        {
            LockedExtensionProperty.SetValue(obj, value);
        }

        [DebuggerNonUserCode]
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(DesignTimeParentExtensionProperty);
            collection.Add(LockedExtensionProperty);
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }

    #endregion // ControlExtensions
}
