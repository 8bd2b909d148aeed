using Infragistics.Models.Data;

using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model.Platforms
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class DeviceOrientationDataType
    {
        public static readonly DataEnumType Instance;

        static DeviceOrientationDataType()
        {
            #region Instance initialization (DataType, properties and members)
            Instance = new DataEnumType(@"Infragistics.Prototypes.Model.Platforms", @"DeviceOrientation", typeof(DeviceOrientation), t => DeviceOrientation.None, false);

            Instance.Values.Capacity = 3;
            Instance.Values.Add(new DataEnumValue("None", 0));
            Instance.Values.Add(new DataEnumValue("Portrait", 1));
            Instance.Values.Add(new DataEnumValue("Landscape", 2));
            #endregion
        }

    }
}
