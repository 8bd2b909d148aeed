/*
 * Maps SortType values to localized labels for data binding and maps labels back to values. Any
 * input that is not a SortType gives the "none" label, and a null or unrecognized string converts
 * back to SortType.None.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class SortOptionsConverter : IValueConverter
    {
        public static string TypedConvert(SortType sortOption)
        {
            switch (sortOption)
            {
                case SortType.ByName:
                    // Right-pads the by-name label with spaces to the recently-changed label's
                    // length plus 8. For example, a 13-character label gives a width of 21. If the
                    // name is already that long or longer, it is returned unchanged.
                    return SR.ProjectHome_SortByName.PadRight(SR.ProjectHome_SortByRecentlyChanged.Length + 8);
                case SortType.ByRecentlyChanged:
                    return SR.ProjectHome_SortByRecentlyChanged;
                case SortType.None:
                default:
                    return SR.ProjectHome_SortNone;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SortType)
            {
                return TypedConvert((SortType)value);
            }
            return SR.ProjectHome_SortNone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value as string;
            if (stringValue == null || stringValue == SR.ProjectHome_SortNone)
            {
                return SortType.None;
            }

            if (stringValue == SR.ProjectHome_SortByName)
            {
                return SortType.ByName;
            }

            if (stringValue == SR.ProjectHome_SortByRecentlyChanged)
            {
                return SortType.ByRecentlyChanged;
            }

            return SortType.None;
        }
    }
}
