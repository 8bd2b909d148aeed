/*
 * Matches a floating-point specification of the form {double:I.F} in a mask. From it, the code
 * reads the integer and fraction digit counts, and a negative integer count marks negative values
 * as allowed. Unlike the single-character masks, it consumes a variable stretch of the mask, found
 * by searching for the closing brace.
 */
using System;
using Infragistics.Controls.Editors;

namespace Infragistics
{
    /// <summary>
    /// A mask for the floating point numbers.
    /// {double:I.F}
    /// <param name="I">Described the number of digits before the radix point symbol of the number.</param>
    /// <param name="F">Described the number of digits after the radix point symbol of the number.</param>
    /// </summary>
    internal class MaskDoubleNumberRequired : MaskBase
    {
        #region Constant

        protected const string MaskTemplateConstant = "{double:";

        #endregion // Constant

        #region Constructor

        public MaskDoubleNumberRequired()
        {
            InitializeCharList();
        }

        #endregion // Constructor

        #region Props

        #region Public

        #region IsMinusAllowed
        /// <summary>
        /// Set by ContainsMask when the integer count in the mask is negative.
        /// </summary>
        public bool IsMinusAllowed
        {
            get;
            set;
        }
        #endregion // IsMinusAllowed

        #region I
        public long I
        {
            get;
            set;
        }
        #endregion // I

        #region F
        public long F
        {
            get;
            set;
        }
        #endregion // F

        #region FormatProvider
        public IFormatProvider FormatProvider
        {
            get;
            set;
        }
        #endregion // FormatProvider
 
        #endregion //Public

        #region Overridden
    
        #region MaskTemplate
        public override string MaskTemplate
        {
            get { return MaskTemplateConstant; }
        }
        #endregion // MaskTemplate

        #region ContainsMask
        public override int ContainsMask(string mask)
        {
            int result = -1;
            if (!string.IsNullOrEmpty(mask) && mask.IndexOf(MaskTemplate, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                int end = mask.IndexOf("}", StringComparison.CurrentCultureIgnoreCase);
                if (end > 0)
                {
                    result = end;
                    MaskTemplateValue = mask.Substring(0, result);

                    string tmpString = MaskTemplateValue.Replace(MaskTemplate, string.Empty);
                    string[] splitted = tmpString.Split('.');
                    // Anything other than exactly one '.' between the prefix and the brace is
                    // rejected, for example "{double:5}" or "{double:5.2.1}". Non-numeric parts
                    // make long.Parse throw a FormatException.
                    if (splitted.Length != 2)
                    {
                        string badNumericMask = XamMaskedEditor.GetString("LE_BadNumericMask");
                        throw new ArgumentException(badNumericMask);
                    }
                    I = long.Parse(splitted[0], FormatProvider);
                    F = long.Parse(splitted[1], FormatProvider);
                    if (I < 0)
                        IsMinusAllowed = true;
                    I = Math.Abs(I);
                }
                else
                {
                    // A matching prefix with no closing brace anywhere in the remaining mask is an
                    // error rather than a non-match.
                    string badNumericMask = XamMaskedEditor.GetString("LE_BadNumericMask");
                    throw new ArgumentException(badNumericMask);
                }
            }

            return result;

        }
        #endregion // ContainsMask
        #endregion // Overridden

        #endregion // Properties
    }
}
