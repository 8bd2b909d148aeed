/*
 * Implements the caret editing operations of a masked editor whose value is its displayed text.
 * Each method turns a caret offset into the mask slot that starts there by summing each mask's
 * RequiredValueLength. It then clears, fills or shifts single characters in those slots. Every
 * editing method splits on InsertMode: in insert mode, neighbouring characters slide one slot left
 * on a delete or one slot right on typing, and each move is checked by the receiving mask's Parse;
 * in the other mode only the slot at the caret changes. In the mask types shown, Parse writes into
 * NewCharList, and the manager then calls ApplyChanges or RejectChanges.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Infragistics
{
    /// <summary>
    /// MEMaskManager containts the algoritms for the masked editor date control.
    /// </summary>
    internal class MEMaskManager : Infragistics.MaskManager
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the MEMaskManager class. 
        /// </summary>
        /// <param name="mask">Text representaion a mask.</param>
        /// <param name="cultureInfo">CultureInfo represents a generic locale.</param>
        /// <param name="insertMode">Indicates whether control is read only.</param>
        public MEMaskManager(string mask, CultureInfo cultureInfo, bool insertMode)
            : base(mask, cultureInfo, insertMode)
        {
        }

        #endregion Constructor  

        #region Public Methods

        #region Delete

        /// <summary>
        /// Deletes the character in the selection position.
        /// </summary>
        /// <param name="selectionStart">Number of characters form the start of string.</param>
        /// <returns>New caret position (number of characters form the start of string).</returns>
        public override int Delete(int selectionStart)
        {
            // Running start offset of the current mask. Masks with a RequiredValueLength of 0,
            // such as the case switch masks, add nothing, so they share an offset with the mask
            // after them.
            int previousCaretPosition = 0;

            // In insert mode a delete removes the character and pulls later characters one slot
            // left; otherwise only the slot at the caret is cleared.
            if (this.InsertMode)
            {
                foreach (MaskBase mask in this)
                {
                    // Only the visible mask that starts exactly at the caret is acted on; if none
                    // does, nothing changes and the caret is returned as given.
                    if (previousCaretPosition == selectionStart && mask.IsVisible)
                    {
                        if (mask.IsEditable)
                        {
                            bool isFirstValueEmpty = false;

                            // Read from NewCharList before the clear below; an already empty slot
                            // later decides whether the caret jumps forward.
                            if (mask.NewCharList[0] == default(char))
                            {
                                isFirstValueEmpty = true;
                            }

                            // Clearing and committing the slot first leaves it empty, so the shift
                            // below can parse the next character into it.
                            mask.InitializeCharList();
                            mask.ApplyChanges();

                            MaskBase firstValue = mask;
                            bool deleteNext = false;
                            int startPosition = 0;
                            bool isValid = false;
                            // Walks all masks in order. After the cleared one, each editable
                            // visible mask hands its committed first character to the previous
                            // such mask through Parse, then has its staged character cleared, so
                            // the text closes up by one slot. A character the receiving mask
                            // refuses stops the shift. For example, slots holding 1, 2, 3 with the
                            // 1 deleted end as 2, 3 and an empty last slot.
                            for (int i = 0; i < this.Count; i++)
                            {
                                MaskBase maskToProcess = this[i];

                                if (maskToProcess == mask)
                                {
                                    deleteNext = true;
                                    continue;
                                }
                                else if (deleteNext && maskToProcess.IsEditable && maskToProcess.IsVisible)
                                {
                                    if (maskToProcess.CharList[0] != default(char))
                                    {
                                        ParseResult result = firstValue.Parse(maskToProcess.CharList[0].ToString());

                                        if (!result.IsValid)
                                        {
                                            break;
                                        }

                                        maskToProcess.NewCharList[0] = default(char);
                                        // Records that at least one character moved left, which
                                        // rules out the caret jump below.
                                        isValid = true;
                                    }
                                    // Empty slots also become the receiver, so a later character
                                    // moves into the nearest preceding editable slot.
                                    firstValue = maskToProcess;
                                }

                                // Sums the lengths of every mask the walk passes, except the
                                // deleted one, up to any break, so it marks where the walk ended.
                                startPosition += maskToProcess.RequiredValueLength;
                            }

                            // Nothing moved and the deleted slot was already empty, so the caret
                            // jumps past the walked masks. With five one-character slots, an empty
                            // slot deleted at offset 2 and no filled slots after it, startPosition
                            // ends at 4 and the caret at 5.
                            if (!isValid)
                            {
                                if (isFirstValueEmpty)
                                {
                                    selectionStart = startPosition + 1;
                                }
                            }
                        }
                        else
                        {
                            // A literal at the caret is not deleted; the caret just steps over it.
                            selectionStart++;
                        }

                        // Commits the cleared slot and every staged shift together.
                        this.ApplyChanges();
                        break;
                    }

                    previousCaretPosition += mask.RequiredValueLength;
                }
            }
            else
            {
                // Acts on the first visible mask whose start offset is at or after the caret and
                // moves the caret one place right. The slot is cleared only when it is editable;
                // later characters stay where they are.
                foreach (MaskBase mask in this)
                {
                    if (selectionStart <= previousCaretPosition && mask.IsVisible)
                    {
                        selectionStart++;

                        if (!mask.IsEditable)
                        {
                            break;
                        }

                        mask.InitializeCharList();
                        mask.ApplyChanges();

                        break;
                    }

                    previousCaretPosition += mask.RequiredValueLength;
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
            // Backspace never changes the caret it is given, in either mode.
            int previousCaretPosition = 0;

            if (this.InsertMode)
            {
                foreach (MaskBase mask in this)
                {
                    if (previousCaretPosition == selectionStart && mask.IsVisible)
                    {
                        if (mask.IsEditable)
                        {
                            // The slot at the caret is cleared and committed. Later editable
                            // visible slots then pass their characters one slot left, as in
                            // insert-mode Delete, and the shift stops at the first character the
                            // receiver refuses.
                            mask.InitializeCharList();
                            mask.ApplyChanges();
                            MaskBase firstValue = mask;
                            bool deleteNeft = false;

                            for (int i = 0; i < this.Count; i++)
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
                                    }

                                    firstValue = maskToProcess;
                                }
                            }
                        }

                        // Runs even when the slot at the caret is a literal, in which case nothing
                        // was cleared.
                        this.ApplyChanges();
                        break;
                    }

                    previousCaretPosition += mask.RequiredValueLength;
                }
            }
            else
            {
                foreach (MaskBase mask in this)
                {
                    // Clears the first visible mask at or after the caret if it is editable; a
                    // literal there ends the walk with nothing cleared.
                    if (mask.IsVisible && previousCaretPosition >= selectionStart)
                    {
                        if (!mask.IsEditable)
                        {
                            break;
                        }

                        mask.InitializeCharList();
                        mask.ApplyChanges();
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
            // Insert mode deletes the selection one character at a time, from its last offset back
            // to its first. This way each left shift only moves characters to the right of those
            // still to be deleted.
            if (this.InsertMode)
            {
                for (int i = 0; i < previousSelectionLength; i++)
                {
                    int dChar = 0;
                    // Offset of the character to delete on pass i: with selectionStart 3 and
                    // length 2 it is 4, then 3.
                    int cPosition = selectionStart - 1 + previousSelectionLength - i;

                    foreach (MaskBase mask in this)
                    {
                        // Same per-character delete and left shift as insert-mode Delete, without
                        // its caret adjustments.
                        if (dChar == cPosition && mask.IsVisible)
                        {
                            if (mask.IsEditable)
                            {
                                mask.InitializeCharList();
                                mask.ApplyChanges();

                                MaskBase firstValue = mask;
                                bool deleteNext = false;
                                for (int j = 0; j < this.Count; j++)
                                {
                                    MaskBase maskToProcess = this[j];

                                    if (maskToProcess == mask)
                                    {
                                        deleteNext = true;
                                        continue;
                                    }
                                    else if (deleteNext && maskToProcess.IsEditable && maskToProcess.IsVisible)
                                    {
                                        if (maskToProcess.CharList[0] != default(char))
                                        {
                                            ParseResult result = firstValue.Parse(maskToProcess.CharList[0].ToString());

                                            if (!result.IsValid)
                                            {
                                                break;
                                            }

                                            maskToProcess.NewCharList[0] = default(char);
                                        }

                                        firstValue = maskToProcess;
                                    }
                                }
                            }

                            this.ApplyChanges();
                            break;
                        }

                        dChar += mask.RequiredValueLength;
                    }
                }
            }
            else
            {
                // Overwrite mode clears every editable mask whose start offset lies in
                // [selectionStart, selectionStart + length). Visibility is not checked and nothing
                // shifts.
                int previousCaretPosition = 0;
                foreach (MaskBase mask in this)
                {
                    if (mask.IsEditable)
                    {
                        if (previousCaretPosition >= selectionStart && previousCaretPosition < selectionStart + previousSelectionLength)
                        {
                            mask.InitializeCharList();
                            mask.ApplyChanges();
                        }
                    }

                    previousCaretPosition += mask.RequiredValueLength;
                }
            }

            // Cut leaves the caret at the selection start in both modes.
            return selectionStart;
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
            // A caret of 0 has no character before it, so nothing is read or changed.
            if (selectionStart == 0)
            {
                return selectionStart;
            }

            // selectionStart is the caret after the keystroke, so the typed character sits at
            // selectionStart - 1. A caret at 0 has already returned above.
            string newSymbol = value.Substring(selectionStart - 1, 1);
            int previousCaretPosition = 0;

            // In insert mode the typed character goes into the slot starting at selectionStart - 1
            // and pushes existing characters right; otherwise it replaces that slot's character.
            if (this.InsertMode)
            {
                foreach (MaskBase mask in this)
                {
                    if (selectionStart - 1 == previousCaretPosition && mask.IsVisible)
                    {
                        if (mask.IsEditable)
                        {
                            #region Check Existing Value
                            // Dry run of the right shift. Starting at the target slot, each later
                            // editable visible slot parses the character of the slot before it,
                            // which stages the move. The walk stops at the first slot that was
                            // empty, because that slot absorbs the shift; a refused character sets
                            // isSave to false.
                            bool isGuess = true;
                            bool isSave = true;
                            char ch = default(char);
                            bool isProceed = false;
                            bool isExistedValueEmpty = true;
                            for (int ii = 0; ii < this.Count; ii++)
                            {
                                MaskBase maskToCheck = this[ii];

                                if (maskToCheck == mask)
                                {
                                    isProceed = true;
                                }

                                if (isProceed && maskToCheck.IsEditable && maskToCheck.IsVisible)
                                {
                                    if (isGuess)
                                    {
                                        isGuess = false;
                                        // ch carries the committed character of the previous slot.
                                        // An empty target slot needs no shift and keeps isSave
                                        // true.
                                        ch = maskToCheck.CharList[0];

                                        if (ch == default(char))
                                        {
                                            break;
                                        }

                                        isExistedValueEmpty = false;
                                    }
                                    else
                                    {
                                        // Parse stages ch in this slot while CharList still holds
                                        // the slot's old character, which is then carried on to
                                        // the next slot.
                                        ParseResult result2 = maskToCheck.Parse(ch.ToString());

                                        if (!result2.IsValid)
                                        {
                                            isSave = false;
                                            break;
                                        }

                                        ch = maskToCheck.CharList[0];

                                        if (ch == default(char))
                                        {
                                            isExistedValueEmpty = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Reaching the end without finding an empty slot would push the last
                            // character out, so the keystroke is refused.
                            if (isExistedValueEmpty == false)
                            {
                                isSave = false;
                            }
                         
                            // A refused shift discards every staged move and returns the caret to
                            // where the character was typed.
                            if (!isSave)
                            {
                                this.RejectChanges();
                                selectionStart--;
                                break;
                            }
                            #endregion Check Existing Value

                            // The typed symbol must also pass the target slot's Parse; committing
                            // then applies the shift and the symbol together. For example, with
                            // slots holding 1, 2 and an empty third, typing x into the first gives
                            // x, 1, 2, provided each slot accepts its new character.
                            ParseResult result = mask.Parse(newSymbol);

                            if (result.IsValid)
                            {
                                this.ApplyChanges();
                            }
                            else
                            {
                                this.RejectChanges();
                                selectionStart--;
                            }

                            break;
                        }
                        else
                        {
                            // The slot is a literal. Raising the caret makes selectionStart - 1
                            // equal the next mask's offset, so the same character is tried in the
                            // following slot. With slots 9, a one-character literal and 9 at
                            // offsets 0, 1 and 2, a character typed at offset 1 arrives with caret
                            // 2 and is parsed into the slot at offset 2, leaving the caret at 3.
                            selectionStart++;
                        }
                    }

                    previousCaretPosition += mask.RequiredValueLength;
                }
            }
            else
            {
                // Overwrite mode parses the character straight into the slot at selectionStart - 1
                // and commits only that mask. A refused character moves the caret back by one, and
                // literals are stepped over as in insert mode.
                foreach (MaskBase mask in this)
                {
                    if (mask.IsVisible && selectionStart - 1 == previousCaretPosition)
                    {
                        if (mask.IsEditable)
                        {
                            ParseResult result = mask.Parse(newSymbol);

                            if (result.IsValid)
                            {
                                mask.ApplyChanges();
                            }
                            else
                            {
                                selectionStart--;
                            }

                            break;
                        }
                        else 
                        {
                            selectionStart++;
                        }
                    }

                    previousCaretPosition += mask.RequiredValueLength;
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
            // The pasted characters are those between the old caret and the new one in the
            // control's text, clamped to the text length. With previousCaretPosition 2 and
            // selectionStart 5, width is 3 and text is value[2..5).
            int width = selectionStart - previousCaretPosition;

            if (width > value.Length)
            {
                width = value.Length;
            }

            string text = value.Substring(previousCaretPosition, width);

            // pasting in the insert mode
            if (this.InsertMode)
            {
                // Insert mode replays the pasted characters one by one from the old caret, using
                // the same insert logic as NewSymbol. The offset walk restarts for each character,
                // and a refused character lowers the caret so the next one is tried at the same
                // slot.
                selectionStart = previousCaretPosition;

                for (int i = 0; i < width; i++)
                {
                    int xPosition = 0;
                    string newSymbol = text[i].ToString();
                    selectionStart++;

                    foreach (MaskBase mask in this)
                    {
                        if (selectionStart - 1 == xPosition && mask.IsVisible)
                        {
                            if (mask.IsEditable)
                            {
                                #region Check Existing Value
                                bool isGuess = true;
                                bool isSave = true;
                                char ch = default(char);
                                bool isProceed = false;
                                bool isExistedValueEmpty = true;
                                for (int ii = 0; ii < this.Count; ii++)
                                {
                                    MaskBase maskToCheck = this[ii];

                                    if (maskToCheck == mask)
                                    {
                                        isProceed = true;
                                    }

                                    if (isProceed && maskToCheck.IsEditable && maskToCheck.IsVisible)
                                    {
                                        if (isGuess)
                                        {
                                            isGuess = false;
                                            ch = maskToCheck.CharList[0];

                                            if (ch == default(char))
                                            {
                                                break;
                                            }

                                            isExistedValueEmpty = false;
                                        }
                                        else
                                        {
                                            ParseResult result2 = maskToCheck.Parse(ch.ToString());

                                            if (!result2.IsValid)
                                            {
                                                isSave = false;
                                                break;
                                            }

                                            ch = maskToCheck.CharList[0];

                                            if (ch == default(char))
                                            {
                                                isExistedValueEmpty = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (isExistedValueEmpty == false)
                                {
                                    isSave = false;
                                }

                                if (!isSave)
                                {
                                    this.RejectChanges();
                                    selectionStart--;
                                    break;
                                }
                                #endregion Check Existing Value

                                ParseResult result = mask.Parse(newSymbol);

                                if (result.IsValid)
                                {
                                    this.ApplyChanges();
                                }
                                else
                                {
                                    this.RejectChanges();
                                    selectionStart--;
                                }

                                break;
                            }
                            else  
                            {
                                selectionStart++;
                            }
                        }

                        xPosition += mask.RequiredValueLength;
                    }
                }
            }
            else
            {
                // Overwrite mode fills editable masks in order, starting with the first one at or
                // after the old caret, one pasted character each. Literals are skipped without
                // consuming text, and filling stops at the first refused character.
                int i = 0;
                int xPosition = 0;

                foreach (MaskBase mask in this)
                {
                    if (string.IsNullOrEmpty(text) || i >= text.Length)
                    {
                        break;
                    }

                    if (previousCaretPosition <= xPosition)
                    {
                        if (mask.IsEditable)
                        {
                            ParseResult result = mask.Parse(text[i].ToString());

                            if (!result.IsValid)
                            {
                                break;
                            }

                            mask.ApplyChanges();

                            i++;
                        }
                    }

                    xPosition += mask.RequiredValueLength;
                }

                // The caret lands at the start offset of the mask where filling stopped. Pasting
                // 12 into three one-character slots from offset 0 leaves it at 2, and an empty
                // text stops before the first mask and gives 0.
                selectionStart = xPosition;
            }

            return selectionStart;
        }
        #endregion Paste        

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
            // Letter case applied to the current mask and every later one, until another case
            // switch mask changes it.
            Infragistics.Controls.Editors.LetterCase caseSettings = Controls.Editors.LetterCase.None;

            System.Text.StringBuilder result = new StringBuilder();
            bool isEmpty = false;

            foreach (MaskBase mask in this)
            {
                // Exact type checks, so a MaskToLowerCase, though derived from MaskToUpperCase,
                // only matches the lower-case test below. A repeated switch turns the case off: >
                // then > gives UpperCase then None, while > then < gives UpperCase then LowerCase.
                if (mask.GetType().Equals(typeof(Infragistics.MaskToUpperCase)))
                {
                    if (caseSettings == Controls.Editors.LetterCase.UpperCase)
                    {
                        caseSettings = Controls.Editors.LetterCase.None;
                    }
                    else
                    {
                        caseSettings = Controls.Editors.LetterCase.UpperCase;
                    }
                }

                if (mask.GetType().Equals(typeof(Infragistics.MaskToLowerCase)))
                {
                    if (caseSettings == Controls.Editors.LetterCase.LowerCase)
                    {
                        caseSettings = Controls.Editors.LetterCase.None;
                    }
                    else
                    {
                        caseSettings = Controls.Editors.LetterCase.LowerCase;
                    }
                }

                result.Append(mask.PresentText(isInEditMode, maskMode, padChar, promptChar, caseSettings));

                // True once any mask holds a value; this flag is what the method returns.
                if (!isEmpty && mask.HasValue)
                {
                    isEmpty = true;
                }
            }

            textPresentation = result.ToString();

            return isEmpty;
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
            string tempTextPresentation;
            // Builds the text as shown outside edit mode and returns that string as the value. The
            // result is the manager's IsValid rather than the TextPresentation flag.
            this.TextPresentation(false, dataMode, padChar, promptChar, out tempTextPresentation);
            value = tempTextPresentation;

            return this.IsValid;
        }
        #endregion ValuePresentation

        #endregion Public Methods
    }
}
