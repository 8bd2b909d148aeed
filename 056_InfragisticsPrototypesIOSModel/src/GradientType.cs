using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model
{
    [ModelTypeEnum()]
    [EnumValue(Value = "None", Metadata1 = "None")]
    [EnumValue(Value = "Smooth", Metadata1 = "Smooth")]
    [EnumValue(Value = "Sharp", Metadata1 = "Sharp")]
    public partial class GradientType : DataEnum
    {
    }
}
