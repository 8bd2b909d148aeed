using System.ComponentModel;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Design
{
    #region ControlDesignMetadata

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class ControlDesignMetadata : Infragistics.Prototypes.Model.Design.DesignMetadata
    {
        // DataTypeInstance and GetDataType are in the other part of this class, Design/ControlDesignMetadata.cs.
    }

    #endregion // ControlDesignMetadata

    #region ContainerDesignMetadata

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class ContainerDesignMetadata : ControlDesignMetadata
    {
        public static readonly DataType DataTypeInstance = new DataType
        (
            "Infragistics.Prototypes.Model.Views.Design",
            "ContainerDesignMetadata",
            DataTypeKind.Class,
            typeof(ContainerDesignMetadata),
            typeof(ControlDesignMetadata),
            null,
            (t) => { return new ContainerDesignMetadata(); }, LoadTypeMembers,
            null
        );

        public static readonly DataProperty EditModeExtensionProperty = DataProperty.Create(DataTypeInstance, "EditMode", typeof(bool), false, (DataPropertyFlags)521);
        public static readonly DataProperty ContentPaddingExtensionProperty = DataProperty.Create(DataTypeInstance, "ContentPadding", Views.Primitives.ThicknessDataType.Instance, default(Thickness), (DataPropertyFlags)2569);

        public bool Scrollable { get; set; }
        public bool SelectableOnEditMode { get; set; }
        public bool SelectableWhileContentOnEditMode { get; set; }

        [DebuggerNonUserCode]
        public static bool GetEditMode(DataObject obj)
        {
            return (bool)EditModeExtensionProperty.GetValue(obj);
        }

        [DebuggerNonUserCode]
        public static void SetEditMode(DataObject obj, bool value)
        {
            EditModeExtensionProperty.SetValue(obj, value);
        }

        [DebuggerNonUserCode]
        public static Thickness GetContentPadding(DataObject obj)
        {
            return (Thickness)ContentPaddingExtensionProperty.GetValue(obj);
        }

        [DebuggerNonUserCode]
        public static void SetContentPadding(DataObject obj, Thickness value)
        {
            ContentPaddingExtensionProperty.SetValue(obj, value);
        }

        [DebuggerNonUserCode]
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(EditModeExtensionProperty);
            collection.Add(ContentPaddingExtensionProperty);
        }

        [DebuggerNonUserCode]
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }

    #endregion // ContainerDesignMetadata
}
