/*
 * Carries the wheel item selected before and the one selected now when a wheel's selection
 * changes; only code in this assembly can reassign them.
 */
using System;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
    public class DatePickerSelectionChangeEventArgs : EventArgs
    {
        public DatePickerSelectionChangeEventArgs(DatePickerWheelItemData oldWheelItemData, DatePickerWheelItemData wheelItemData)
        {
            WheelItemData = wheelItemData;
            OldWheelItemData = oldWheelItemData;
        }

        public DatePickerWheelItemData OldWheelItemData { get; internal set; }
        public DatePickerWheelItemData WheelItemData { get; internal set; }
    }
}
