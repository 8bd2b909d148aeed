using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model
{
    [ModelTypeEnum()]
    [EnumValue(Value = "Left", Metadata1 = "Left")]
    [EnumValue(Value = "Right", Metadata1 = "Right")]
    public partial class NavigationButtonDirection : DataEnum
    {
    }
}
