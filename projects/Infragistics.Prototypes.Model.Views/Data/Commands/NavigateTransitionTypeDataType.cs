using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	/// <summary>
	/// Defines the <see cref="DataEnumType">enum data type</see> type for the <see cref="NavigateTransitionType"/> type.
	/// </summary>
    public static class NavigateTransitionTypeDataType
	{
		/// <summary>
		/// Gets the singleton instance of the <see cref="DataEnumType"/> for the <see cref="NavigateTransitionType"/> type.
		/// </summary>
        public static readonly DataEnumType Instance;

		static NavigateTransitionTypeDataType()
		{
			Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Data.Commands", "NavigateTransitionType", typeof(NavigateTransitionType), (t) => NavigateTransitionType.None, false);
			Instance.Values.Capacity = 5;
            // These numbers are the stored values and must stay equal to the
            // NavigateTransitionType members, or saved transitions will read back wrongly.
            Instance.Values.Add(new DataEnumValue("None", 0));
            Instance.Values.Add(new DataEnumValue("Push", 1));
            Instance.Values.Add(new DataEnumValue("Slide", 2));
            Instance.Values.Add(new DataEnumValue("Flip", 3));
            Instance.Values.Add(new DataEnumValue("Crossfade", 4));
		}
	}
}
