using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class ChangeOperation : Operation
    {
        public ChangeOperation()
        {
        }

        #region Base Class Overrides


        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion //Base Class Overrides

        public static readonly new DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Operations", "ChangeOperation", (DataTypeKind)1,
            typeof(ChangeOperation), typeof(Operation), (Type[])null,
            DataObjectImpl.ThrowCreateInstanceNotSupported,
            (Action<DataType, DataCollection<DataMember>>)null, (DataSerializer)null);
    }
}
