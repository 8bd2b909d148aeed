/*
 * Holds shared helpers that read a weak reference without throwing, open a font resource stream,
 * and reorder text for display by reversing runs of right-to-left characters. The reordering asks
 * a non-public CharUnicodeInfo method, found by reflection and cached, for each character's class,
 * and maps that class to left-to-right, right-to-left or no direction. Two static flags switch the
 * reflection path off for good after a security or member access failure; the text then comes back
 * in its original order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Resources;
using System.Windows;


namespace Infragistics.Documents.Reports.Utils
{
    internal static class Utilities
    {
        #region Private Members

        /// <summary>
        /// Once a SecurityException sets this, every later call returns the text in its original
        /// order without trying reflection again.
        /// </summary>
        private static bool failedToGetreflectionPermissions;

        private static Type _typeCharUnicodeInfo;
        private static MethodInfo _getBidiCategoryMethodInfo;

        #endregion Private Members

        #region Public Methods

        /// <summary>
        /// Returns null for a null or collected reference, and also when reading Target throws
        /// InvalidOperationException.
        /// </summary>
        internal static object GetWeakReferenceTarget(WeakReference weakRef)
        {
            try
            {
                if (weakRef == null || weakRef.IsAlive == false)
                    return null;

                return weakRef.Target;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the text once, keeping a current block direction that starts as left-to-right.
        /// Left-to-right characters are appended, and in a right-to-left block each character is
        /// inserted at the block's start, which reverses the block. For directions L, R, R on "aXY"
        /// the list goes a, then a X, then a Y X. Each character adds exactly one entry, so the
        /// list length equals i at every step, which keeps the insert index valid.
        /// </summary>
        internal static char[] GetUnicodeSafeCharArray(string text)
        {
            if (failedToGetreflectionPermissions)
                return text.ToCharArray();

            List<char> reversedText;

            // The assert is needed to reach a non-public member through reflection; a
            // SecurityException from it or from the loop falls back to the plain char array.
            ReflectionPermission permission = new ReflectionPermission(ReflectionPermissionFlag.MemberAccess);

            try
            {
                permission.Assert();

                BidiDirection currentBlockStartDirection = BidiDirection.LeftToRight;
                int currentBlockStartIndex = 0;

                reversedText = new List<char>(text.Length);

                char[] allChar = text.ToCharArray();
                for (int i = 0; i < allChar.Length; i++)
                {
                    char character = allChar[i];
                    BidiDirection characterDirection = GetBidiCategoryDirection(text, i);

                    // Characters without a direction (such as whitespace) do not start a new block.
                    if (characterDirection != BidiDirection.None && characterDirection != currentBlockStartDirection)
                    {
                        // Characters with no direction keep the current block, so a space inside a
                        // right-to-left run is reversed along with it.
                        currentBlockStartDirection = characterDirection;
                        currentBlockStartIndex = i;
                    }

                    // currentBlockStartDirection is never None, since it starts as left-to-right
                    // and only ever changes to a direction other than None, so every character
                    // lands in one of these two cases.
                    switch (currentBlockStartDirection)
                    {
                        case BidiDirection.LeftToRight:
                            reversedText.Add(character);
                            break;
                        case BidiDirection.RightToLeft:
                            // Inserting at the start of the block reverses the right-to-left block.
                            reversedText.Insert(currentBlockStartIndex, character);
                            break;
                    }
                }
            }
            catch (SecurityException)
            {
                failedToGetreflectionPermissions = true;
                return text.ToCharArray();
            }

            return reversedText.ToArray();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Starts from UppercaseLetter so that when the reflected method cannot be used, every
        /// character counts as left-to-right.
        /// </summary>
        private static BidiDirection GetBidiCategoryDirection(string text, int charIndex)
        {
            object[] parameters = new object[] { text, charIndex };

            UnicodeCategory category = UnicodeCategory.UppercaseLetter;

            if (canInvokeGetBidiCategoryMethod)
            {
                try
                {
                    if (GetBidiCategoryMethodInfo != null)
                    {
                        // Passes the whole string and the index, and the integer result is cast so
                        // the switch below can group the values.
                        object directionClass = GetBidiCategoryMethodInfo.Invoke(TypeCharUnicodeInfo, getBidiCategoryBindingFlags, null, parameters, CultureInfo.InvariantCulture);

                        // The returned value is a boxed integer.
                        category = (UnicodeCategory)(int)directionClass;
                    }
                    else
                    {
                        // A missing method switches the reflection path off for all later calls.
                        canInvokeGetBidiCategoryMethod = false;
                        DebugProxy.Fail("Failed to get GetBidiCategoryMethodInfo");
                    }
                }
                catch (MemberAccessException)
                {
                    canInvokeGetBidiCategoryMethod = false;
                    DebugProxy.Fail("Failed to invoke GetBidiCategoryMethod");
                }
            }

            switch (category)
            {
                case UnicodeCategory.UppercaseLetter:
                case UnicodeCategory.LowercaseLetter:
                case UnicodeCategory.TitlecaseLetter:
                    return BidiDirection.LeftToRight;

                case UnicodeCategory.ModifierLetter:
                case UnicodeCategory.OtherLetter:
                case UnicodeCategory.NonSpacingMark:
                case UnicodeCategory.SpacingCombiningMark:
                    return BidiDirection.RightToLeft;

                case UnicodeCategory.EnclosingMark:
                case UnicodeCategory.DecimalDigitNumber:
                case UnicodeCategory.LetterNumber:
                case UnicodeCategory.OtherNumber:
                case UnicodeCategory.SpaceSeparator:
                case UnicodeCategory.LineSeparator:
                case UnicodeCategory.ParagraphSeparator:
                case UnicodeCategory.Control:
                case UnicodeCategory.Format:
                case UnicodeCategory.Surrogate:
                case UnicodeCategory.PrivateUse:
                case UnicodeCategory.ConnectorPunctuation:
                    return BidiDirection.None;

                // Any value not listed is reported through DebugProxy.Fail and treated as
                // left-to-right.
                default:
                    DebugProxy.Fail("Unknown Bidi Category");
                    return BidiDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Builds a relative component URI from a fixed assembly path plus the font file name, and
        /// asks the application for that resource stream.
        /// </summary>
        internal static StreamResourceInfo FromNameInternal(string name)
        {
            string uriString = "RalmeFen.Documents.Reports.v12.2;component/System/Fonts/" + name;
            return Application.GetResourceStream(new Uri(uriString, UriKind.Relative));
        }

        #endregion Private Methods

        #region Lazily Loaded CharUnicodeInfo Properties

        #region TypeCharUnicodeInfo

        private static Type TypeCharUnicodeInfo
        {
            get
            {
                if (_typeCharUnicodeInfo == null)
                    _typeCharUnicodeInfo = typeof(CharUnicodeInfo);

                return _typeCharUnicodeInfo;
            }
        }

        #endregion TypeCharUnicodeInfo

        #region GetBidiCategoryMethodInfo

        /// <summary>
        /// Looked up once and cached; if GetMethod returns null nothing is cached, and
        /// GetBidiCategoryDirection then switches the lookup off.
        /// </summary>
        private static MethodInfo GetBidiCategoryMethodInfo
        {
            get
            {
                if (_getBidiCategoryMethodInfo == null)
                    _getBidiCategoryMethodInfo = TypeCharUnicodeInfo.GetMethod("GetBidiCategory", getBidiCategoryBindingFlags);

                return _getBidiCategoryMethodInfo;
            }
        }

        #endregion GetBidiCategoryMethodInfo

        #region getBidiCategoryBindingFlags

        /// <summary>
        /// Includes both Instance and Static together with NonPublic, so GetMethod finds the method
        /// whichever way it is declared.
        /// </summary>
        private static BindingFlags getBidiCategoryBindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod;

        #endregion getBidiCategoryBindingFlags

        #region canInvokeGetBidiCategoryMethod

        /// <summary>
        /// Cleared on the first lookup or invoke failure and never set again.
        /// </summary>
        private static bool canInvokeGetBidiCategoryMethod = true;

        #endregion canInvokeGetBidiCategoryMethod

        #endregion Lazily Loaded CharUnicodeInfo Properties

        #region BidiDirection Enum

        /// <summary>
        /// None marks characters that keep the direction of the current block.
        /// </summary>
        private enum BidiDirection
        {
            None,
            LeftToRight,
            RightToLeft
        }

        #endregion BidiDirection Enum
    }
}
