/*
 * Renders an iOS-style wheel date picker. LoadWheels rebuilds the Wheels collection from Format
 * and SelectedDate: month, day and year wheels for Date; hour, minute and AM/PM for Time; and a
 * rolling list of days plus hour, minute and AM/PM for DateTime. Each wheel's SelectionChanged is
 * routed to WheelSelectionChanged, which rebuilds SelectedDate from the chosen item, clears
 * DisplayCurrentDate and raises SelectedDateChanged. Set Format, SelectedDate and IsLandscape
 * before calling LoadWheels, because the selection flags are fixed when the wheels are built.
 * GetWheelsWindowWidth returns the summed wheel widths for each format.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.IOS.Model;
using DatePickerFormat = Infragistics.Prototypes.IOS.Model.DatePickerFormat;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
    public class DatePicker : Control, IDisposable
    {
        /// <summary>
        /// Ordered Sunday first, the same order GetDayOfWeek uses to map DayOfWeek values to
        /// indexes 0 to 6.
        /// </summary>
        private static readonly string[] _DaysOfWeek = new string[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        /// <summary>
        /// Index 0 is empty so that a month number from 1 to 12 indexes its name directly, both in
        /// LoadWheelsDate and for the three-letter prefixes in LoadWheelsDateTime.
        /// </summary>
        private static readonly string[] _Months = new string[] { string.Empty, "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

        /// <summary>
        /// These are the control heights set by IsLandscapeChanged: 162 in landscape and 216 in
        /// portrait.
        /// </summary>
        private const double LandscapeHeight = 162;
        private const double PortraitHeight = 216;

        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(DatePickerFormat), typeof(DatePicker), new PropertyMetadata(DatePickerFormat.DateTime));
        /// <summary>
        /// IsLandscapeChanged runs only when the value actually changes, so the default false does
        /// not set Height by itself.
        /// </summary>
        public static readonly DependencyProperty IsLandscapeProperty = DependencyProperty.Register("IsLandscape", typeof(bool), typeof(DatePicker), new PropertyMetadata(false, IsLandscapeChanged));
        /// <summary>
        /// The default is the zero DateTime, which equals DateTime.MinValue.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(DatePicker), new PropertyMetadata(new DateTime()));
        public static readonly DependencyProperty WheelsProperty = DependencyProperty.Register("Wheels", typeof(ObservableCollection<DatePickerWheelData>), typeof(DatePicker), new PropertyMetadata(null));
        public static readonly DependencyProperty WheelsWindowClipProperty = DependencyProperty.Register("WheelsWindowClip", typeof(string), typeof(DatePicker), new PropertyMetadata(null));
        public static readonly DependencyProperty DisplayCurrentDateProperty = DependencyProperty.Register("DisplayCurrentDate", typeof(bool), typeof(DatePicker), new PropertyMetadata(false));

        public DatePicker()
        {
            DefaultStyleKey = typeof(DatePicker);
            // The collection is created for each instance here rather than as the metadata
            // default, because a collection default in PropertyMetadata would be one object shared
            // by every DatePicker.
            Wheels = new ObservableCollection<DatePickerWheelData>();
        }

        /// <summary>
        /// Display current date
        /// </summary>
        public bool DisplayCurrentDate
        {
            get { return (bool)GetValue(DisplayCurrentDateProperty); }
            set { SetValue(DisplayCurrentDateProperty, value); }
        }
        /// <summary>
        /// Selected format - Date / Time / Date & Time
        /// </summary>
        public DatePickerFormat Format
        {
            get { return (DatePickerFormat)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the user control is in Landscape mode;
        /// </summary>
        public bool IsLandscape
        {
            get { return (bool)GetValue(IsLandscapeProperty); }
            set { SetValue(IsLandscapeProperty, value); }
        }
        /// <summary>
        /// Selected date from datepicker wheels
        /// </summary>
        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the wheels data
        /// </summary>
        public ObservableCollection<DatePickerWheelData> Wheels
        {
            get { return (ObservableCollection<DatePickerWheelData>)GetValue(WheelsProperty); }
            set { SetValue(WheelsProperty, value); }
        }
        /// <summary>
        /// Gets or sets WheelsWindowClip value
        /// </summary>
        public string WheelsWindowClip
        {
            get { return (string)GetValue(WheelsWindowClipProperty); }
            set { SetValue(WheelsWindowClipProperty, value); }
        }
        /// <summary>
        /// Load wheels depending on the format property
        /// </summary>
        public void LoadWheels()
        {
            // Handlers are detached from the old wheels before the clear, so discarded wheels no
            // longer call back into this control.
            CleanWheelsDependencies();

            Wheels.Clear();
            // A Format outside these three values leaves Wheels empty.
            if (Format == DatePickerFormat.Date)
            {
                LoadWheelsDate();
            }
            else if (Format == DatePickerFormat.Time)
            {
                LoadWheelsTime();
            }
            else if (Format == DatePickerFormat.DateTime)
            {
                LoadWheelsDateTime();
            }

            // Subscribing after loading makes every new wheel report to WheelSelectionChanged, and
            // the next LoadWheels detaches these handlers first through CleanWheelsDependencies.
            foreach (var wheelData in Wheels)
            {
                wheelData.SelectionChanged += WheelSelectionChanged;
            }
        }
        /// <summary>
        /// Clean references
        /// </summary>
        public void Dispose()
        {
            CleanWheelsDependencies();
        }

        /// <summary>
        /// Shared by LoadWheels and Dispose, this only removes handlers and leaves the wheels in
        /// the collection.
        /// </summary>
        private void CleanWheelsDependencies()
        {
            foreach (var wheelData in Wheels)
            {
                wheelData.SelectionChanged -= WheelSelectionChanged;
            }
        }
        private static void IsLandscapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DatePicker)d;
            if ((bool)e.NewValue)
            {
                control.Height = LandscapeHeight;
            }
            else
            {
                control.Height = PortraitHeight;
            }
        }
        /// <summary>
        /// Returns the short name of a day, or the empty string for any value outside Sunday to
        /// Saturday.
        /// </summary>
        private static string GetDayOfWeek(DayOfWeek dayOfWeek)
        {
            var day = string.Empty;
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    day = _DaysOfWeek[0];
                    break;
                case DayOfWeek.Monday:
                    day = _DaysOfWeek[1];
                    break;
                case DayOfWeek.Tuesday:
                    day = _DaysOfWeek[2];
                    break;
                case DayOfWeek.Wednesday:
                    day = _DaysOfWeek[3];
                    break;
                case DayOfWeek.Thursday:
                    day = _DaysOfWeek[4];
                    break;
                case DayOfWeek.Friday:
                    day = _DaysOfWeek[5];
                    break;
                case DayOfWeek.Saturday:
                    day = _DaysOfWeek[6];
                    break;
            }
            return day;
        }

        /// <summary>
        /// Builds three wheels whose widths of 153, 50 and 77 must stay in step with the Date case
        /// of GetWheelsWindowWidth. Each item's Date carries only its own component, and the other
        /// parts come from DateTime.MinValue and are ignored by WheelSelectionChanged.
        /// </summary>
        private void LoadWheelsDate()
        {
            // Month
            var monthWheelData = new DatePickerWheelData { Width = 153, WheelType = DatePickerWheelType.Month };
            for (var month = 1; month <= 12; month++)
            {
                // IsHighlighted marks the current month from the system clock, and IsSelected
                // marks the month of SelectedDate; both are fixed when the wheels are built.
                monthWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(DateTime.MinValue.Year, month, DateTime.MinValue.Day), 
                    Text = _Months[month], 
                    IsHighlighted = (DateTime.Now.Month == month), 
                    IsSelected = (SelectedDate.Month == month)
                });
            }
            Wheels.Add(monthWheelData);

            // Day
            var dayWheelData = new DatePickerWheelData { Width = 50, WheelType = DatePickerWheelType.Day };
            // Day items use January of year 1, so all 31 days form valid dates; whether the day
            // fits the selected month is checked only when WheelSelectionChanged builds the new
            // date.
            for (var day = 1; day <= 31; day++)
            {
                dayWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, day),
                    Text = day.ToString(CultureInfo.InvariantCulture), 
                    IsHighlighted = (DateTime.Now.Day == day), 
                    IsSelected = (SelectedDate.Day == day)
                });
            }
            Wheels.Add(dayWheelData);

            // Year
            var yearWheelData = new DatePickerWheelData { Width = 77, WheelType = DatePickerWheelType.Year };
            // The year range is fixed at 1900 to 2030, so a SelectedDate outside it leaves no year
            // item selected.
            for (var year = 1900; year <= 2030; year++)
            {
                yearWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(year, DateTime.MinValue.Month, DateTime.MinValue.Day),
                    Text = year.ToString(CultureInfo.InvariantCulture), 
                    IsHighlighted = (DateTime.Now.Year == year), 
                    IsSelected = (SelectedDate.Year == year)
                });
            }
            Wheels.Add(yearWheelData);
        }
        /// <summary>
        /// Builds a rolling list of days, then hour, minute and AM/PM wheels with widths of 147,
        /// 49, 49 and 49, matching the DateTime case of GetWheelsWindowWidth.
        /// </summary>
        private void LoadWheelsDateTime()
        {
            // Month / Day / Year
            var startDate = DateTime.MinValue;
            // The list starts one month before the selected date. The guard keeps AddMonths(-1)
            // from going below DateTime.MinValue, which is also the default SelectedDate; in that
            // case the list starts at MinValue.
            if (SelectedDate > DateTime.MinValue.AddMonths(1))
            {
                startDate = SelectedDate.AddMonths(-1);
            }
            var endDate = DateTime.MaxValue;
            // The list ends three months after its start, guarded the same way against passing
            // DateTime.MaxValue. For a date on day 15 of month M, the items run from day 15 of
            // month M-1 up to, but not including, day 15 of month M+2, which is about 90 items.
            if (startDate < DateTime.MaxValue.AddMonths(-3))
            {
                endDate = startDate.AddMonths(3);
            }
            var monthDayYearWheelData = new DatePickerWheelData { Width = 147, WheelType = DatePickerWheelType.MonthDay };
            while (startDate < endDate)
            {
                // The entry for the current day reads "Today" and has no weekday. Every other
                // entry shows a three-letter month and the day number, with the weekday as
                // secondary text.
                if (DateTime.Compare(DateTime.Today, startDate.Date) != 0)
                {
                    monthDayYearWheelData.Items.Add(new DatePickerWheelItemData
                    {
                        Date = new DateTime(startDate.Year, startDate.Month, startDate.Day, DateTime.MinValue.Hour, DateTime.MinValue.Minute, DateTime.MinValue.Second),
                        Text = _Months[startDate.Month].Substring(0, 3) + " " + startDate.Day.ToString(CultureInfo.InvariantCulture),
                        SecondaryText = GetDayOfWeek(startDate.DayOfWeek),
                        IsHighlighted = (DateTime.Today == startDate.Date),
                        IsSelected = (SelectedDate.Date == startDate.Date)
                    });
                }
                else
                {
                    monthDayYearWheelData.Items.Add(new DatePickerWheelItemData
                    {
                        Date = new DateTime(startDate.Year, startDate.Month, startDate.Day, DateTime.MinValue.Hour, DateTime.MinValue.Minute, DateTime.MinValue.Second),
                        Text = "Today",
                        IsHighlighted = (DateTime.Today == startDate.Date),
                        IsSelected = (SelectedDate.Date == startDate.Date)
                    });
                }
                // Steps one day at a time. startDate keeps the time of day from SelectedDate, but
                // each item's Date is rebuilt at midnight.
                startDate = startDate.AddDays(1);
            }
            Wheels.Add(monthDayYearWheelData);

            // Hour
            var hourMeridianWheelData = new DatePickerWheelData { Width = 49, WheelType = DatePickerWheelType.Hour };
            // Hours are shown as 1 to 12. An item matches the 24-hour SelectedDate.Hour when it is
            // equal, 12 hours later or 12 hours earlier, so hour 15 selects item 3, hour 12
            // selects item 12, and hour 0 selects item 12 through 12 - 12.
            for (var hour = 1; hour <= 12; hour++)
            {
                hourMeridianWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day, hour, DateTime.MinValue.Minute, DateTime.MinValue.Second),
                    Text = hour.ToString(CultureInfo.InvariantCulture), 
                    IsSelected = (SelectedDate.Hour == hour || SelectedDate.Hour == hour + 12 || SelectedDate.Hour == hour - 12)
                });
            }
            Wheels.Add(hourMeridianWheelData);

            // Minute
            var minuteWheelData = new DatePickerWheelData { Width = 49, WheelType = DatePickerWheelType.Minute };
            for (var minute = 0; minute < 60; minute++)
            {
                minuteWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day, DateTime.MinValue.Hour, minute, DateTime.MinValue.Second),
                    Text = minute.ToString("00"), 
                    IsSelected = (SelectedDate.Minute == minute)
                });
            }
            Wheels.Add(minuteWheelData);

            // Am / Pm
            var amPmWheelData = new DatePickerWheelData() { Width = 49, WheelType = DatePickerWheelType.AmPm };
            // The AM/PM items carry no Date. WheelSelectionChanged tells them apart by Text alone,
            // so the "AM" literal must match the one used there.
            amPmWheelData.Items.Add(new DatePickerWheelItemData() { Text = "AM", IsSelected = (SelectedDate.Hour < 12) });
            amPmWheelData.Items.Add(new DatePickerWheelItemData() { Text = "PM", IsSelected = (SelectedDate.Hour >= 12) });
            Wheels.Add(amPmWheelData);
        }
        /// <summary>
        /// Builds the same hour, minute and AM/PM wheels as the date-and-time layout but wider (62,
        /// 52 and 66), matching the Time case of GetWheelsWindowWidth.
        /// </summary>
        private void LoadWheelsTime()
        {
            // Hour
            var hourMeridianWheelData = new DatePickerWheelData { Width = 62, WheelType = DatePickerWheelType.Hour };
            for (var hour = 1; hour <= 12; hour++)
            {
                hourMeridianWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day, hour, DateTime.MinValue.Minute, DateTime.MinValue.Second),
                    Text = hour.ToString(CultureInfo.InvariantCulture), 
                    IsSelected = (SelectedDate.Hour == hour || SelectedDate.Hour == hour + 12 || SelectedDate.Hour == hour - 12)
                });
            }
            Wheels.Add(hourMeridianWheelData);

            // Minute
            var minuteWheelData = new DatePickerWheelData { Width = 52, WheelType = DatePickerWheelType.Minute };
            for (var minute = 0; minute < 60; minute++)
            {
                minuteWheelData.Items.Add(new DatePickerWheelItemData
                {
                    Date = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day, DateTime.MinValue.Hour, minute, DateTime.MinValue.Second),
                    Text = minute.ToString("00"), 
                    IsSelected = (SelectedDate.Minute == minute)
                });
            }
            Wheels.Add(minuteWheelData);

            // AmPm
            var amPmWheelData = new DatePickerWheelData() { Width = 66, WheelType = DatePickerWheelType.AmPm };
            amPmWheelData.Items.Add(new DatePickerWheelItemData() { Text = "AM", IsSelected = (SelectedDate.Hour < 12) });
            amPmWheelData.Items.Add(new DatePickerWheelItemData() { Text = "PM", IsSelected = (SelectedDate.Hour >= 12) });
            Wheels.Add(amPmWheelData);
        }

        /// <summary>
        /// Every case rebuilds SelectedDate from its current parts, takes one part from the chosen
        /// item and resets the seconds to 0. If the combination is not a valid DateTime, the
        /// constructor throws before the assignment, so SelectedDate stays as it was and no event
        /// is raised.
        /// </summary>
        private void WheelSelectionChanged(DatePickerWheelData sender, DatePickerSelectionChangeEventArgs data)
        {
            try
            {
                switch (sender.WheelType)
                {
                    case DatePickerWheelType.Day:
                        // For example, with a February date selected, picking day 31 throws here
                        // and leaves the date unchanged.
                        SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, data.WheelItemData.Date.Day, SelectedDate.Hour, SelectedDate.Minute, 0);
                        break;
                    case DatePickerWheelType.Month:
                        SelectedDate = new DateTime(SelectedDate.Year, data.WheelItemData.Date.Month, SelectedDate.Day, SelectedDate.Hour, SelectedDate.Minute, 0);
                        break;
                    case DatePickerWheelType.Year:
                        SelectedDate = new DateTime(data.WheelItemData.Date.Year, SelectedDate.Month, SelectedDate.Day, SelectedDate.Hour, SelectedDate.Minute, 0);
                        break;
                    case DatePickerWheelType.Hour:
                        int hour;
                        // The hour wheel shows 1 to 12, so the current half of the day decides the
                        // 24-hour value. In the morning, item 12 becomes 0 and the other items
                        // stay as they are; in the afternoon, item 12 stays 12 and the others add
                        // 12. So at 15:30, picking 4 gives 16:30, and at 09:00, picking 12 gives
                        // 00:00.
                        if (SelectedDate.Hour < 12)
                        {
                            hour = data.WheelItemData.Date.Hour != 12 ? data.WheelItemData.Date.Hour : 0;
                        }
                        else
                        {
                            hour = data.WheelItemData.Date.Hour != 12 ? data.WheelItemData.Date.Hour + 12 : data.WheelItemData.Date.Hour;
                        }
                        SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, hour, SelectedDate.Minute, 0);
                        break;
                    case DatePickerWheelType.Minute:
                        SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, SelectedDate.Hour, data.WheelItemData.Date.Minute, 0);
                        break;
                    case DatePickerWheelType.MonthDay:
                        SelectedDate = new DateTime(data.WheelItemData.Date.Year, data.WheelItemData.Date.Month, data.WheelItemData.Date.Day, SelectedDate.Hour, SelectedDate.Minute, 0);
                        break;
                    case DatePickerWheelType.AmPm:
                        // Shifts the hour by 12. Choosing the half of the day the time is already
                        // in takes the hour out of 0 to 23 (AM at 9 gives -3, for example), and
                        // the constructor then throws, leaving SelectedDate unchanged.
                        if (data.WheelItemData.Text == "AM")
                        {
                            SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, SelectedDate.Hour - 12, SelectedDate.Minute, 0);
                        }
                        else
                        {
                            SelectedDate = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, SelectedDate.Hour + 12, SelectedDate.Minute, 0);
                        }
                        break;
                }

                // Any wheel change turns off DisplayCurrentDate, which DatePickerContent.SetModel
                // uses to replace the model date with DateTime.Now.
                if (DisplayCurrentDate)
                {
                    DisplayCurrentDate = false;
                }

                OnSelectedDateChanged(SelectedDate);
            }
            catch (ArgumentOutOfRangeException)
            {
                // The combination is not a valid date; let the wheel correct its selection.
                sender.IsInvalidSelection = true;
                sender.IsInvalidSelection = false;
            }
        }

        /// <summary>
        /// Sums the wheel widths that the load methods use for a format: 280 for Date, 180 for Time
        /// and 294 for DateTime, and 0 for any other value. If a wheel's width changes, the sum
        /// here must change too.
        /// </summary>
        public static double GetWheelsWindowWidth(DatePickerFormat format)
        {
            var wheelsWindowWidth = 0.0;

            switch (format)
            {
                case DatePickerFormat.Date:
                    wheelsWindowWidth = 153 + 50 + 77; // monthWidth + daysWidth + yearWidth
                    break;
                case DatePickerFormat.Time:
                    wheelsWindowWidth = 62 + 52 + 66; // hourWidth + minuteWidth + amPmWidth
                    break;
                case DatePickerFormat.DateTime:
                    wheelsWindowWidth = 147 + 49 + 49 + 49; // monthDayYearWith + hourWidth + minuteWidth + amPmWidth
                    break;
            }
            return wheelsWindowWidth;
        }

        #region Events
        public delegate void SelectedDateChangeHandler(object sender, DateTime data);
        public event SelectedDateChangeHandler SelectedDateChanged;
        /// <summary>
        /// Raises SelectedDateChanged with this picker as the sender and does nothing when no
        /// handler is attached.
        /// </summary>
        public void OnSelectedDateChanged(DateTime selectedDate)
        {
            if (SelectedDateChanged != null)
                SelectedDateChanged(this, selectedDate);
        }
        #endregion
    }
}
