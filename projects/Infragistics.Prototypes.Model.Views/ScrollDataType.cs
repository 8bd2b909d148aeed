/*
 * Registers the Scroll enum with the data model as a DataEnumType whose default factory returns
 * Scroll.None, and lists its four named values.
 */
namespace Infragistics.Prototypes.Model.Views
{
    #region Using directives

    using System.Diagnostics.CodeAnalysis;
    using global::Infragistics.Models.Data;
    using global::Infragistics.Models.Data.Serialization;
    using global::Infragistics.Models.Data.Visitors;
    using global::System.Linq;

    #endregion // Using directives

#pragma warning disable

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class ScrollDataType
    {
        public static readonly DataEnumType Instance = new DataEnumType(
            "Infragistics.Prototypes.Model.Views", "Scroll", typeof(Scroll),
            t => Scroll.None, 
            false);

        static ScrollDataType()
        {
            // Field initializers run before this static constructor, so Instance already exists
            // here. Each entry pairs a name with the enum's integer value, and a Scroll member
            // left out of this list has no named DataEnumValue.
            Instance.Values.Capacity = 4;
            Instance.Values.Add(new DataEnumValue("None", (int)Scroll.None));
            Instance.Values.Add(new DataEnumValue("Both", (int)Scroll.Both));
            Instance.Values.Add(new DataEnumValue("Horizontal", (int)Scroll.Horizontal));
            Instance.Values.Add(new DataEnumValue("Vertical", (int)Scroll.Vertical));
        }

    }

    #pragma warning restore
}
