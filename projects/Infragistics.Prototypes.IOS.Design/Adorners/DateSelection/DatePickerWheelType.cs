/*
 * Names the seven kinds of wheel a date picker can show, from Hour to MonthDay.
 */
namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
    public enum DatePickerWheelType
    {
        Hour,
        Minute,
        AmPm,
        Month,
        Day,
        Year,
        MonthDay
    }
}
