/*
 * Parses a mask string into an ordered list of mask elements and coordinates them. The constructor
 * tokenises the mask by trying each type in Utils.MaskTypes in turn. The other members either
 * query all elements (validity, literals, first editable position) or pass a commit, rollback or
 * reset on to the editable ones. Derived managers supply text and value presentation and the
 * editing operations. The culture is shared: setting Culture pushes it into every element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Controls.Editors;

namespace Infragistics
{
    internal abstract class MaskManager : List<MaskBase>
    {
        #region Members

        private CultureInfo _culture;

        #endregion // Members

        #region Constructor

        public MaskManager(string masks, CultureInfo cultureInfo, bool insertMode)
        {
            // Culture is set before any element exists, so its propagation loop does nothing here;
            // each new element receives the culture directly inside the loop.
            Culture = cultureInfo;
            InsertMode = insertMode;

            string tempMask = masks;
            bool prevIsEscape = false;

            if (masks != null)
            {
                while (tempMask.Length > 0)
                {
                    // The first type whose ContainsMask matches wins, so the order of
                    // Utils.MaskTypes decides ambiguous tokens, and MaskLiteral, last in that
                    // list, takes anything else. A fresh instance is created for every attempt and
                    // gets the culture before matching, because the literal types read it while
                    // matching.
                    foreach (Type item in Utils.MaskTypes)
                    {
                        MaskBase newObject = (MaskBase)Activator.CreateInstance(item);
                        newObject.CultureInfo = cultureInfo;
                        // After an escape only MaskLiteral may match. In "\99", the first '9'
                        // therefore becomes literal text, and the second is matched against the
                        // full list again.
                        if (prevIsEscape && !newObject.GetType().Equals(typeof(MaskLiteral)))
                            continue;
                        int maskLength = newObject.ContainsMask(tempMask);
                        if (maskLength != -1)
                        {
                            // The escape consumes its character but is not added to the list.
                            if (item.Equals(typeof(MaskEscape)))
                                prevIsEscape = true;
                            else
                            {
                                prevIsEscape = false;
                                Add(newObject);
                            }
                            tempMask = tempMask.Substring(maskLength);
                            break;
                        }
                    }
                }
            }
        }
        #endregion // Constructor

        #region Properties

        #region Public

        #region InsertMode

        public bool InsertMode
        {
            get;
            set;
        }
        #endregion // InsertMode

        #region IsValid

        /// <summary>
        /// False when any editable required element has no value; a manager with no elements counts
        /// as valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool result = true;

                foreach (var item in this)
                {
                    if (item.IsEditable && item.IsRequired && !item.HasValue)
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }
        }
        #endregion // IsValid

        #region FirstEditableMaskPosition
        /// <summary>
        /// Sums RequiredValueLength over the leading non-editable elements and stops at the first
        /// editable one; for "(999)" the "(" literal gives 1. If no element is editable, the result
        /// is the total length of all elements.
        /// </summary>
        public int FirstEditableMaskPosition
        {
            get
            {
                int result = 0;
                foreach (var item in this)
                {
                    if (item.IsEditable)
                        break;
                    result += item.RequiredValueLength;
                }

                return result;
            }
        }
        #endregion // FirstEditableMaskPosition

        #region Culture
        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;

                foreach (var item in this)
                {
                    item.CultureInfo = _culture;
                }
            }
        }

        #endregion // CultureInfo

    
        #endregion // Public
    
        #endregion // Properties

        #region Methods

        #region Public

        #region TextPresentation
        public abstract bool TextPresentation(bool isInEditMode, MaskMode maskMode, char padChar, char promptChar, out string textPresentation);
        #endregion // TextPresentation

        #region ValuePresentation
        public abstract bool ValuePresentation(MaskMode dataMode, Type valueType, char padChar, char promptChar, out object value);
        #endregion // ValuePresentation

        #region InitializeMasks
        /// <summary>
        /// Returns every editable element to empty slots; non-editable elements are unaffected.
        /// </summary>
        public void InitializeMasks()
        {
            foreach (var item in this)
            {
                item.InitializeCharList();
            }
        }
        #endregion // InitializeMasks

        #region GetMaskLiterals
        /// <summary>
        /// Collects the MaskTemplateValue of each literal element in mask order. Escapes are never
        /// listed, and the separator and currency literals contribute their culture text.
        /// </summary>
        public List<string> GetMaskLiterals()
        {
            var result = new List<string>();

            foreach (var maskBase in this)
            {
                if (maskBase.IsLiteral)
                    result.Add(maskBase.MaskTemplateValue);
            }

            return result;
        }
        #endregion // GetMaskLiterals

        #region Delete
        public abstract int Delete(int selectionStart);
        #endregion // Delete

        #region Backspace
        public abstract int Backspace(int selectionStart);
        #endregion // Backspace

        #region Cut
        public abstract int Cut(int selectionStart, int previousSelectionLength);
        #endregion // Cut

        #region NewSymbol
        public abstract int NewSymbol(int selectionStart, string value);
        #endregion // NewSymbol

        #region Paste
        public abstract int Paste(int selectionStart, int previousCaretPosition, string value);
        #endregion // Paste

        #region ApplyChanges
        /// <summary>
        /// Only editable elements are committed, since MaskBase.ApplyChanges throws for the others.
        /// </summary>
        public virtual void ApplyChanges()
        {
            foreach (MaskBase maskBase in this)
            {
                if (maskBase.IsEditable)
                    maskBase.ApplyChanges();
            }
        }
        #endregion // ApplyChanges

        #region RejectChanges
        public void RejectChanges()
        {
            foreach (var maskBase in this)
            {
                if (maskBase.IsEditable)
                    maskBase.RejectChanges();
            }
        }
        #endregion // RejectChanges

       
        #endregion // Public

        #endregion // Methods
    }
}
