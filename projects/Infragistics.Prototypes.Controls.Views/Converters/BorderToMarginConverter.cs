using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a conveter that can convert borders to margins and vice versa.
    /// </summary>
    public class BorderToMarginConverter : IValueConverter
    {
        #region Properties
        /// <summary>
        /// Gets or sets the Sides Property.
        /// </summary>
        public string Sides
        {
            get { return _stringSides; }
            set
            {
                _stringSides = value;
                // Sides is parsed as soon as it is set, so an invalid side name fails at
                // assignment rather than during conversion.
                ParseSides();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value will be multiplied with -1 before processing the conversion.
        /// </summary>
        public bool NegateValue { get; set; }

        /// <summary>
        /// Gets or sets the EmptyPlacesValue property that determines the value for the places where the border is missing.
        /// </summary>
        public double EmptyPlacesValue { get; set; }

        /// <summary>
        /// Gets or sets the value for the places where the border is missing when the value is zero.
        /// </summary>
        public double EmptyPlacesWhenZeroValue { get; set; }

        /// <summary>
        /// Gets or sets the value for the AddToParameter property that determines if the Parameter will be included in the conversion operation.
        /// </summary>
        public bool AddToParameter { get; set; }
        #endregion

        #region Methods
        #region Public

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var margin = ((Thickness)value).Left;

            if (NegateValue)
            {
                margin = -margin;
            }

            var defaultValue = EmptyPlacesValue;

            // A zero margin uses EmptyPlacesWhenZeroValue for the unlisted sides. For example,
            // with Sides "Left,Top", Left 3, and EmptyPlacesValue 1, the result is 3,3,1,1.
            if (margin == 0)
            {
                defaultValue = EmptyPlacesWhenZeroValue;
            }

            var left = _sides != null && _sides.Contains(Dock.Left) ? margin : defaultValue;
            var top = _sides != null && _sides.Contains(Dock.Top) ? margin : defaultValue;
            var right = _sides != null && _sides.Contains(Dock.Right) ? margin : defaultValue;
            var bottom = _sides != null && _sides.Contains(Dock.Bottom) ? margin : defaultValue;

            var result = new Thickness(left, top, right, bottom);

            if (AddToParameter)
            {
                // When AddToParameter is true, the parameter must be a Thickness, and the result
                // is added to it side by side.
                return Sum(result, (Thickness)parameter);
            }

            return result;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <exception cref="System.NotSupportedException">Always, as it is not supported yet.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Utilities
        static Thickness Sum(Thickness thicness1, Thickness thicness2)
        {
            return new Thickness(
                thicness1.Left + thicness2.Left,
                thicness1.Top + thicness2.Top,
                thicness1.Right + thicness2.Right,
                thicness1.Bottom + thicness2.Bottom);
        }

        void ParseSides()
        {
            // A null or empty Sides means no side receives the margin, so every side gets the
            // default value.
            if (string.IsNullOrEmpty(_stringSides))
            {
                _sides = null;
                return;
            }

            // The value is a comma-separated list of Dock names with surrounding spaces trimmed.
            // Duplicates collapse in the set, and an unknown name throws ArgumentException.
            var sidesValues = _stringSides.Split(new[] { ',' });
            _sides = new HashSet<Dock>();

            Dock result;
            foreach (var side in sidesValues)
            {
                if (!Dock.TryParse(side.Trim(), out result))
                {
                    throw new ArgumentException(string.Format("Unkown Dock value: {0}.", side));
                }

                _sides.Add(result);
            }
        }
        #endregion
        #endregion
        #region Fields
        private string _stringSides;
        private HashSet<Dock> _sides;
        #endregion
    }
}
