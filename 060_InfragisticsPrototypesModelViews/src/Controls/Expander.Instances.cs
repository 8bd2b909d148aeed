namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class Expander : Text
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty HeaderProperty;
        public static readonly DataProperty ContentProperty;
        public static readonly DataProperty ColorProperty;
        public static readonly DataProperty IsExpandedProperty;
    }
}
