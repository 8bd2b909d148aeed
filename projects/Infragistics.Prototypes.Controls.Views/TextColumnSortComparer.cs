using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Sorts the text cells of a grid column (the SortComparer that GridBindings gives every column): two values that
    /// both read as numbers compare as numbers, any others as text, ignoring case; empty cells come first.
    /// </summary>
    public class TextColumnSortComparer : IComparer, IComparer<string>
    {
        public static readonly TextColumnSortComparer Instance = new TextColumnSortComparer();

        public int Compare(string x, string y)
        {
            if (string.IsNullOrEmpty(x) || string.IsNullOrEmpty(y))
                return string.IsNullOrEmpty(x).CompareTo(string.IsNullOrEmpty(y)) * -1;

            double a, b;
            if (double.TryParse(x, NumberStyles.Float, CultureInfo.CurrentCulture, out a) &&
                double.TryParse(y, NumberStyles.Float, CultureInfo.CurrentCulture, out b))
                return a.CompareTo(b);

            return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }

        public int Compare(object x, object y)
        {
            return Compare(x == null ? null : x.ToString(), y == null ? null : y.ToString());
        }
    }
}
