/*
 * Checks a Color property value. Colors whose Value starts with "#" must be the hash plus exactly
 * six or eight hex digits, and anything else passes.
 */
namespace Infragistics.Reports
{
    using System;
    using System.Text.RegularExpressions;

    internal class ColorValidator : IModelPropertyValidator
    {
        #region IModelPropertyValidator Members
        public bool Validate(string propertyName, object value, Report report, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Non-Color values, including null, are not checked and fall through to success.
            if (value is Color)
            {
                var color = (Color)value;
                if (color.Value.StartsWith("#", StringComparison.Ordinal))
                {
                    // Example: "#1a2B3c" and "#FF1a2B3c" match, while "#123" and "#12345G" fail.
                    // Letter case does not matter.
                    if (!Regex.IsMatch(color.Value, @"^#([0-9a-fA-F]{2})?[0-9a-fA-F]{6}$"))
                    {
                        errorMessage = SR.InvalidHexadecimalColorErrorMsg(value);
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
