/*
 * Validates a Thickness in two passes over its sides in the order Top, Left, Bottom, Right. The
 * first pass requires every side to be a number, and the second requires every side to be zero or
 * greater. Each pass stops at the first failing side, and both messages name only the property,
 * not the side.
 */
using System;

namespace Infragistics.Reports
{
    internal class NotNegativeThicknessValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members

        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            // A non-null value of any type other than Thickness makes this cast throw.
            var thickness = (Thickness)value;
            errorMessage = string.Empty;
            // All NaN checks run before any sign check, so Top = -1 with Right = NaN reports the
            // NaN message.
            Measure tmpThickness = thickness.Top;
            if (Double.IsNaN(tmpThickness.Value))
            {
                errorMessage = SR.ThicknessIsNanErrorMsg(propertyName);
                return false;
            }
            tmpThickness = thickness.Left;
            if (Double.IsNaN(tmpThickness.Value))
            {
                errorMessage = SR.ThicknessIsNanErrorMsg(propertyName);
                return false;
            }
            tmpThickness = thickness.Bottom;
            if (Double.IsNaN(tmpThickness.Value))
            {
                errorMessage = SR.ThicknessIsNanErrorMsg(propertyName);
                return false;
            }
            tmpThickness = thickness.Right;
            if (Double.IsNaN(tmpThickness.Value))
            {
                errorMessage = SR.ThicknessIsNanErrorMsg(propertyName);
                return false;
            }
            // The second pass is reached only when no side is NaN, so a plain less-than test is
            // reliable here. Zero is accepted.
            tmpThickness = thickness.Top;
            if (tmpThickness.Value < 0.0d)
            {
                errorMessage = SR.ThicknessIsNegativeErrorMsg(propertyName);
                return false;
            }
            tmpThickness = thickness.Left;
            if (tmpThickness.Value < 0.0d)
            {
                errorMessage = SR.ThicknessIsNegativeErrorMsg(propertyName);
                return false;
            }
            tmpThickness = thickness.Bottom;
            if (tmpThickness.Value < 0.0d)
            {
                errorMessage = SR.ThicknessIsNegativeErrorMsg(propertyName);
                return false;
            }
            tmpThickness = thickness.Right;
            if (tmpThickness.Value < 0.0d)
            {
                errorMessage = SR.ThicknessIsNegativeErrorMsg(propertyName);
                return false;
            }
            return true;
        }

        #endregion
    }
}
