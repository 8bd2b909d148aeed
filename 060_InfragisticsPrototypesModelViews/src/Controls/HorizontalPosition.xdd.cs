using System.CodeDom.Compiler;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>Describes the horizontal position values as a data type.</summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class HorizontalPositionDataType
    {
        /// <summary>Returns the singleton instance of the <see cref="DataEnumType"/> for HorizontalPosition.</summary>
        public static readonly DataEnumType Instance;

        static HorizontalPositionDataType()
        {
            Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "HorizontalPosition", typeof(HorizontalPosition), t => HorizontalPosition.Left, false);
            Instance.Values.Capacity = 2;
            Instance.Values.Add(new DataEnumValue("Left", (int)HorizontalPosition.Left));
            Instance.Values.Add(new DataEnumValue("Right", (int)HorizontalPosition.Right));
        }
    }
  }
