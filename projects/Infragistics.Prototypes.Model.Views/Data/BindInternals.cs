/*
 * Declares a hidden BindScope extension property that can hold an IBindScope on a DataObject,
 * together with the DataType that owns it. GetBindScope and SetBindScope are typed wrappers over
 * the property's GetValue and SetValue. The owning type cannot be instantiated, and
 * LoadTypeMembers reports the property as its single member.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;



namespace Infragistics.Prototypes.Model.Views.Data {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal static class BindInternals {
        
        public static readonly DataType DataTypeInstance = new DataType(
            @"Infragistics.Prototypes.Model.Views.Data", 
            @"BindInternals", 
            DataTypeKind.CompositeType, 
            typeof(BindInternals), 
            typeof(DataObject), 
            null, 
            DataObjectImpl.ThrowCreateInstanceNotSupported, 
            LoadTypeMembers, 
            null);
        
        /// <summary>
        /// As an extension property that is neither calculated nor read-only, it is copied to the
        /// target by ControlConverter's private Convert, which copies such extension values from
        /// source to target.
        /// </summary>
        public static readonly DataProperty BindScopeExtensionProperty = DataProperty.Create(DataTypeInstance, "BindScope", typeof(Infragistics.Prototypes.Model.Views.Data.IBindScope), null, DataPropertyFlags.ExtensionProperty | DataPropertyFlags.Hidden);

        public static Infragistics.Prototypes.Model.Views.Data.IBindScope GetBindScope(DataObject obj) {
            return (Infragistics.Prototypes.Model.Views.Data.IBindScope)BindScopeExtensionProperty.GetValue(obj);
        }
        
        public static void SetBindScope(DataObject obj, Infragistics.Prototypes.Model.Views.Data.IBindScope value) {
            BindScopeExtensionProperty.SetValue(obj, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            // Capacity is set to the exact member count of one before the property is added.
            collection.Capacity = 1;
            collection.Add(BindScopeExtensionProperty);
        }
    }
}
