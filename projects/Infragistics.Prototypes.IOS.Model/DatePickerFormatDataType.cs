using Infragistics.Models.Data;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.IOS.Model
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class DatePickerFormatDataType
    {
        public static readonly DataEnumType Instance;

        static DatePickerFormatDataType()
        {
            Instance = new DataEnumType("Infragistics.Prototypes.IOS.Model", "DatePickerFormat", typeof(DatePickerFormat), (DataType type) => { return DatePickerFormat.DateTime; }, false);

            Instance.Values.Capacity = 3;
            Instance.Values.Add(new DataEnumValue("DateTime", (int)DatePickerFormat.DateTime));
            Instance.Values.Add(new DataEnumValue("Date", (int)DatePickerFormat.Date));
            Instance.Values.Add(new DataEnumValue("Time", (int)DatePickerFormat.Time));
        }
    }
}
