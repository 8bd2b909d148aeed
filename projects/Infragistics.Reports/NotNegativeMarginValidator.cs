/*
 * Rejects a Margin if any of its four sides has a negative numeric value. It checks Top, Left,
 * Bottom and Right in turn, stops at the first failure, and gives every side the same message.
 */
namespace Infragistics.Reports
{
    internal class NotNegativeMarginValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members

        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            errorMessage = string.Empty;
            var margin = value as Margin;
            // A null or non-Margin value passes without any check.
            if (margin == null)
            {
                return true;
            }
            Measure tmpMargin = margin.Top;
            // Only the raw Value is tested, so zero passes and the unit does not matter. A NaN
            // side also passes, because NaN < 0 is false.
            if (tmpMargin.Value < 0.0d)
            {
                errorMessage = SR.MarginIsNegativeErrorMsg;
                return false;
            }
            tmpMargin = margin.Left;
            if (tmpMargin.Value < 0.0d)
            {
                errorMessage = SR.MarginIsNegativeErrorMsg;
                return false;
            }
            tmpMargin = margin.Bottom;
            if (tmpMargin.Value < 0.0d)
            {
                errorMessage = SR.MarginIsNegativeErrorMsg;
                return false;
            }
            tmpMargin = margin.Right;
            if (tmpMargin.Value < 0.0d)
            {
                errorMessage = SR.MarginIsNegativeErrorMsg;
                return false;
            }
            return true;
        }

        #endregion
    }
}
