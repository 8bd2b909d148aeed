/*
 * Describes collection types. Their item type is the single type argument, or the built-in Object
 * type when there is not exactly one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Describes the type of an abstract collection.
    /// </summary>
    public class DataCollectionType : DataType
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Readability.")]
        internal DataCollectionType(
            string ns,
            string name,
            DataTypeKind kind,
            Type instanceType,
            Type baseType,
            Type[] typeArguments,
            Func<DataType, object> createInstanceFunc,
            Action<DataType, DataCollection<DataMember>> loadMembersAction,
            DataSerializer serializer)
            : base(ns, name, kind, instanceType, baseType, typeArguments, createInstanceFunc, loadMembersAction, serializer)
        {
        }

        public override DataType ItemType
        {
            get
            {
                // No type arguments, or more than one, falls back to Object instead of reading
                // TypeArguments[0].
                if (this.TypeArguments.Length != 1)
                {
                    return DataBuiltInTypes.Object;
                }
                return this.TypeArguments[0];
            }
        }

        public override bool IsCollection
        {
            get { return true; }
        }
    }
}
