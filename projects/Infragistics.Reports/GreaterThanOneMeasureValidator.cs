/*
 * Accepts a Measure only when it is a number and larger than one pixel once converted to pixels,
 * whatever unit it was given in. The rejection message names the one-pixel limit and, for other
 * units, also shows that limit converted into the measure's own unit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Infragistics.Reports
{
    internal class GreaterThanOneMeasureValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#",
            Justification = "It's necessary")]
        public static bool Validate(string propertyName, object value, out string errorMessage)
        {
            var measure = (Measure)value;
            errorMessage = string.Empty;
            // NaN is rejected first, so it gets its own message instead of the size message.
            if (Double.IsNaN(measure.Value))
            {
                errorMessage = SR.MeasureIsNanErrorMsg(propertyName);
                return false;
            }
            // Exactly one pixel fails, because the limit is exclusive.
            if (measure.InPixels > 1.0d)
            {
                return true;
            }
            var oneMeasure = new Measure(1.0d, Unit.Pixels);
            if (measure.Unit == Unit.Pixels)
            {
                errorMessage = SR.MeasureIsNotGreaterThanErrorMsg(propertyName, oneMeasure);
            }
            else
            {
                // Formats the one-pixel limit in the measure's unit, with up to four decimals in
                // the current culture, then appends the unit's string value.
                var unitString = String.Format(CultureInfo.CurrentCulture, @"{0:0.####}{1}", oneMeasure.ConvertTo(measure.Unit).Value,
                                               measure.Unit.GetStringValue());
                errorMessage = SR.MeasureIsNotGreaterThanErrorMsg(propertyName, oneMeasure + " (" + unitString + ")");
            }
            return false;
        }

        /// <summary>
        /// The report is not needed; this only adapts the static check to the validator interface.
        /// </summary>
        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            return Validate(propertyName, value, out errorMessage);
        }

        #endregion
    }
}
