namespace Infragistics.Prototypes.Model.Views.Controls.Shapes
{
    /// <summary>
    /// A holder class for the <see cref="Infragistics.Models.Data.DataEnumType"/> object representing the type or metadata of the
    /// <see cref="ShapeType"/> enum type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class ShapeTypeDataType
    {
        #region Data Members
        /// <summary>
        /// The data type reference for the type of <see cref="ShapeType"/>.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataEnumType Instance;
        #endregion
        static ShapeTypeDataType()
        {
            Instance = new Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Controls.Shapes", "ShapeType", typeof(ShapeType), (Infragistics.Models.Data.DataType t) => ShapeType.Triangle, false);
            Instance.Values.Capacity = 10;
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Triangle" , (int)ShapeType.Triangle));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Custom" , (int)ShapeType.Custom));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("HotSpot" , (int)ShapeType.HotSpot));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Line" , (int)ShapeType.Line));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Rectangle" , (int)ShapeType.Rectangle));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Circle" , (int)ShapeType.Circle));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Arrow" , (int)ShapeType.Arrow));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Polyline" , (int)ShapeType.Polyline));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("Bezier" , (int)ShapeType.Bezier));
            Instance.Values.Add(new Infragistics.Models.Data.DataEnumValue("CreationTool" , (int)ShapeType.CreationTool));
        }
    }
}
