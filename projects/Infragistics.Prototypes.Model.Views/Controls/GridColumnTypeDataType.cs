namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// A holder class for the <see cref="Infragistics.Models.Data.DataEnumType"/> object representing the type or metadata of the
    /// <see cref="GridColumnType"/> enum type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class GridColumnTypeDataType
    {
        #region Data Members
        /// <summary>
        /// The data type reference for the type of <see cref="GridColumnType"/>.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataEnumType Instance;
        #endregion
        static GridColumnTypeDataType()
        {
            Instance = new Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "GridColumnType", typeof(GridColumnType), (Infragistics.Models.Data.DataType t) => GridColumnType.Text, false);
            Instance.Values.Capacity = 3;
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Text" , (int)GridColumnType.Text));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Image" , (int)GridColumnType.Image));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Date" , (int)GridColumnType.Date));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Bool" , (int)GridColumnType.Bool));
        }
    }
}
