using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Serializes enum values that can be used as bit flags.
    /// </summary>
    public class DataEnumFlagsSerializer : DataSerializer
    {
        private static readonly DataEnumFlagsSerializer _SerializerInstance = new DataEnumFlagsSerializer();

        /// <summary>
        /// Returns a static instance of the serializer for use.
        /// </summary>
        public static DataEnumFlagsSerializer Instance
        {
            get { return _SerializerInstance; }
        }

        /// <summary>
        /// Converts from string to a value.
        /// </summary>
        public static int ValueFromString(DataType type, string value)
        {
            DataContract.NotNull(type, "type");
            DataContract.NotNull(value, "value");

            // The type must be a DataEnumType; the cast throws otherwise.
            DataEnumType enumType = (DataEnumType)type;
            int enumValue = 0;
			int length;

            int currentPosition = 0;
            // Names are separated by '|', trimmed of surrounding whitespace and compared
            // case-sensitively, and their values are ORed together. Example: with A = 1 and C = 4,
            // "A | C" gives 5. An empty string gives 0.
            while (currentPosition < value.Length)
            {
                int nextSeparator =  value.IndexOf('|', currentPosition);
                if (nextSeparator == -1)
                {
                    nextSeparator = value.Length;
                }

                // trim leading whitespace
                while (currentPosition < nextSeparator && char.IsWhiteSpace(value[currentPosition]))
                {
                    currentPosition++;
                }


				// Trim trailing whitespace
				for (length = nextSeparator; length > currentPosition && char.IsWhiteSpace(value[length - 1]); length--)
                {
                }

                string enumName = value.Substring(currentPosition, length - currentPosition);

                bool match = false;
                // The loop does not stop at the first match, so every entry with this name
                // contributes its bits.
                for (int i = 0; i < enumType.Values.Count; i++)
                {
                    if (enumType.Values[i].Name == enumName)
                    {
                        enumValue |= enumType.Values[i].Value;
                        match = true;
                    }
                }

                // An unknown name throws rather than being ignored.
                if (!match)
                {
                    throw new System.ArgumentException(SR.EnumNameNotDefined(enumName, type.FullName));
                }

                // Steps past the separator to the next name.
                currentPosition = nextSeparator + 1;
            }

            return enumValue;
        }

        /// <summary>
        /// Converts from a string value to a serializable value.
        /// </summary>
        /// <returns>A serializable value.</returns>
        public override object ObjectFromString(DataType type, string value)
        {
            return DataEnumFlagsSerializer.ValueFromString(type, value);
        }

        /// <summary>
        /// Converts from a value to a serializable string value.
        /// </summary>
        /// <param name="type">The type of the value to serialize.</param>
        /// <param name="obj">The value to serialize.</param>
        /// <returns>A serializable string value.</returns>
        public override string ObjectToString(DataType type, object obj)
        {
            // obj must be a boxed int, or an enum whose underlying type is int; any other boxed
            // type makes the cast throw.
            return DataEnumFlagsSerializer.ValueToString(type, (int)obj);
        }

        /// <summary>
        /// Converts from a value to a serializable string value.
        /// </summary>
        public static string ValueToString(DataType type, int enumValue)
        {
            DataContract.NotNull(type, "type");

            DataEnumType enumType = (DataEnumType)type;
            string result = string.Empty;

            // Zero always gives an empty string.
            if (enumValue != 0)
            {
                // try to find an exact flags match
                bool found = false;

				// An exact match wins, so a value that has its own name, including a combined one,
				// is written as that single name.
				for (int i = 0; i < enumType.Values.Count; i++)
                {
                    DataEnumValue flagValue = enumType.Values[i];
                    if (flagValue.Value == enumValue)
					{
						result = flagValue.Name;
						found = true;
						break;
					}
				}

                if (!found)
                {
					// if not, break out each term of the flags enum
					for (int i = 0; i < enumType.Values.Count; i++)
                    {
                        DataEnumValue enumSymbol = enumType.Values[i];
						// Entries are taken in Values order, and each entry's bits are cleared
						// once it is written, so no remaining bit is named twice. Example: with A
						// = 1, B = 2 and C = 4, the value 5 gives A|C.
						if (enumSymbol.Value != 0 && (enumSymbol.Value & enumValue) == enumSymbol.Value)
						{
							if (string.IsNullOrEmpty(result))
							{
								result = enumSymbol.Name;
							}
							else
							{
								result += "|" + enumSymbol.Name;
							}
							// remove the bit
							enumValue &= ~enumSymbol.Value;
						}
					}

					// if there weren't any names for the bits that were set, throw.
					if (enumValue != 0)
					{
						throw new System.ArgumentException(SR.EnumValueNotDefined(enumValue, type.FullName));
					}
				}
			}

            return result;
        }
    }
}
