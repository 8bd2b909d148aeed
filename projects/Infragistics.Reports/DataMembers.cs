namespace Infragistics.Reports
{
    using System;
    using System.Collections;
    using System.Reflection;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// Declares properties of a model class (through their static XProperty field where the class has one) as the
    /// members of its <see cref="DataType"/> and reads and sets them for Models.Data, so that the processed report
    /// survives the XML round trip of the report storage, the report document finds the items of the definition
    /// that processed items refer to, and a report definition file (.igr) loads.
    /// </summary>
    internal static class DataMembers
    {
        private const BindingFlags Declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Gets the member loader of a data type that declares the named properties of its instance type.
        /// </summary>
        public static Action<DataType, DataCollection<DataMember>> Of(params string[] names)
        {
            return (type, members) =>
            {
                foreach (string name in names)
                {
                    FieldInfo declared = type.InstanceType.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    if (declared != null)
                    {
                        members.Add((DataProperty)declared.GetValue(null));
                        continue;
                    }

                    Type clrType = type.InstanceType.GetProperty(name, Declared).PropertyType;
                    members.Add(clrType.IsEnum
                        ? DataProperty.Create(type, name, (DataType)Activator.CreateInstance(typeof(DataPrimitiveEnumType<>).MakeGenericType(clrType), clrType), Activator.CreateInstance(clrType), DataPropertyFlags.None)
                        : DataProperty.Create(type, name, clrType, clrType.IsValueType ? Activator.CreateInstance(clrType) : null, DataPropertyFlags.None));
                }
            };
        }

        private static PropertyInfo Find(DataProperty property)
        {
            return property.OwnerDataType.InstanceType.GetProperty(property.Name, Declared);
        }

        public static bool TryGet(DataObject obj, DataProperty property, out object value)
        {
            PropertyInfo info = Find(property);
            value = info == null ? null : info.GetValue(obj, null);
            return info != null;
        }

        public static bool TrySet(DataObject obj, DataProperty property, object value)
        {
            PropertyInfo info = Find(property);
            MethodInfo setter = info == null ? null : info.GetSetMethod(true);

            // A collection without a setter is read into in place: there is nothing to set.
            if (setter != null)
            {
                setter.Invoke(obj, new[] { value });
            }

            return info != null;
        }

        /// <summary>
        /// Writes the declared properties that hold a value (collections when they hold items).
        /// </summary>
        public static void Write(DataObject obj, IDataPropertyWriter writer)
        {
            foreach (DataProperty property in obj.GetDataType().GetProperties())
            {
                object value;
                if (TryGet(obj, property, out value) && value != null && !(value is ICollection && ((ICollection)value).Count == 0))
                {
                    writer.WriteObject(property, value);
                }
            }
        }
    }
}
