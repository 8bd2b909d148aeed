namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// Static class for describing the DataType instance of the FontStyle enumeration.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class FontStyleDataType
    {
        /// <summary>
        /// Represents the instance for this enum type.
        /// </summary>
        public static readonly DataEnumType Instance;

        static FontStyleDataType()
        {
            FontStyleDataType.Instance = new DataEnumType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "FontStyle",
                typeof(FontStyle),
                t =>
                {
                    return FontStyle.None;
                },
                true);

            FontStyleDataType.Instance.Values.Capacity = 4;
            FontStyleDataType.Instance.Values.Add(new DataEnumValue("Normal", (byte)FontStyle.Normal));
            FontStyleDataType.Instance.Values.Add(new DataEnumValue("Italic", (byte)FontStyle.Italic));
            FontStyleDataType.Instance.Values.Add(new DataEnumValue("Underline", (byte)FontStyle.Underline));
            FontStyleDataType.Instance.Values.Add(new DataEnumValue("Bold", (byte)FontStyle.Bold));
        }
    }
}
