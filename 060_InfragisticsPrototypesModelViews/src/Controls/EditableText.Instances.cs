namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class EditableText : Text
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty TextProperty;
        public static readonly DataProperty AutoSizeProperty;
        public static readonly DataProperty AlignProperty;
        public static readonly DataProperty MultilineProperty;
        public static readonly DataProperty WatermarkProperty;
        public static readonly DataEvent TextChangedEvent;
    }
}
