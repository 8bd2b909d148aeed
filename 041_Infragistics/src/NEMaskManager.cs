/*
 * Implements caret editing for a numeric masked editor. Integer digits are kept packed against the
 * decimal point, and fraction digits are kept packed after it. The constructor records
 * PointPosition, the caret offset of the decimal separator, and Delete, Backspace, NewSymbol and
 * Cut branch on whether the caret is before or after it, shifting characters toward or away from
 * the point through each receiving mask's Parse. Delete, NewSymbol, Cut and Paste address masks by
 * index using caret offsets, which treats every mask as one character wide. TextPresentation and
 * ValuePresentation turn the committed characters into display text and a parsed number.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Infragistics
{
    /// <summary>
    /// NEMaskManager containts the algoritms for the masked editor numeric control.
    /// </summary>
    internal class NEMaskManager : Infragistics.MaskManager
    {
        #region Constants

        /// <summary>
        /// Used by HasNumericSign to detect a committed sign and by NewSymbol to recognise a typed
        /// one.
        /// </summary>
        private const char MinusSign = '-';

        #endregion Constants

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the NEMaskManager class. 
        /// </summary>
        /// <param name="masks">Text representaion a mask.</param>
        /// <param name="cultureInfo">CultureInfo represents a generic locale.</param>
        /// <param name="insertMode">Indicates whether control is read only.</param>
        public NEMaskManager(string masks, CultureInfo cultureInfo, bool insertMode)
            : base(masks, cultureInfo, insertMode)
        {
            // Sums the lengths of the visible masks before the first visible decimal separator;
            // invisible masks are skipped.
            int number = 0;

            foreach (MaskBase mask in this)
            {
                if (mask.IsVisible)
                {
                    if (mask.GetType().Equals(typeof(MaskLiteralDecimalSeparator)))
                    {
                        this.PointPosition = number;

                        break;
                    }
                    number = number + mask.RequiredValueLength;
                }
            }

            // If no separator was found, or it sits at offset 0, PointPosition is still 0 and is
            // replaced by the mask count, which later code uses as both an offset and an index
            // bound. With masks 9, 9, 9 and no separator it becomes 3.
            if (this.PointPosition == 0)
            {
                this.PointPosition = this.Count;
            }
        }
        #endregion Constructor

        #region Public Properties

        #region PointPosition

        /// <summary>
        /// Caret offset of the decimal separator, or the mask count when there is none. The editing
        /// methods split their work at this point.
        /// </summary>
        public int PointPosition { get; set; }
        #endregion PointPosition

        #region HasNumericSign

        /// <summary>
        /// True when any editable mask has a committed minus as its first character; masks with a
        /// null CharList are skipped.
        /// </summary>
        public bool HasNumericSign
        {
            get
            {
                foreach (MaskBase item in this)
                {
                    if (item.IsEditable && item.CharList != null)
                    {
                        if (item.CharList[0].Equals(NEMaskManager.MinusSign))
                        {
                            return true;
                        }   
                    }
                }

                return false;
            }
        }
        #endregion HasNumericSign

        #region MinLeftCaretPosition

        /// <summary>
        /// Offset of the first visible editable mask that holds a value, found by summing the
        /// lengths of the visible masks before it, but never walking past PointPosition. With masks
        /// 9, 9, 9, separator, 9 and only the third holding a digit it is 2; with no digits at all
        /// it is 3.
        /// </summary>
        public int MinLeftCaretPosition
        {
            get
            {
                int number = 0;

                foreach (MaskBase item in this)
                {
                    if (item.IsVisible)
                    {
                        if (item.IsEditable && item.HasValue)
                        {
                            break;
                        }
                        else
                        {
                            number += item.RequiredValueLength;

                            if (PointPosition > 0 && number >= PointPosition)
                            {
                                break;
                            }
                        }
                    }
                }

                return number;
            }
        }
        #endregion MinLeftCaretPosition

        #region MaskLength

        /// <summary>
        /// Total length of the visible masks, used as the upper index bound when searching the
        /// fraction part.
        /// </summary>
        public int MaskLength
        {
            get
            {
                int number = 0;

                foreach (MaskBase item in this)
                {
                    if (item.IsVisible)
                    {
                        number += item.RequiredValueLength;
                    }
                }

                return number;
            }
        }
        #endregion MaskLength

        #endregion Public Properties

        #region Public Methods

        #region TextPresentation

        /// <summary>
        /// Returns a string that represent the value for TextProperty.
        /// </summary>
        /// <param name="isInEditMode">Indicates whether control is in edit mode.</param>
        /// <param name="maskMode">The value for ValueMode.</param>
        /// <param name="padChar">The char used to pad masked symbols.</param>
        /// <param name="promptChar">The char use d as placeholder for they key value mask characters.</param>
        /// <param name="textPresentation">Text presentation.</param>
        /// <returns>Bool indicating that at least one mask has value.</returns>
        public override bool TextPresentation(bool isInEditMode, Infragistics.Controls.Editors.MaskMode maskMode, char padChar, char promptChar, out string textPresentation)
        {
            System.Text.StringBuilder result = new StringBuilder();
            // Becomes true once a mask holding a digit has been appended. Until then, thousands
            // separators are rendered as a space, so separators to the left of the first digit are
            // not shown; the flag is also the return value.
            bool specialSymbol = false;
            
            foreach (MaskBase mask in this)
            {
                string data = mask.PresentText(isInEditMode, maskMode, padChar, promptChar, Controls.Editors.LetterCase.None);
                if (!specialSymbol && !mask.IsEditable && mask.GetType().Equals(typeof(MaskLiteralThousandsSeparator)))
                {
                    data = " ";
                }
                result.Append(data);
                // Only a digit counts, so a text holding just a minus sign reports no value.
                if (!specialSymbol && mask.HasValue && char.IsNumber(mask.CharList[0]))
                {
                    specialSymbol = true;
                }
            }

            textPresentation = result.ToString();
            return specialSymbol;
        }
        #endregion TextPresentation

        #region ValuePresentation

        /// <summary>
        /// Gets a generic object representing the value indicated by the text.
        /// </summary>
        /// <param name="dataMode">The value for ValueMode.</param>
        /// <param name="valueType">The type of the value.</param>
        /// <param name="padChar">The char used to pad masked symbols.</param>
        /// <param name="promptChar">The char use d as placeholder for they key value mask characters.</param>
        /// <param name="value">The value.</param>
        /// <returns>Bool indicating that at least one mask has value.</returns>
        public override bool ValuePresentation(Infragistics.Controls.Editors.MaskMode dataMode, Type valueType, char padChar, char promptChar, out Object value)
        {
            bool isValuePresent = false;
            value = null;
            string data;
            // Parses only when some mask holds a digit; otherwise value stays null and false is
            // returned.
            if (this.TextPresentation(false, dataMode, padChar, promptChar, out data))
            {
                // Pad and prompt characters are stripped, then the text goes to NumericType, built
                // for valueType, to be parsed with the manager's Culture.
                data = data.Replace(padChar.ToString(), string.Empty).Replace(promptChar.ToString(), string.Empty);
                NumericType result = new NumericType(valueType);
                isValuePresent = result.TryParse(Culture, data, out value);
            }

            return isValuePresent;
        }
        #endregion ValuePresentation

        #region ApplyChanges

        /// <summary>
        /// Applies changes for this mask.
        /// </summary>
        public override void ApplyChanges()
        {
            // Commits only editable masks; literals are left as they are.
            foreach (MaskBase item in this)
            {
                if (item.IsEditable)
                {
                    item.ApplyChanges();
                } 
            }
        }
        #endregion ApplyChanges

        #region Delete

        /// <summary>
        /// Deletes the character in the selection position.
        /// </summary>
        /// <param name="selectionStart">Number of characters form the start of string.</param>
        /// <returns>New caret position (number of characters form the start of string).</returns>
        public override int Delete(int selectionStart)
        {
            // Integer part, including a caret on the point itself: the character at the caret is
            // removed and the digits to its left move one slot right, keeping the integer part
            // aligned to the point.
            if (this.PointPosition == 0 || selectionStart <= this.PointPosition)
            {
                // Indexes the list by caret offset, which assumes every mask before it is one
                // character long. A caret past the last mask does nothing.
                if (selectionStart > this.Count - 1)
                {
                    return selectionStart;
                }

                MaskBase tmpMask = this[selectionStart];

                if (tmpMask.IsEditable)
                {
                    tmpMask.InitializeCharList();
                    tmpMask.ApplyChanges();

                    MaskBase firstValue = tmpMask;
                    int startPosition = -1;
                    // Walks left from the caret. Each editable mask with a value gives its
                    // committed character to the receiving mask on its right. The receiver first
                    // has HasValue cleared, because sign masks refuse a minus while they hold a
                    // value. A character the receiver refuses throws an ArgumentException with the
                    // localized LE_BadNumericSymbol text.
                    for (int i = selectionStart - 1; i >= 0; i--)
                    {
                        MaskBase item = this[i];

                        if (item.IsEditable && item.HasValue)
                        {
                            firstValue.HasValue = false;
                            ParseResult result = firstValue.Parse(item.CharList[0].ToString());

                            if (!result.IsValid)
                            {
                                string error = Controls.Editors.XamMaskedEditor.GetString("LE_BadNumericSymbol");
                                throw new ArgumentException(error);
                            }

                            // Remembers the leftmost mask that passed its character on; that
                            // character has moved right, so the mask is cleared after the walk.
                            startPosition = i;
                            firstValue = this[i];
                        }                        
                    }

                    // Example: slots 0 to 2 hold 1, 2, 3 and Delete is at 2. Slot 2 is cleared,
                    // then slot 2 takes the 2 and slot 1 takes the 1, slot 0 is cleared, and the
                    // caret moves from 2 to 3.
                    if (startPosition > -1)
                    {
                        this[startPosition].InitializeCharList();
                    }

                    selectionStart++;

                    this.ApplyChanges();
                }
                else
                {
                    selectionStart++;
                }                
            }
            else
            {
                // Fraction part: a caret past the last mask does nothing. Otherwise the character
                // at the caret is removed and later fraction digits move one slot left, with the
                // caret left in place.
                if (selectionStart > this.Count - 1)
                {
                    return selectionStart;
                }

                MaskBase tmpMask = this[selectionStart];

                if (tmpMask.IsEditable)
                {
                    tmpMask.InitializeCharList();
                    tmpMask.ApplyChanges();
                    int startPosition = -1;

                    // When at least one mask follows the caret, each later editable mask with a
                    // value passes its committed character to the previous receiving mask; a
                    // refused character throws ArgumentException. The last mask that passed a
                    // character on is then cleared.
                    if (selectionStart <= this.Count - 2)
                    {
                        MaskBase firstValue = tmpMask;

                        for (int i = selectionStart; i < this.Count; i++)
                        {
                            MaskBase item = this[i];

                            if (item.IsEditable && item.HasValue)
                            {
                                ParseResult result = firstValue.Parse(item.CharList[0].ToString());

                                if (!result.IsValid)
                                {
                                    string error = Controls.Editors.XamMaskedEditor.GetString("LE_BadNumericSymbol");
                                    throw new ArgumentException(error);
                                }

                                startPosition = i;
                                firstValue = this[i];
                            }
                        }
                    }
                    else
                    {
                        // The caret is on the last mask, so nothing needs to move left and only
                        // that mask is cleared.
                        this[selectionStart].InitializeCharList();
                    }

                    if (startPosition > -1)
                    {
                        this[startPosition].InitializeCharList();
                    }

                    this.ApplyChanges();
                }
                else
                {
                    selectionStart++;
                }    
            }

            return selectionStart;
        }
        #endregion Delete

        #region Backspace

        /// <summary>
        /// Deletes the character in the selection position of backward.
        /// </summary>
        /// <param name="selectionStart">Number of characters form the start of string</param>
        /// <returns>New caret position (number of characters form the start of string).</returns>
        public override int Backspace(int selectionStart)
        {
            int previousCaretPosition = 0;

            // Integer part: finds the visible mask that starts at the caret offset. If it is
            // editable, it is cleared, the loop below moves characters from its left one slot
            // right toward the point, and the caret moves one place right.
            if (this.PointPosition == 0 || selectionStart <= this.PointPosition)
            {
                foreach (MaskBase mask in this)
                {
                    if (previousCaretPosition == selectionStart && mask.IsVisible)
                    {
                        if (mask.IsEditable)
                        {
                            mask.InitializeCharList();
                            mask.ApplyChanges();
                            MaskBase firstValue = mask;
                            bool deleteNeft = false;

                            // Walks from the mask before the point down to index 0, skipping masks
                            // until the cleared one is met. After that, each editable visible mask
                            // with a character hands it to the previous receiver on its right and
                            // is emptied, HasValue included. The walk stops at the first refusal.
                            for (int i = this.PointPosition - 1; i >= 0; i--)
                            {
                                MaskBase maskToProcess = this[i];

                                if (maskToProcess == mask)
                                {
                                    deleteNeft = true;
                                    continue;
                                }
                                else if (deleteNeft && maskToProcess.IsEditable && maskToProcess.IsVisible)
                                {
                                    if (maskToProcess.CharList[0] != default(char))
                                    {
                                        ParseResult result = firstValue.Parse(maskToProcess.CharList[0].ToString());

                                        if (!result.IsValid)
                                        {
                                            break;
                                        }

                                        maskToProcess.NewCharList[0] = default(char);
                                        maskToProcess.HasValue = false;
                                    }

                                    firstValue = maskToProcess;
                                }
                            }

                            selectionStart++;
                        }

                        this.ApplyChanges();
                        break;
                    }

                    previousCaretPosition += mask.RequiredValueLength;
                }
            }
            else
            {
                // Fraction part: the same clear and shift, but the walk runs from PointPosition to
                // the end, so characters to the right of the cleared mask move one slot left; the
                // caret is not moved.
                foreach (MaskBase mask in this)
                {
                    if (previousCaretPosition == selectionStart && mask.IsVisible)
                    {
                        if (mask.IsEditable)
                        {
                            mask.InitializeCharList();
                            mask.ApplyChanges();
                            MaskBase firstValue = mask;
                            bool deleteNeft = false;

                            for (int i = this.PointPosition; i < this.Count; i++)
                            {
                                MaskBase maskToProcess = this[i];

                                if (maskToProcess == mask)
                                {
                                    deleteNeft = true;
                                    continue;
                                }
                                else if (deleteNeft && maskToProcess.IsEditable && maskToProcess.IsVisible)
                                {
                                    if (maskToProcess.CharList[0] != default(char))
                                    {
                                        ParseResult result = firstValue.Parse(maskToProcess.CharList[0].ToString());

                                        if (!result.IsValid)
                                        {
                                            break;
                                        }

                                        maskToProcess.NewCharList[0] = default(char);
                                        maskToProcess.HasValue = false;
                                    }

                                    firstValue = maskToProcess;
                                }
                            }
                        }

                        this.ApplyChanges();
                        break;
                    }

                    previousCaretPosition += mask.RequiredValueLength;
                }
            }
            
            return selectionStart;
        }
        #endregion Backspace

        #region Cut

        /// <summary>
        /// Deletes characters in the selection postion.
        /// </summary>
        /// <param name="selectionStart">Number of characters form the start of string.</param>
        /// <param name="previousSelectionLength">Number of characters selected.</param>
        /// <returns>New caret position (number of characters form the start of string).</returns>
        public override int Cut(int selectionStart, int previousSelectionLength)
        {
            int result = selectionStart;

            bool isDecimalDeleting = false;

            // Marks a selection that reaches past the point; its fraction part is then cleared
            // wholesale after the deletes.
            if (selectionStart + previousSelectionLength > PointPosition)
            {
                isDecimalDeleting = true;
            }

            // Deletes each offset in the selection, from left to right, with Delete, keeping the
            // caret that the last call returns.
            for(int i = selectionStart; i < selectionStart + previousSelectionLength; i++)
            {
                result = this.Delete(i);
            }

            if (isDecimalDeleting)
            {
                // Clears every mask from index PointPosition + 1 to the end, which is every
                // fraction slot when each mask is one character wide, then commits and puts the
                // caret at the point. With PointPosition 3, a cut from 2 of length 3 deletes
                // offsets 2, 3 and 4, clears masks 4 onward and returns 3.
                for (int i = this.PointPosition + 1; i < this.Count; i++)
                {
                    this[i].InitializeCharList();
                }

                this.ApplyChanges();

                result = this.PointPosition;
            }

            return result;
        }
        #endregion Cut

        #region NewSymbol

        /// <summary>
        /// Adds a new smbol.
        /// </summary>
        /// <param name="selectionStart">Number of characters form the start of string.</param>
        /// <param name="value">String that has been locked into the masked edit control position.</param>
        /// <returns>New caret position (number of characters form the start of string).</returns>
        public override int NewSymbol(int selectionStart, string value)
        {
            // Passes no explicit symbol, so the character is read from value just before the
            // caret.
            return this.NewSymbol(selectionStart, value, null);
        }

        /// <summary>
        /// The explicit newSymbol comes from Paste, which sends characters one at a time with an
        /// empty value, and from the retry into the fraction part below.
        /// </summary>
        private int NewSymbol(int selectionStart, string value, string newSymbol)
        {
            string newSymbolLocal;

            if (selectionStart == 0)
            {
                return selectionStart;
            }

            if (string.IsNullOrEmpty(newSymbol))
            {
                // With no explicit symbol, it is read from the caret position. A caret at 0 has
                // already returned above.
                newSymbolLocal = value.Substring(selectionStart - 1, 1);
            }
            else
            {
                newSymbolLocal = newSymbol;
            }

            bool isSaved = false;

            #region DecimalSeparater processing
            // Integer part, including a character typed on the point itself.
            if (this.PointPosition == 0 || selectionStart - 1 <= PointPosition)
            {
                // A temporary separator mask, set to the manager's culture, supplies the separator
                // text that the symbol is compared against.
                MaskLiteralDecimalSeparator tmpDecimalSeparator = new MaskLiteralDecimalSeparator();
                tmpDecimalSeparator.CultureInfo = this.Culture;
                if (newSymbolLocal.Equals(tmpDecimalSeparator.MaskTemplateValue) && PointPosition > 0)
                {
                    // Typing the separator only moves the caret to just after the point; with
                    // PointPosition 3 the caret becomes 4.
                    selectionStart = PointPosition + 1;
                }
                else
                {
                    bool firstEmpty = true;
                    // Searches to the left of the typed position for the nearest editable mask
                    // without a value. firstEmpty stays true when no filled editable mask lies
                    // between that mask and the typed position.
                    for (int i = selectionStart - 2; i >= 0; i--)
                    {
                        MaskBase item = this[i];

                        if (item.IsEditable && !item.HasValue)
                        {
                            isSaved = true;
                            MaskBase tmpMask = item;

                            if (!firstEmpty)
                            {
                                // Filled masks between the empty one and the typed position each
                                // move one slot left by being parsed into the mask before them; a
                                // refusal discards the staged moves and marks the symbol unsaved.
                                // tmpMask ends at the last editable mask before the typed
                                // position. For example, with masks 9, 9, 9, point holding _12 and
                                // 3 typed at the point (caret 4), 1 and 2 move left and 3 fills
                                // slot 2, giving 123.
                                for (int ii = i + 1; ii <= selectionStart - 2; ii++)
                                {
                                    MaskBase tmp = this[ii];

                                    if (tmp.IsEditable)
                                    {
                                        ParseResult tmpResult = tmpMask.Parse(tmp.CharList[0].ToString());

                                        if (!tmpResult.IsValid)
                                        {
                                            RejectChanges();
                                            isSaved = false;
                                            break;
                                        }

                                        tmpMask = this[ii];
                                    }
                                }
                            }

                            // Sign rule: a minus is refused when digits would have to shift. Any
                            // symbol is refused when the nearest editable mask to the left is
                            // empty and the text already holds a minus. In every other case the
                            // symbol goes to Parse.
                            if ((!firstEmpty && newSymbolLocal.Equals(NEMaskManager.MinusSign.ToString())) ||
                                (firstEmpty && newSymbolLocal.Equals(NEMaskManager.MinusSign.ToString()) && 
                                this.HasNumericSign) ||
                                (firstEmpty && !newSymbolLocal.Equals(NEMaskManager.MinusSign.ToString()) && 
                                this.HasNumericSign))
                            {
                                RejectChanges();
                            }
                            else
                            {
                                ParseResult tmpResult = tmpMask.Parse(newSymbolLocal);

                                if (tmpResult.IsValid)
                                {
                                    this.ApplyChanges();
                                }
                                else
                                {
                                    this.RejectChanges();
                                }
                            }
                            // The caret drops back by one whether the symbol was stored or
                            // refused.
                            selectionStart--;

                            break;
                        }
                        else
                        {
                            if (item.IsEditable)
                            {
                                firstEmpty = false;
                            }
                        }
                    }

                    // No empty editable mask is left of the typed position. With a point, the
                    // symbol is retried as if typed at the first fraction slot, and the caret is
                    // left at PointPosition + 2, which is 5 for PointPosition 3. Without a point,
                    // the caret moves back by one.
                    if (!isSaved)
                    {
                        if (PointPosition > 0)
                        {
                            selectionStart = PointPosition + 2;
                            this.NewSymbol(selectionStart, string.Empty, newSymbol);
                        }
                        else
                        {
                            selectionStart--;
                        }
                    }
                }
            }
            #endregion DecimalSeparater processing
            else
            {
                // Fraction part: finds the first fraction mask without a value, scanning indices
                // PointPosition + 1 up to MaskLength - 1, and pulls a caret beyond it back so the
                // symbol lands there. With PointPosition 3, slot 4 filled, slot 5 empty and caret
                // 7, the caret becomes 6.
                int decimalSeparatorPosition = -1;

                for (int i = this.PointPosition + 1; i < this.MaskLength; i++)
                {
                    MaskBase item = this[i];

                    if (!item.HasValue)
                    {
                        decimalSeparatorPosition = i;
                        break;
                    }
                }

                if (decimalSeparatorPosition != -1 && selectionStart > decimalSeparatorPosition)
                {
                    selectionStart = decimalSeparatorPosition + 1;
                }

                bool firstEmpty = true;
                bool isProcess = false;
                // From the typed position rightward, the first editable empty mask absorbs a
                // shift. Filled editable masks between it and the typed position each move one
                // slot right, and a refusal throws ArgumentException with the LE_BadNumericSymbol
                // text. The new symbol then goes into the first editable mask at or after the
                // typed position.
                for (int i = selectionStart - 1; i < this.Count; i++)
                {
                    MaskBase item = this[i];

                    if (item.IsEditable && !item.HasValue)
                    {
                        MaskBase tmpMask = item;

                        if (!firstEmpty)
                        {
                            for (int ii = i - 1; ii >= selectionStart - 1; ii--)
                            {
                                MaskBase tmp = this[ii];

                                if (tmp.IsEditable)
                                {
                                    ParseResult tmpResult = tmpMask.Parse(tmp.CharList[0].ToString());

                                    if (!tmpResult.IsValid)
                                    {
                                        string error = Controls.Editors.XamMaskedEditor.GetString("LE_BadNumericSymbol");
                                        throw new ArgumentException(error);
                                    }

                                    tmpMask = this[ii];
                                }
                            }
                        }

                        ParseResult result = tmpMask.Parse(newSymbolLocal);

                        if (result.IsValid)
                        {
                            this.ApplyChanges();
                            isProcess = true;
                        }
                        else
                        {
                            this.RejectChanges();
                        }

                        break;
                    }
                    else
                    {
                        if (item.IsEditable)
                        {
                            firstEmpty = false;
                        }
                    }
                }

                // With no empty slot, or when the symbol is refused, the caret moves back over the
                // typed position.
                if (!isProcess)
                {
                    selectionStart--;
                }
            }

            return selectionStart;
        }
        #endregion NewSymbol

        #region Paste

        /// <summary>
        /// Pastes the given value.
        /// </summary>
        /// <param name="selectionStart">Number of characters form the start of string.</param>
        /// <param name="previousCaretPosition">Previouse caret position.</param>
        /// <param name="value">String that has been locked into the masked edit control position.</param>
        /// <returns>New caret position (number of characters form the start of string).</returns>
        public override int Paste(int selectionStart, int previousCaretPosition, string value)
        {
            // The pasted characters are the part of value between the old and the new caret,
            // clamped to the length of value.
            int width = selectionStart - previousCaretPosition;

            if (width > value.Length)
            {
                width = value.Length;
            }

            string text = value.Substring(previousCaretPosition, width);
            // Counts the masks before the point, from index 0, that come before the first editable
            // mask with a value; rightCheck below counts masks from the end back to the last one.
            // Paste goes ahead only if either count is above 0, so when the first and last masks
            // are filled editable masks nothing is pasted and the caret is kept.
            int leftCheck = 0;

            for (int i = 0; i < this.PointPosition; i++)
            {
                MaskBase item = this[i];

                if (item.IsEditable && item.HasValue)
                {
                    break;
                }
                else 
                {
                    leftCheck++;
                }
            }

            int rightCheck = 0;

            for (int i = this.Count - 1; i >= 0; i--)
            {
                MaskBase item = this[i];

                if (item.IsEditable && item.HasValue)
                {
                    break;
                }
                else
                {
                    rightCheck++;
                }
            }

            if ((leftCheck + rightCheck) > 0)
            {
                // Feeds the pasted characters one at a time through NewSymbol, starting with the
                // position just after the old caret, and uses each returned caret, plus one, as
                // the position for the next character.
                int xxPosition = previousCaretPosition + 1;
                for (int i = 0; i < text.Length; i++)
                {
                    xxPosition = this.NewSymbol(xxPosition, string.Empty, text[i].ToString());

                    // When a call moved the caret to exactly PointPosition + 1, as typing the
                    // decimal separator does, the same character is fed again at the next
                    // position.
                    if (previousCaretPosition != xxPosition &&
                        xxPosition == PointPosition + 1)
                    {
                        i--;
                    }

                    previousCaretPosition = xxPosition;
                    xxPosition++;
                }

                // The returned caret is the one the last NewSymbol call gave back.
                selectionStart = xxPosition - 1;
            }

            return selectionStart;
        }
        #endregion Paste

        #endregion Public Methods   
    }
}
