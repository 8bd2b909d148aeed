namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class DropDownCommand : Control
    {
    }
}
