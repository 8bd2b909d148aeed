namespace Infragistics.Prototypes.Model.Views
{
    using System.CodeDom.Compiler; 
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal static class ControlMapInternals
    {
        #region Class ControlMapInternals
        [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
        public static readonly DataType DataTypeInstance = 
            new DataType("Infragistics.Prototypes.Model.Views", // nameSpace
                         "ControlMapInternals", // name
                         DataTypeKind.Instance, // kind
                         typeof(ControlMapInternals), // clrType
                         typeof(DataObject), // baseType
                         null, // implementedTypes
                         DataObjectImpl.ThrowCreateInstanceNotSupported, // createInstance
                         LoadTypeMembers); // loadMembers
        #endregion
        
        #region Members
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(OwnerObjectExtensionProperty);
        }
        #endregion

        #region OwnerObject Extension Property
        [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
        public static readonly DataProperty OwnerObjectExtensionProperty = 
            DataProperty.Create(DataTypeInstance, // type
                                "OwnerObject", // name
                                typeof(SceneObjectOwner), // clrType
                                null, // defaultValue
                                DataPropertyFlags.Weak | DataPropertyFlags.Extension); // flags
        
        public static SceneObjectOwner GetOwnerObject(DataObject obj)
        {
            return (SceneObjectOwner)OwnerObjectExtensionProperty.GetValue(obj);
        }
        
        public static void SetOwnerObject(DataObject obj, SceneObjectOwner value)
        {
            OwnerObjectExtensionProperty.SetValue(obj, value);
        }
        #endregion
    }
}
