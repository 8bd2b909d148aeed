/*
 * Accepts a Measure only when its numeric value is strictly greater than zero, in whatever unit it
 * carries. NaN and non-positive values get separate messages.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Reports
{
    internal class PositiveMeasureValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "It's necessary")]
        public static bool Validate(string propertyName, object value, out string errorMessage)
        {
            var measure = (Measure)value;
            errorMessage = string.Empty;
            // NaN is tested first since NaN > 0 is false and would otherwise be reported as not
            // positive.
            if (Double.IsNaN(measure.Value))
            {
                errorMessage = SR.MeasureIsNanErrorMsg(propertyName);
                return false;
            }
            // Zero fails. Unlike the greater-than-one check, this compares the raw value, not
            // pixels.
            if (measure.Value > 0.0d)
            {
                return true;
            }
            errorMessage = SR.MeasureIsNotPositiveErrorMsg(propertyName);
            return false;
        }

        /// <summary>
        /// Ignores the report and delegates to the static check.
        /// </summary>
        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            return Validate(propertyName, value, out errorMessage);
        }
        #endregion
    }
}
