using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	/// <summary>
	/// Defines the <see cref="DataEnumType">enum data type</see> type for the <see cref="Direction"/> type.
	/// </summary>
    public static class DirectionDataType
	{
		/// <summary>
		/// Gets the singleton instance of the <see cref="DataEnumType"/> for the <see cref="Direction"/> type.
		/// </summary>
        public static readonly DataEnumType Instance;

		static DirectionDataType()
		{
			// None is the default value that the factory returns for this enum type.
			Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Data.Commands", "Direction", typeof(Direction), (t) => Direction.None, false);
			Instance.Values.Capacity = 5;
            // These numbers are the stored values and must stay equal to the Direction members.
            // Changing them alters how saved data reads back.
            Instance.Values.Add(new DataEnumValue("None", 0));
            Instance.Values.Add(new DataEnumValue("Left", 1));
            Instance.Values.Add(new DataEnumValue("Right", 2));
            Instance.Values.Add(new DataEnumValue("Up", 3));
            Instance.Values.Add(new DataEnumValue("Down", 4));
		}
	}
}
