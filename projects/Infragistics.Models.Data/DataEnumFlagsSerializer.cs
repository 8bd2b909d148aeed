/*
 * Converts flags enum values to and from text made of member names joined by '|', using the member
 * list of a DataEnumType. The static ValueFromString and ValueToString do the work, and the
 * DataSerializer overrides only forward to them. A shared Instance is kept for reuse.
 */
using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    public class DataEnumFlagsSerializer : DataSerializer
    {
        static readonly DataEnumFlagsSerializer _SerializerInstance = new DataEnumFlagsSerializer();

        public static DataEnumFlagsSerializer Instance
        {
            get
            {
                return _SerializerInstance;
            }
        }

        public static object ValueFromString(DataType type, string value)
        {
            DataContract.NotNull(type, "type");
            DataContract.NotNull(value, "value");

            // The cast throws InvalidCastException unless type is a DataEnumType.
            DataEnumType enumType = (DataEnumType)type;
            int enumValue = 0;
            int start = 0;
            // Each '|'-separated segment is trimmed and matched by exact, case-sensitive name.
            // Example: " Read | Write " with Read = 1 and Write = 2 gives 3. Empty text yields the
            // zero value and a trailing '|' is ignored, but an empty segment elsewhere, as in
            // "|Read", is looked up as an empty name.
            while (start < value.Length)
            {
                int end = value.IndexOf('|', start);
                if (end == -1)
                {
                    end = value.Length;
                }

                // Trim whitespace
                while (start < end && char.IsWhiteSpace(value[start])) { start++; }
                int finish = end;
                while (finish > start && char.IsWhiteSpace(value[finish - 1])) { finish--; }

                // Get name
                string name = value.Substring(start, finish - start);

                // Lookup enum value
                bool valueFound = false;
                // The search does not stop at the first match, so every member with this name
                // contributes its bits.
                for (int i = 0; i < enumType.Values.Count; i++)
                {
                    if (enumType.Values[i].Name == name)
                    {
                        enumValue |= enumType.Values[i].Value;
                        valueFound = true;
                    }
                }
                if (!valueFound)
                {
                    throw new ArgumentException(SR.EnumNameNotDefined(name, type.FullName));
                }
                start = end + 1;
            }
            // Enum.ToObject turns the accumulated int into a value of the type's InstanceType.
            return Enum.ToObject(enumType.InstanceType, enumValue);
        }

        public static string ValueToString(DataType type, int enumValue)
        {
            DataContract.NotNull(type, "type");
            DataEnumType enumType = (DataEnumType)type;
            string enumName = string.Empty;
            // Zero always gives an empty string, even if a member is defined as zero.
            if (enumValue != 0)
            {
                bool valueFound = false;
                // A single member equal to the whole value wins before any decomposition, so a
                // combined member such as ReadWrite = 3 is written by its own name.
                for (int i = 0; i < enumType.Values.Count; i++)
                {
                    DataEnumValue value = enumType.Values[i];
                    if (value.Value == enumValue)
                    {
                        enumName = value.Name;
                        valueFound = true;
                        break;
                    }
                }
                if (!valueFound)
                {
                    for (int i = 0; i < enumType.Values.Count; i++)
                    {
                        DataEnumValue value = enumType.Values[i];
                        // In declaration order, a member is added when all its bits are still set.
                        // Its bits are then cleared. Example: 3 with only Read = 1 and Write = 2
                        // gives Read|Write.
                        if (value.Value != 0 && (value.Value & enumValue) == value.Value)
                        {
                            if (string.IsNullOrEmpty(enumName))
                            {
                                enumName = value.Name;
                            }
                            else
                            {
                                enumName += '|' + value.Name;
                            }
                            enumValue = enumValue & ~(value.Value);
                        }
                    }
                    // Bits that no member covers raise ArgumentException, and the message carries
                    // only the leftover bits. Example: 5 with only Read = 1 and Write = 2 adds
                    // Read and leaves 4.
                    if (enumValue != 0)
                    {
                        throw new ArgumentException(SR.EnumValueNotDefined(enumValue, type.FullName));
                    }
                }
            }

            return enumName;
        }

        public override object ObjectFromString(DataType type, string value)
        {
            return ValueFromString(type, value);
        }

        public override string ObjectToString(DataType type, object obj)
        {
            // obj must unbox to int, which a boxed enum with an int underlying type does.
            return ValueToString(type, (int)obj);
        }
    }
}
