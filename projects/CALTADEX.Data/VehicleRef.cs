/*
 * An editable view of a Vehicle whose properties read from and write to the inherited Object cast
 * to Vehicle, with Display labels for the UI. Numeric and time values appear twice: as typed
 * properties and as string properties that parse user text. Blank text means zero, unparseable
 * text raises an Exception with a user-facing message, and negative values are rejected. Start
 * time is edited as separate whole-hour and minute strings, and each setter keeps the other part
 * of the stored TimeSpan.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace CALTADEX.Data
{
    [DataContract]
    public class VehicleRef: HierarchicalEntityRef
    {

        [Display(Name = "Госномер:", Description = "Номер государственной регистрации")]
        public string RegistrationId
        {
            // Every accessor casts Object to Vehicle, so if Object holds any other type, the
            // accessor throws InvalidCastException.
            get { return ((Vehicle)Object).RegistrationId; }
            set { ((Vehicle)Object).RegistrationId = value; }
        }

        [Display(Name = "Марка:", Description = "Марка транспортного средства")]
        public VehicleMarkRef Mark
        {
            // Mark has no setter here, so it can only be changed on the Vehicle itself.
            get { return ((Vehicle)Object).Mark; }
        }

        [Display(Name = "Грузоподъемность:", Description = "Грузоподъемность транспорта в тоннах")]
        public double LoadCapacity
        {
            get { return ((Vehicle)Object).LoadCapacity; }
            set { ((Vehicle)Object).LoadCapacity = value; }
        }

        [Display(Name = "Грузоподъемность:", Description = "Грузоподъемность транспорта в тоннах")]
        public string LoadCapacityStr
        {
            // Zero is shown as an empty string, and other values are formatted with the current
            // culture.
            get { double l = ((Vehicle)Object).LoadCapacity; if (l == 0) return ""; else return Convert.ToString(l); }
            set
            {
                // Blank or whitespace input skips parsing and leaves 0, so clearing the field
                // stores zero, which the getter then shows as empty again.
                double doubleVal = 0;
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                    }
                    else
                    {
                        doubleVal = Convert.ToDouble(value);
                    }
                }
                catch
                {
                    // Any parse failure, such as bad format or overflow, is replaced by an
                    // Exception carrying a readable message.
                    throw new Exception("Введенное значение '" + value + "' не является числом.");
                }
                // Zero is allowed; only negative values are rejected, and this check runs after
                // parsing.
                if (doubleVal < 0) throw new Exception("Грузоподъемность не может быть отрицательной.");
                ((Vehicle)Object).LoadCapacity = doubleVal;
            }
        }

        [Display(Name = "Объем кузова:", Description = "Объем кузова транспорта в кубометрах")]
        public double BodyVolume
        {
            get { return ((Vehicle)Object).BodyVolume; }
            set { ((Vehicle)Object).BodyVolume = value; }
        }

        [Display(Name = "Объем кузова:", Description = "Объем кузова транспорта в кубометрах")]
        public string BodyVolumeStr
        {
            // Same rules as LoadCapacityStr: zero shows as empty, blank input stores 0, and
            // negative values are rejected.
            get { double l = ((Vehicle)Object).BodyVolume; if (l == 0) return ""; else return Convert.ToString(l); }
            set
            {
                double doubleVal = 0;
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                    }
                    else
                    {
                        doubleVal = Convert.ToDouble(value);
                    }
                }
                catch
                {
                    throw new Exception("Введенное значение '" + value + "' не является числом.");
                }
                if (doubleVal < 0) throw new Exception("Объем кузова не может быть отрицательным.");
                ((Vehicle)Object).BodyVolume = doubleVal;
            }
        }

        [Display(Name = "Начало работы:", Description = "Время начала работы транспорта")]
        public TimeSpan StartTime
        {
            get { return ((Vehicle)Object).StartTime; }
            set { ((Vehicle)Object).StartTime = value; }
        }

        [Display(Name = "Начало работы, ч:", Description = "Время начала работы транспорта (часы)")]
        public string StartTimeHours
        {
            // Shows the whole hours in the start time as two digits; 8:30 gives "08", and a time
            // of 26 hours gives "26".
            get { return ((int)Math.Floor(((Vehicle)Object).StartTime.TotalHours)).ToString("D2", CultureInfo.InvariantCulture); }
            set
            {
                double doubleVal = 0;
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                    }
                    else
                    {
                        doubleVal = Convert.ToDouble(value);
                    }
                }
                catch
                {
                    throw new Exception("Введенное значение '" + value + "' не является числом.");
                }
                // Checks run in order: whole number first, then not negative, then at most 23;
                // "7.5" fails the first check.
                if (doubleVal != Math.Floor(doubleVal)) throw new Exception("Необходимо указать целое количество часов.");
                if (doubleVal < 0) throw new Exception("Время не может быть отрицательным.");
                if (doubleVal > 23) throw new Exception("Время не может быть больше 23 часов.");

                // Takes out the current whole hours and adds the new ones, so minutes and seconds
                // survive; 08:30 set to "10" becomes 08:30 − 8h = 00:30, then + 10h = 10:30.
                var ts = ((Vehicle)Object).StartTime;
                var tsh = TimeSpan.FromHours(Math.Floor(ts.TotalHours));
                ts -= tsh;
                ts += TimeSpan.FromHours(doubleVal);
                ((Vehicle)Object).StartTime = ts;
            }
        }

        [Display(Name = "Начало работы, мин:", Description = "Время начала работы транспорта (минуты)")]
        public string StartTimeMinutes
        {
            // Uses the Minutes component, not TotalMinutes, so 10:45 shows "45".
            get { return ((Vehicle)Object).StartTime.Minutes.ToString("D2", CultureInfo.InvariantCulture); }
            set
            {
                double doubleVal = 0;
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                    }
                    else
                    {
                        doubleVal = Convert.ToDouble(value);
                    }
                }
                catch
                {
                    throw new Exception("Введенное значение '" + value + "' не является числом.");
                }
                if (doubleVal != Math.Floor(doubleVal)) throw new Exception("Необходимо указать целое количество минут.");
                if (doubleVal < 0) throw new Exception("Время не может быть отрицательным.");
                if (doubleVal > 59) throw new Exception("Время не может быть больше 59 минут.");

                // Keeps only the whole hours and replaces everything below them, so 10:30:15 set
                // to "45" becomes 10h + 45min = 10:45:00, and the seconds are dropped.
                var ts = ((Vehicle)Object).StartTime;
                var tsh = TimeSpan.FromHours(Math.Floor(ts.TotalHours));
                ts = tsh + TimeSpan.FromMinutes(doubleVal);
                ((Vehicle)Object).StartTime = ts;
            }
        }

        [Display(Name = "Время работы:", Description = "Время работы транспорта")]
        public TimeSpan RunningTime
        {
            get { return ((Vehicle)Object).RunningTime; }
            set { ((Vehicle)Object).RunningTime = value; }
        }

        [Display(Name = "Время работы, ч:", Description = "Время работы транспорта (часы)")]
        public string RunningTimeHours
        {
            // Total hours are formatted with the current culture and no padding, so 7 hours 30
            // minutes shows as 7.5 or 7,5 depending on the culture.
            get { return ((Vehicle)Object).RunningTime.TotalHours.ToString(); }
            set
            {
                double doubleVal = 0;
                try
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                    }
                    else
                    {
                        doubleVal = Convert.ToDouble(value);
                    }
                }
                catch
                {
                    throw new Exception("Введенное значение '" + value + "' не является числом.");
                }
                // Only whole, non-negative hours are accepted, with no upper limit, and the whole
                // RunningTime is replaced, so any minutes it held are lost.
                if (doubleVal != Math.Floor(doubleVal)) throw new Exception("Необходимо указать целое количество часов.");
                if (doubleVal < 0) throw new Exception("Время не может быть отрицательным.");
                ((Vehicle)Object).RunningTime = TimeSpan.FromHours(doubleVal);
            }
        }

        [Display(Name = "Водитель:", Description = "Водитель транспортного средства")]
        public DriverRef Driver
        {
            get
            {
                // Driver is read-only here.
                return ((Vehicle)Object).Driver;
            }
        }

        [Display(Name = "Цвет:", Description = "Цвет отображения транспорта на карте")]
        public string TrackColor
        {
            get
            {
                // The color string is passed through to the Vehicle without validation.
                return ((Vehicle)Object).TrackColor;
            }
            set
            {
                ((Vehicle)Object).TrackColor = value;
            }
        }

    }

}
