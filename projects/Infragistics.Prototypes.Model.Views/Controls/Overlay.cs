using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Overlay : Infragistics.Prototypes.Model.Views.Container
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "Overlay", Infragistics.Models.Data.DataTypeKind.Object, typeof(Infragistics.Prototypes.Model.Views.Controls.Overlay), typeof(Infragistics.Prototypes.Model.Views.Container), null, (t) => new Overlay(), null, null);

        public Overlay() : 
                base()
        {
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
