/*
 * Converts OptionalPosition to and from text by passing the position part to PositionDataType's
 * serializer. The absent value maps to the empty string and back, so an empty value survives a
 * round trip.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    public class OptionalPositionDataType : DataPrimitiveType<OptionalPosition>
    {
        public static readonly OptionalPositionDataType Instance =
            new OptionalPositionDataType();


        protected override OptionalPosition ValueFromString(string str)
        {
            // Both null and empty text read as no position rather than reaching the Position
            // parser.
            if (string.IsNullOrEmpty(str))
            {
                return new OptionalPosition { HasValue = false };
            }
            var pos = (Position)PositionDataType.Instance.Serializer.ObjectFromString(PositionDataType.Instance, str);
            // The Value setter already sets HasValue to true; the explicit assignment leaves it
            // true.
            return new OptionalPosition { Value = pos, HasValue = true };
        }

        protected override string ValueToString(OptionalPosition value)
        {
            if (value.HasValue)
            {
                return PositionDataType.Instance.Serializer.ObjectToString(PositionDataType.Instance, value.Value);
            }
            else
            {
                // Pairs with the empty-string check in ValueFromString, so an empty value writes
                // nothing.
                return string.Empty;
            }
        }
    }
}
