using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Platforms {
    /// <summary>
    /// Defines the available types of device orientations.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")] 
    public static class DeviceOrientationDataType {

        public static readonly DataEnumType Instance = new DataEnumType(
            "Infragistics.Prototypes.Model.Platforms",
            "DeviceOrientation",
            typeof(DeviceOrientation),
            _ => DeviceOrientation.None,
            false);

        static DeviceOrientationDataType() {
            Instance.Values.Capacity = 3;
            Instance.Values.Add(new DataEnumValue("None", (int)0 ));
            Instance.Values.Add(new DataEnumValue("Portrait", (int)1 ));
            Instance.Values.Add(new DataEnumValue("Landscape", (int)2 ));
        }
    }
}
