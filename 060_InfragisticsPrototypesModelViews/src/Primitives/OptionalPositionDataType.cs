/*
 * Converts OptionalPosition to and from text. A set value is delegated to PositionDataType's
 * serializer, and an unset value maps to the empty string, so the empty string round-trips back to
 * an unset position.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    public class OptionalPositionDataType : global::Infragistics.Models.Data.DataPrimitiveType<OptionalPosition>
    {
        #region Fields

        public static readonly OptionalPositionDataType Instance = new OptionalPositionDataType();

        #endregion

        #region Methods

        protected override OptionalPosition ValueFromString(string str)
        {
            // Null is treated like the empty string; any other text is passed unchanged to the
            // Position serializer.
            if (string.IsNullOrEmpty(str))
            {
                return new OptionalPosition()
                {
                    HasValue = false,
                };
            }
            else
            {
                var position = (Position)PositionDataType.Instance.Serializer.ObjectFromString(PositionDataType.Instance, str);
                return new OptionalPosition
                    {
                        Value = position,
                        HasValue = true,
                    };
            }
        }

        protected override string ValueToString(OptionalPosition value)
        {
            if (value.HasValue)
            {
                return PositionDataType.Instance.Serializer.ObjectToString(PositionDataType.Instance, value.Value);
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
