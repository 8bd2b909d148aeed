namespace Infragistics
{
    /// <summary>
    /// Represents a MaskBase that represents the change to upper case.
    /// </summary>
    internal class MaskToUpperCase : Infragistics.MaskBase
    {
        #region Constants

        /// <summary>
        /// "&gt;" takes no place in the text; TextPresentation reads it as a switch into upper case
        /// for the masks that follow.
        /// </summary>
        private const string MaskTemplateConstant = ">";
        /// <summary>
        /// Zero length keeps caret arithmetic, which sums RequiredValueLength, from counting this
        /// marker as a character.
        /// </summary>
        private const int RequiredValueLengthConstant = 0;
        /// <summary>
        /// Not visible, so caret loops skip it when matching a position.
        /// </summary>
        private const bool IsVisibleConstant = false;
        private const bool IsEditableConstant = false;

        #endregion Constants

        #region Constructor

        public MaskToUpperCase()
            : base()
        {
            this.InitializeCharList();
        }

        #endregion Constructor

        #region Public Overrides Methods and Properties

        #region IsVisible

        /// <summary>
        /// Gets a value indicating whether or not the mask is visible.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return MaskToUpperCase.IsVisibleConstant;
            }
        }

        #endregion IsVisible

        #region IsEditable

        /// <summary>
        /// Gets a value indicating whether or not the mask is editable.
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                return MaskToUpperCase.IsEditableConstant;
            }
        }

        #endregion IsEditable

        #region MaskTemplate

        /// <summary>
        /// Gets the template.
        /// </summary>
        public override string MaskTemplate
        {
            get
            {
                return MaskToUpperCase.MaskTemplateConstant;
            }
        }

        #endregion MaskTemplate

        #region RequiredValueLength

        /// <summary>
        /// Gets the requared length represended by this object .
        /// </summary>
        public override int RequiredValueLength
        {
            get
            {
                return MaskToUpperCase.RequiredValueLengthConstant;
            }
        }

        #endregion RequiredValueLength

        #endregion Public Overrides Methods and Properties
    }
}
