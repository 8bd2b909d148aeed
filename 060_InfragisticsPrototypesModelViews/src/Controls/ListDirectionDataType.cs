using Infragistics.Models.Data;

// DO NOT EDIT THIS CODE!
// It was generated automatically. Any edits will be lost when the code is regenerated.

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class ListDirectionDataType
    {
        public static readonly DataEnumType Instance;
        static ListDirectionDataType()
        {
            Instance = new DataEnumType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "ListDirection",
                typeof(ListDirection),
                delegate (DataType t){ return ListDirection.Vertical; },
                false
                );
            Instance.Values.Capacity = 2;
            Instance.Values.Add(new DataEnumValue("Vertical", 0));
            Instance.Values.Add(new DataEnumValue("Horizontal", 1));
        }
    }
}
