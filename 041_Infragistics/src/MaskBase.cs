/*
 * Base class for every mask element. Each subclass names the token it matches in a mask string,
 * and MaskManager builds its list from these elements. Editable elements keep two lists of
 * RequiredValueLength characters, with '\0' marking an empty slot: Parse writes into NewCharList,
 * ApplyChanges copies that into CharList, and RejectChanges copies CharList back. Non-editable
 * elements get no lists and show MaskTemplateValue instead. PresentText renders either kind
 * according to edit mode and MaskMode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Infragistics.Controls.Editors;

namespace Infragistics
{
    internal abstract class MaskBase
    {
        #region Members

        private const bool IsVisibleConstant = true;
        private const bool IsEditableConstant = true;
        private const bool IsRequiredConstant = false;
        private const bool IsLiteralConstant = false;
        private const int RequiredValueLengthConstant = 1;

        #endregion // Members

        # region Props

        #region Public

        #region MaskTemplate

        /// <summary>
        /// Token that ContainsMask looks for at the start of the remaining mask; its length is how
        /// many characters the default match consumes.
        /// </summary>
        public abstract string MaskTemplate
        {
            get;
        }
        #endregion // MaskTemplate

        #region IsEditable

        public virtual bool IsEditable
        {
            get
            {
                return IsEditableConstant;
            }
        }
        #endregion // IsEditable

        #region IsVisible

        public virtual bool IsVisible
        {
            get
            {
                return IsVisibleConstant;
            }
        }
        #endregion // IsVisible

        #region IsLiteral

        public virtual bool IsLiteral
        {
            get
            {
                return IsLiteralConstant;
            }
        }
        #endregion // IsLiteral

        #region IsRequired

        public virtual bool IsRequired
        {
            get
            {
                return IsRequiredConstant;
            }
        }

        #endregion // IsRequired

        #region RequiredValueLength

        public virtual int RequiredValueLength
        {
            get
            {
                return RequiredValueLengthConstant;
            }
        }

        #endregion // RequiredValueLength

        #region MaskTemplateValue

        /// <summary>
        /// Text actually matched in the mask, or, for the culture-dependent literals, the separator
        /// or symbol read from CultureInfo. PresentText shows it for non-editable visible elements,
        /// and MaskManager.GetMaskLiterals collects it.
        /// </summary>
        public string MaskTemplateValue
        {
            get;
            set;
        }
        #endregion // MaskTemplateValue

        #region TemplateLength

        public int TemplateLength
        {
            get { return MaskTemplate.Length; }
        }
        #endregion // TemplateLength

        #region HasValue

        /// <summary>
        /// Set by a successful Parse and recomputed by ApplyChanges, RejectChanges and
        /// InitializeCharList; MaskManager.IsValid reads it for required positions.
        /// </summary>
        public bool HasValue
        {
            get;
            set;
        }
        #endregion // HasValue

        #region CultureInfo

        /// <summary>
        /// Used for the case conversions in PresentText; the literal subclasses override it so that
        /// setting it refreshes MaskTemplateValue.
        /// </summary>
        public virtual CultureInfo CultureInfo
        {
            get;
            set;
        }

        #endregion // CultureInfo

        #region CharList

        /// <summary>
        /// Committed characters, one per position. It stays null for non-editable elements because
        /// InitializeCharList returns early for them.
        /// </summary>
        public List<char> CharList { get; set; }
        #endregion // CharList

        #region NewCharList

        /// <summary>
        /// Pending characters written by Parse, the same length as CharList, until ApplyChanges or
        /// RejectChanges reconciles the two lists.
        /// </summary>
        public List<char> NewCharList { get; set; }
        #endregion // NewCharList
    

        #endregion 

      
        #endregion // Props

        #region Methods

        #region Public

        #region ContainsMask
        /// <summary>
        /// Returns how many mask characters this element consumes when the mask starts with
        /// MaskTemplate, ignoring case, or -1 otherwise. For mask "a-9" and template "a" it returns
        /// 1 and records "a" in MaskTemplateValue.
        /// </summary>
        public virtual int ContainsMask(string mask)
        {
            int result = -1;
            if (!string.IsNullOrEmpty(mask) && mask.IndexOf(MaskTemplate, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                result = TemplateLength;
                MaskTemplateValue = mask.Substring(0, result);
            }

            return result;
        }
        #endregion //ContainsMask

        #region Parse
        /// <summary>
        /// Elements that accept typed input override this; the others, such as escapes and
        /// literals, throw an ArgumentException whose message names their runtime type.
        /// </summary>
        public virtual ParseResult Parse(string value)
        {
            string notImplementedMessage = XamMaskedEditor.GetString("LE_ParseMethodIsNotImplemented");
            throw new ArgumentException(string.Format(null, notImplementedMessage, GetType().Name));
        }
        #endregion // Parse

        #region PresentText
        public string PresentText(bool isInEditMode, MaskMode maskMode, char padChar, char promptChar, LetterCase letterCase)
        {
            var result = new StringBuilder();
            if (IsEditable)
            {
                foreach (var c in CharList)
                {
                    char charToAdd = c;
                    // A slot holding '\0' or the prompt character counts as empty. In edit mode it
                    // shows the prompt; otherwise IncludePromptChars and IncludeBoth show the
                    // prompt, IncludeLiteralsWithPadding shows padChar, and any other mode leaves
                    // the slot out of the text entirely.
                    if (charToAdd == '\0' || charToAdd == promptChar)
                    {
                        if (isInEditMode)
                        {
                            charToAdd = promptChar;
                            result.Append(charToAdd);
                        }
                        else if (maskMode == MaskMode.IncludePromptChars || maskMode == MaskMode.IncludeBoth)
                        {
                            charToAdd = promptChar;
                            result.Append(charToAdd);
                        }
                        else if (maskMode == MaskMode.IncludeLiteralsWithPadding)
                        {
                            charToAdd = padChar;
                            result.Append(charToAdd);
                        }
                    }
                    else
                    {
                        switch (letterCase)
                        {
                            case LetterCase.UpperCase:
                                charToAdd = charToAdd.ToString().ToUpper(CultureInfo)[0];
                                break;

                            case LetterCase.LowerCase:
                                charToAdd = charToAdd.ToString().ToLower(CultureInfo)[0];
                                break;
                        }

                        // The hexadecimal checks run after letterCase and so take precedence over
                        // it. They compare exact types, so MaskHexadecimalLowerCaseRequired,
                        // although it derives from the upper-case class, only gets lower-casing.
                        if (this.GetType().Equals(typeof(MaskHexadecimalLowerCaseRequired)))
                        {
                            charToAdd = charToAdd.ToString().ToLower(CultureInfo)[0];
                        }

                        if (this.GetType().Equals(typeof(MaskHexadecimalUpperCaseRequired)))
                        {
                            charToAdd = charToAdd.ToString().ToUpper(CultureInfo)[0];
                        }

                        result.Append(charToAdd);
                    }
                }
            }
            else if (IsVisible)
            {
                // Literal text appears in edit mode and in the modes that include literals, so
                // IncludePromptChars alone drops it.
                if (isInEditMode ||
                    maskMode == MaskMode.IncludeLiterals ||
                    maskMode == MaskMode.IncludeLiteralsWithPadding ||
                    maskMode == MaskMode.IncludeBoth
                   )
                    result.Append(MaskTemplateValue);
            }

            return result.ToString();
        }
        #endregion // PresentText

        #region ApplyChanges

        /// <summary>
        /// Only editable elements may commit, and MaskManager.ApplyChanges checks this before
        /// calling.
        /// </summary>
        public void ApplyChanges()
        {
            if (!IsEditable)
            {
                string notAllowedMessage = XamMaskedEditor.GetString("LE_ApplyChangesIsNotAllowed");
                throw new ArgumentException(notAllowedMessage);
            }

            for (int i = 0; i < CharList.Count; i++)
            {
                CharList[i] = NewCharList[i];
                // HasValue is reassigned on every pass, so after the loop it reflects the last
                // slot; with the default length of 1 that is the only slot.
                HasValue = !CharList[i].Equals('\0');
            }
        }
        #endregion // ApplyChanges

        #region RejectChanges

        public void RejectChanges()
        {
            if (!IsEditable)
            {
                string notAllowedMessage = XamMaskedEditor.GetString("LE_ApplyChangesIsNotAllowed");
                throw new ArgumentException(notAllowedMessage);
            }

            for (int i = 0; i < CharList.Count; i++)
            {
                NewCharList[i] = CharList[i];
                HasValue = !CharList[i].Equals('\0');
            }
        }
     
        #endregion // RejectChanges

        #region InitializeCharList

        /// <summary>
        /// Resets both lists to RequiredValueLength empty '\0' slots. A non-editable element keeps
        /// whatever lists it had, which after construction is null.
        /// </summary>
        public void InitializeCharList()
        {
            if (!IsEditable)
                return;

            CharList = new List<char>();
            NewCharList = new List<char>();

            for (int i = 0; i < RequiredValueLength; i++)
            {
                CharList.Add('\0');
                NewCharList.Add('\0');
                HasValue = false;
            }
        }
        #endregion // InitializeCharList

        #endregion // Public

        #endregion // Methods

    }
}
