/*
 * Accepts a Measure whose numeric value is zero or greater, regardless of unit, with NaN and
 * negative values getting separate messages.
 */
using System;

namespace Infragistics.Reports
{
    internal class NotNegativeMeasureValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members
        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            var measure = (Measure)value;
            errorMessage = string.Empty;
            // Checked before the sign test because NaN >= 0 is false, which would otherwise report
            // a NaN as negative.
            if (Double.IsNaN(measure.Value))
            {
                errorMessage = SR.MeasureIsNanErrorMsg(propertyName);
                return false;
            }
            if (measure.Value >= 0.0d)
            {
                return true;
            }
            errorMessage = SR.MeasureIsNegativeErrorMsg(propertyName);
            return false;
        }
        #endregion
    }
}
