/*
 * Turns SortType values into localized labels and back, for use both directly from code and as a
 * binding value converter. TypedConvert does the forward mapping, and Convert falls back to the
 * none label for anything that is not a SortType.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Infragistics.Prototypes.Extensions;
using Type = System.Type;

#endregion

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class SortOptionsConverter : IValueConverter
    {
        public static string TypedConvert(SortType sortOption)
        {
            switch (sortOption)
            {
                case SortType.ByName:
                    // Trailing spaces pad the name label to the recently-changed label's length
                    // plus 8; for example, a 20-character recently-changed label pads this one to
                    // 28.
                    return SR.ProjectHome_SortByName.PadRight(SR.ProjectHome_SortByRecentlyChanged.Length + 8);
                    
                case SortType.ByRecentlyChanged:
                    return SR.ProjectHome_SortByRecentlyChanged;

                default:
                    return SR.ProjectHome_SortNone;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is SortType
                       ? TypedConvert((SortType) value)
                       : SR.ProjectHome_SortNone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // Null or non-string input maps to None.
            if (text == null || text == SR.ProjectHome_SortNone)
            {
                return SortType.None;
            }

            // Every comparison is exact string equality, and text that matches none of the three
            // labels ends at None below.
            if (text == SR.ProjectHome_SortByName)
            {
                return SortType.ByName;
            }

            if (text == SR.ProjectHome_SortByRecentlyChanged)
            {
                return SortType.ByRecentlyChanged;
            }

            return SortType.None;
        }
    }
}
