using System.CodeDom.Compiler;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>Represents the type of grid column.</summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class GridColumnTypeDataType
    {
        /// <summary>Returns the singleton instance of the <see cref="DataEnumType"/> for GridColumnType.</summary>
        public static readonly DataEnumType Instance;

        static GridColumnTypeDataType()
        {
            Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "GridColumnType", typeof(GridColumnType), t => GridColumnType.Text, false);
            Instance.Values.Capacity = 3;
            Instance.Values.Add(new DataEnumValue("Text", (int)GridColumnType.Text));
            Instance.Values.Add(new DataEnumValue("Image", (int)GridColumnType.Image));
            Instance.Values.Add(new DataEnumValue("Date", (int)GridColumnType.Date));
        }
    }
}
