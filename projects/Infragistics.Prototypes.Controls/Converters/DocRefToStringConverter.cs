/*
 * Converts a DocRef into its file name for display, and anything else into an empty string.
 */
using System;
using System.Windows.Data;
using Infragistics.Prototypes.Model;

    namespace Infragistics.Prototypes.Controls.Converters {

    public class DocRefToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DocRef docRef = value as DocRef;
            return null != docRef ? docRef.FileName : string.Empty;
        }

        /// <summary>
        /// Only one-way conversion is supported; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
