using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    /// <summary>
    /// The default data type for the TargetKind enumeration.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class TargetKindDataType
    {
        /// <summary>
        /// The only instance of this type.
        /// </summary>
        public static readonly DataEnumType Instance;

        static TargetKindDataType()
        {
            Instance = new DataEnumType(
                "Infragistics.Prototypes.Model.Views.Platforms",
                "TargetKind",
                typeof(TargetKind),
                t => TargetKind.Neutral,
                false);
            Instance.Values.Capacity = 3;
			Instance.Values.Add(new DataEnumValue("Neutral", (int)TargetKind.Neutral));
            Instance.Values.Add(new DataEnumValue("Web", (int)TargetKind.Web));
            Instance.Values.Add(new DataEnumValue("Mobile", (int)TargetKind.Mobile));
        }
    }
}
