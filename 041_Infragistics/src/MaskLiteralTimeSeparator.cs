using System;
using System.Globalization;

namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the time separator.
    /// </summary>
    internal class MaskLiteralTimeSeparator : Infragistics.MaskBase
    {
        #region Constants

        /// <summary>
        /// The mask character ":" stands for the culture's time separator; the shown text comes
        /// from MaskTemplateValue, not from this constant.
        /// </summary>
        private const string MaskTemplateConstant = ":";
        private const bool IsEditableConstant = false;
        private const bool IsLiteralConstant = true;

        #endregion Constants

        #region Members

        /// <summary>
        /// Stays null until CultureInfo is set, so SetValue must not run before a culture is
        /// assigned or it fails on the null culture.
        /// </summary>
        private System.Globalization.CultureInfo _culture;

        #endregion Members

        #region Constructor

        /// <summary>
        /// The time separator is a fixed literal the user cannot type over or remove.
        /// </summary>
        public MaskLiteralTimeSeparator()
            : base()
        {
            this.InitializeCharList();
        }

        #endregion Constructor

        #region Public Overrides Methods and Properties

        #region IsEditable

        /// <summary>
        /// Gets a value indicating whether or not this masktemplate is editable.
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                return MaskLiteralTimeSeparator.IsEditableConstant;
            }
        }

        #endregion IsEditable

        #region IsLiteral

        /// <summary>
        /// Gers a value indicating whether or not this mask is literal.
        /// </summary>
        public override bool IsLiteral
        {
            get
            {
                return MaskLiteralTimeSeparator.IsLiteralConstant;
            }
        }

        #endregion IsLiteral

        #region MaskTemplate

        /// <summary>
        /// Gets the template.
        /// </summary>
        public override string MaskTemplate
        {
            get
            {
                return MaskLiteralTimeSeparator.MaskTemplateConstant;
            }
        }

        #endregion MaskTemplate 

        #region CultureInfo

        /// <summary>
        /// Gets or sets the CultureInfo that programmatically defines a culture. 
        /// </summary>
        public override System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return _culture;
            }
            set
            {
                // Store the culture before SetValue reads it back through the CultureInfo
                // property.
                _culture = value;
                this.SetValue();
            }
        }

        #endregion CultureInfo

        #region ContainsMask

        /// <summary>
        /// Return -1 if this MaskBase is not contained in a mask.
        /// </summary>
        /// <param name="mask">Text represented mask.</param>
        /// <returns>Int, point to location of this mask characters in a mask.</returns>
        public override int ContainsMask(string mask)
        {
            int result = -1;

            // Matches only when the mask text starts with the template, so a separator later in
            // the string is not claimed here.
            if (!string.IsNullOrEmpty(mask) && mask.IndexOf(this.MaskTemplate, StringComparison.Ordinal) == 0)
            {
                // Returns how many mask characters were consumed, so the caller can move past
                // them.
                result = TemplateLength;
                // Refreshes the separator text from the current culture each time the mask is
                // recognised.
                this.SetValue();
            }

            return result;
        }

        #endregion ContainsMask

        #endregion Public Overrides Methods and Properties 

        #region Private Methods and Properties

        private void SetValue()
        {
            // Takes the separator from the short time pattern rather than a fixed ":", so cultures
            // that use another character display theirs.
            this.MaskTemplateValue = Utils.GetTimeSeparator(this.CultureInfo.DateTimeFormat.ShortTimePattern);
        }

        #endregion Private Methods and Properties
    }
}
