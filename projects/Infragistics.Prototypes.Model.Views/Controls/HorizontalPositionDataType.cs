namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// A holder class for the <see cref="Infragistics.Models.Data.DataEnumType"/> object representing the type or metadata of the
    /// <see cref="HorizontalPosition"/> enum type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class HorizontalPositionDataType
    {
        #region Data Members
        /// <summary>
        /// The data type reference for the type of <see cref="HorizontalPosition"/>.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataEnumType Instance;
        #endregion
        static HorizontalPositionDataType()
        {
            Instance = new Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "HorizontalPosition", typeof(HorizontalPosition), (Infragistics.Models.Data.DataType t) => HorizontalPosition.Left, false);
            Instance.Values.Capacity = 2;
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Left" , (int)HorizontalPosition.Left));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Right" , (int)HorizontalPosition.Right));
        }
    }
}
