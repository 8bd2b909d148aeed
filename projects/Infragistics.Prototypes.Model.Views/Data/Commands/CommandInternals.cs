#pragma warning disable 108

using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;



namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate")]
    internal static class CommandInternals
    {
        /// <summary>
        /// Defines the instance of the <see cref="DataType"/> type
        /// that represents the type of the <see cref="CommandInternals"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandInternals",
            DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.CommandInternals),
            typeof(Infragistics.Models.Data.DataObject),
                null /* implementsTypes */,
            DataObjectImpl.ThrowCreateInstanceNotSupported,
            (type, collection) => LoadTypeMembers(type, collection));

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="AppliedWhilesExtensionProperty"/> property.
        /// </summary>
        /// <remarks>
        /// Extension property for the state of applied whiles on this command
        /// </remarks>
        /// <seealso cref="CommandInternals.GetAppliedWhiles"/>
        /// <seealso cref="CommandInternals.SetAppliedWhiles"/>
        public static readonly DataProperty AppliedWhilesExtensionProperty = DataProperty.Create(DataTypeInstance, "AppliedWhiles", typeof(object), null, DataPropertyFlags.ExtensionProperty | DataPropertyFlags.NotPersistent);





        /// <summary>
        /// Gets the value of the  AppliedWhilesExtensionProperty property for the specified obj instance.
        /// </summary>
        /// <param name="obj">the object instance on which the property value is set/gotten</param>
        /// <returns>The value of the property as System.Object</returns>
        [SuppressMessage("Microsoft.Design", "CA1062: Validate arguments of public methods")]
        public static object GetAppliedWhiles(DataObject obj)
        {
            return (object)AppliedWhilesExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value of the AppliedWhilesExtensionProperty property for the specified obj instance.
        /// </summary>
        /// <param name="obj">the object instance on which the property value is set/gotten</param>
        /// <param name="value">the value to set to the extension property</param>
        [SuppressMessage("Microsoft.Design", "CA1062: Validate arguments of public methods")]
        public static void SetAppliedWhiles(DataObject obj, object value)
        {
            AppliedWhilesExtensionProperty.SetValue(obj, value );
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(AppliedWhilesExtensionProperty);
        }

    }
}
