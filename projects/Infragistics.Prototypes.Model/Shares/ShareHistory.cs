using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Shares
{
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class ShareHistory : DataObject { }
}
