/*
 * Describes an enum CLR type T as an enum data type: the flag setting comes from T's
 * FlagsAttribute, and the named values are read by reflection when Values is first created.
 */
using System;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
    public class DataPrimitiveEnumType<T> : DataEnumType
    {
        #region Constructor

        public DataPrimitiveEnumType(System.Type dataType)
            : base(dataType.Namespace, typeof(T).Name, typeof(T), t => Activator.CreateInstance(typeof(T)), CheckIsFlags()) { }
        

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Loads the Values.
        /// </summary>
        /// <param name="collection">The collection to populate with values.</param>
        protected override void OnLoadValues(DataCollection<DataEnumValue> collection)
        {
            // Runs when the Values collection is first created; it is already stored, so
            // Values.Add fills this same collection without creating it again.
            foreach (System.Reflection.FieldInfo field in this.InstanceType.GetFields())
            {
                // Skips the enum's special-name instance field, which holds the underlying value
                // rather than naming a member.
                if (field.IsSpecialName)
                    continue;

                DataEnumValue enumVal = new DataEnumValue()
                {
                    Name = field.Name,
                    Value = Convert.ToInt32(field.GetValue(InstanceType), System.Globalization.CultureInfo.InvariantCulture),
                };

                Values.Add(enumVal);
            }
        }

        /// <summary>
        /// Looks only at attributes declared directly on T (inherit is false).
        /// </summary>
        private static bool CheckIsFlags()
        {
            object[] custom = typeof(T).GetCustomAttributes(typeof(FlagsAttribute), false);
            return custom.Length > 0;
        }

        #endregion // Methods
    }
}
