using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class AnyValue : DataObject, IViewValue
    {
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Operations",
            "AnyValue",
            DataTypeKind.Object,
            typeof(AnyValue),
            typeof(DataObject),
            null,
            t => new AnyValue(),
            null,
            null);

        public AnyValue()
        {
        }

        public bool Equals(IViewValue value)
        {
            return true;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
