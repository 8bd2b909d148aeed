namespace Infragistics.Models.Data
{
    using System;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Bindings;
    using System.Reflection;
    using System.Globalization;

    public class DataPrimitiveEnumType<T> : DataEnumType
    {

        /// <summary>
        /// The enum name comes from T and the namespace from dataType. The type is marked as flags
        /// only when T carries FlagsAttribute.
        /// </summary>
        public DataPrimitiveEnumType(Type dataType)
            : base(dataType.Namespace, ((MemberInfo)typeof(T)).Name,
            typeof(T), t => Activator.CreateInstance(typeof(T)),
            CheckIsFlags())
        {
        }

        /// <summary>
        /// Notifies that the specified collection was created which indicates to the implementing class that it should
        /// initialize it with specific values.
        /// </summary>
        /// <param name="collection">The collection which was initialized by the property getter.</param>
        /// <remarks>
        /// Raised from <see cref="Values" />.
        /// </remarks>
        protected override void OnLoadValues(DataCollection<DataEnumValue> collection)
        {
            // GetFields returns the public fields of the enum. Its special-name instance field is
            // skipped, so only declared members become values.
            foreach (var field in InstanceType.GetFields())
            {
                if (field.IsSpecialName == false)
                {
                    // Convert.ToInt32 throws OverflowException for a member outside the Int32
                    // range, such as a uint member of 4294967295.
                    var item = new DataEnumValue
                    {
                        Name = ((MemberInfo)field).Name,
                        Value = System.Convert.ToInt32(
                                    field.GetValue(InstanceType),
                                    CultureInfo.InvariantCulture)
                    };
                    // This adds to Values, which is the same collection passed in. The field is
                    // assigned before this callback runs, so the getter does not build a second
                    // collection.
                    Values.Add(item);
                }
            }
        }

        private static bool CheckIsFlags()
        {
            // Only FlagsAttribute declared directly on T counts, because inherited attributes are
            // not searched.
            object[] attributes = ((MemberInfo)typeof(T)).GetCustomAttributes(
                                        typeof(FlagsAttribute), false);

            return attributes.Length > 0;
        }
    }
}
