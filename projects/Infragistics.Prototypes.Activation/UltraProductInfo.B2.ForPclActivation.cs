/*
 * Validates product keys against fixed lists of product code prefixes, grouped by Indigo major
 * version. The static helpers build a new product list on each call and ask each entry's
 * IsKeyValid. From the matches they derive the language, the friendly name or the highest version
 * the key can activate. Validation first runs format checks on the 18-character key. It then
 * matches the first two characters and the version digits to the entry's prefix. Finally it
 * recomputes four check digits from checksums, using a mask chosen by the checksum of the key's
 * first eight characters. Failed checks on one instance count toward a limit, after which that
 * instance rejects every key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Activation
{
    internal class UltraProductInfo
    {
        internal const int SSCDKEYTYPE_INVALID = 0;

        /// <summary>
        /// VerifyCDKey returns one of these two values, and VerifyCheckSum treats any nonzero
        /// result as a pass.
        /// </summary>
        internal const int SSCDKEYTYPE_3RDGEN = 3;

        /// <summary>
        /// Every key must be exactly this long; shorter or longer strings fail before any checksum
        /// work.
        /// </summary>
        internal const int SIZEOFCDKEY = 18; // length of CD Key

        /// <summary>
        /// IsKeyValid accepts this marker for every product, without any further check.
        /// </summary>
        internal const string trialKeyText = "{Trial}";

        private const string errorKeyText = "{Error}";

        /// <summary>
        /// Product code prefixes must have exactly this length, or the constructor throws.
        /// </summary>
        private const int ValidCdKeyPrefixLength = 4;
        /// <summary>
        /// Positions 2 and 3 of both the prefix and the key hold the two-digit version that
        /// VerifyCheckSum compares.
        /// </summary>
        private const int productVersionDigitIndex1 = 2;
        private const int productVersionDigitIndex2 = 3;
        /// <summary>
        /// From this index to the end of the key, every character must be a digit.
        /// </summary>
        private const int eightDigitPosition = 8;

        /// <summary>
        /// Counts the keys this instance has rejected; once the count exceeds 6, VerifyCheckSum
        /// refuses every further key. Static lookups rebuild their lists on each call, so their
        /// count starts at zero.
        /// </summary>
        private int badCount;
        private ProductLanguage languaje;
        private string codePrefixProductDescription;
        private string regKeyProductName;
        private string codePrefix;
        private Guid id;
        private bool requiresActivation;
        private byte majorVersion;
        private byte minorVersion;
        private string productName;
        private ProductType productType;

        /// <summary>
        /// Fills in the fixed Indigo names, an empty Guid and the WinForms type, and leaves the
        /// prefix check to the full constructor.
        /// </summary>
        public UltraProductInfo(string codePrefix, string codePrefixProductDescription, ProductLanguage languaje, byte majorVersion, byte minorVersion)
            : this("Indigo", "Infragistics\\Indigo", codePrefix, codePrefixProductDescription, languaje, Guid.Empty, true, ProductType.WinFormsComponent, majorVersion, minorVersion)
        {
            // this UltraProductInfo is jus a shortcut for WinForms. Else use the general constructor as it gives more customization control.
        }

        /// <summary>
        /// Accepts the key if any product allowed for the version accepts it; GetValidProducts
        /// decides which lists apply.
        /// </summary>
        public static bool IsIndigoKeyValid(string productKey, int indigoMajorVersion)
        {
            return GetValidProducts(indigoMajorVersion).Any(pi => pi.IsKeyValid(productKey));
        }

        public static ProductLanguage GetProductLanguage(string productKey)
        {
            // Searches the oldest list first and takes the first match. Since "{Trial}" matches
            // every entry, it gets the first entry's language, En.
            UltraProductInfo product = GetValidProductsForAnyVersion().FirstOrDefault(pi => pi.IsKeyValid(productKey));
            if (product != null)
                return product.languaje;

            return ProductLanguage.Unkown;
        }

        public static string GetProductFriendlyName(string productKey)
        {
            // LastOrDefault picks the newest matching description, so "{Trial}" returns the final
            // V5 entry's description; the result is null when nothing matches.
            UltraProductInfo product = GetValidProductsForAnyVersion().LastOrDefault(pi => pi.IsKeyValid(productKey));
            if (product != null)
                return product.codePrefixProductDescription;

            return null;
        }

        /// <summary>
        /// Lists are checked newest first, so a key accepted by several lists returns the highest
        /// number, and "{Trial}" gives 5. A result of 0 means no list accepts the key.
        /// </summary>
        public static int GetLastVersionThatCanBeActivatedWithKey(string productKey)
        {
            if (GetValidProductsForV5().Any(pi => pi.IsKeyValid(productKey)))
                return 5;

            if (GetValidProductsForV4().Any(pi => pi.IsKeyValid(productKey)))
                return 4;

            if (GetValidProductsForV3().Any(pi => pi.IsKeyValid(productKey)))
                return 3;

            if (GetValidProductsForV2().Any(pi => pi.IsKeyValid(productKey)))
                return 2;

            return 0;
        }

        private static IEnumerable<UltraProductInfo> GetValidProductsForAnyVersion()
        {
            return GetValidProductsForV2().Concat(GetValidProductsForV3()).Concat(GetValidProductsForV4()).Concat(GetValidProductsForV5());
        }

        /// <summary>
        /// A key for version N may use the products of version N and of any later list. Versions
        /// other than 2 to 5 get an empty list, so every key fails for them.
        /// </summary>
        private static IEnumerable<UltraProductInfo> GetValidProducts(int indigoMajorVersion)
        {
            if (indigoMajorVersion == 5)
                return GetValidProductsForV5();
            if (indigoMajorVersion == 4)
                return GetValidProductsForV4().Concat(GetValidProductsForV5());
            if (indigoMajorVersion == 3)
                return GetValidProductsForV3().Concat(GetValidProductsForV4()).Concat(GetValidProductsForV5());

            if (indigoMajorVersion == 2)
                return GetValidProductsForAnyVersion();

            return new List<UltraProductInfo>();
        }

        /// <summary>
        /// Only the first two prefix characters must match, and the key's version digits must not
        /// be lower. So a key starting 9120 passes these prefix checks for 9118 and 9119 as well.
        /// </summary>
        private static IEnumerable<UltraProductInfo> GetValidProductsForV2()
        {
            List<UltraProductInfo> items = new List<UltraProductInfo>();
            items.Add(new UltraProductInfo("9118", "NetAdvantage Ultimate 2013 Vol. 1", ProductLanguage.En, 13, 1));
            items.Add(new UltraProductInfo("9119", "Infragistics Ultimate 2013 Vol. 2", ProductLanguage.En, 13, 2));
            items.Add(new UltraProductInfo("9218", "NetAdvantage for .NET 2013 Vol. 1", ProductLanguage.En, 13, 1));
            items.Add(new UltraProductInfo("5215", "NetAdvantage Ultimate (JP) 2013 Vol. 1", ProductLanguage.Jp, 13, 1));
            items.Add(new UltraProductInfo("5216", "Infragistics Ultimate (JP) 2013 Vol. 2", ProductLanguage.Jp, 13, 2));
            items.Add(new UltraProductInfo("5315", "NetAdvantage for .NET (JP) 2013 Vol. 1", ProductLanguage.Jp, 13, 1));

            return items;
        }

        private static IEnumerable<UltraProductInfo> GetValidProductsForV3()
        {
            List<UltraProductInfo> items = new List<UltraProductInfo>();
            items.Add(new UltraProductInfo("9120", "Infragistics Ultimate 2014 Vol. 1", ProductLanguage.En, 14, 1));
            items.Add(new UltraProductInfo("A102", "Indigo Studio V2", ProductLanguage.En, 13, 2));
            items.Add(new UltraProductInfo("A103", "Indigo Studio V3", ProductLanguage.En, 14, 1));
            items.Add(new UltraProductInfo("5217", "Infragistics Ultimate (JP) 2014 Vol. 1", ProductLanguage.Jp, 14, 1));

            return items;
        }

        private static IEnumerable<UltraProductInfo> GetValidProductsForV4()
        {
            List<UltraProductInfo> items = new List<UltraProductInfo>();
            items.Add(new UltraProductInfo("9121", "Infragistics Ultimate 2014 Vol. 2", ProductLanguage.En, 14, 2));
            items.Add(new UltraProductInfo("A104", "Indigo Studio V4", ProductLanguage.En, 14, 2));
            items.Add(new UltraProductInfo("5218", "Infragistics Ultimate (JP) 2014 Vol. 2", ProductLanguage.Jp, 14, 2));

            return items;
        }

        private static IEnumerable<UltraProductInfo> GetValidProductsForV5()
        {
            List<UltraProductInfo> items = new List<UltraProductInfo>();
            items.Add(new UltraProductInfo("9122", "Infragistics Ultimate 2015 Vol. 1", ProductLanguage.En, 15, 1));
            items.Add(new UltraProductInfo("A105", "Indigo Studio V5", ProductLanguage.En, 15, 1));
            items.Add(new UltraProductInfo("5219", "Infragistics Ultimate (JP) 2015 Vol. 1", ProductLanguage.Jp, 15, 1));
            items.Add(new UltraProductInfo("9123", "Infragistics Ultimate 2015 Vol. 2", ProductLanguage.En, 15, 2));
            items.Add(new UltraProductInfo("A106", "Indigo Studio V6", ProductLanguage.En, 15, 2));
            items.Add(new UltraProductInfo("5220", "Infragistics Ultimate (JP) 2015 Vol. 2", ProductLanguage.Jp, 15, 2));

            return items;
        }

        public UltraProductInfo(string productName, string regKeyProductName, string codePrefix, string codePrefixProductDescription, ProductLanguage languaje, Guid id,
            bool requiresActivation, ProductType productType, byte majorVersion, byte minorVersion)
        {
            // Null or wrong-length prefixes throw ArgumentException; the prefix comparisons in
            // VerifyCheckSum rely on four characters.
            if (codePrefix == null || codePrefix.Length != ValidCdKeyPrefixLength)
                throw new ArgumentException(@"Invalid length for key");

            this.languaje = languaje;
            this.codePrefixProductDescription = codePrefixProductDescription;
            this.regKeyProductName = regKeyProductName;
            this.codePrefix = codePrefix;
            this.id = id;
            this.requiresActivation = requiresActivation;
            this.minorVersion = minorVersion;
            this.majorVersion = majorVersion;
            this.productName = productName;
            this.productType = productType;
        }

        public bool IsKeyValid(string key)
        {
            // The trial marker is accepted before any null or format check.
            if (key == trialKeyText)
                return true;

            if (key == null || key.Length == 0)
                return false;

            return IsLicenseValid(key, false);
        }

        private bool IsLicenseValid(string key, bool updateProductInfo)
        {
            // Any exception raised during verification is reported as an invalid key instead of
            // being passed on.
            try
            {
                if (VerifyCheckSum(key, false) == false)
                    return false;

                if (updateProductInfo == false)
                    return true;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With isInternal false, failures count toward badCount. The prefix, product, version,
        /// digit and check-digit failures are counted; length and character-range failures are not.
        /// </summary>
        private bool VerifyCheckSum(string str, bool isInternal)
        {
            if (isInternal == false)
            {
                if (badCount > 6)
                    return false;
            }

            int i;
            char c;

            if (str.Length != SIZEOFCDKEY)
                return false;

            for (i = 0; i < str.Length; i++)
            {
                c = str[i];
                // The first character only has to be at least '0'. The others must lie between '0'
                // and 'Z', so lowercase letters fail after position 0.
                if (c < '0' || (c > 'Z' && i > 0))
                    return false;
            }

            if (IsCDKeyPrefixValid(str) == false)
            {
                if (isInternal == false)
                    badCount++;

                return false;
            }

            // the first two characters must match the product's prefix
            //
            if (codePrefix.Substring(0, 2) != str.Substring(0, 2))
            {
                if (isInternal == false)
                    badCount++;

                return false;
            }

            int keyVersionNumber;
            int productVersionNumber;

            // The version is compared only when positions 2 and 3 are digits in both strings.
            // Example: for prefix A102, a key with 01 there is rejected because 1 < 2.
            if (codePrefix.Length >= ValidCdKeyPrefixLength && str.Length >= ValidCdKeyPrefixLength &&
                Char.IsNumber(codePrefix[productVersionDigitIndex1]) && Char.IsNumber(codePrefix[productVersionDigitIndex2]) &&
                Char.IsNumber(str[productVersionDigitIndex1]) && Char.IsNumber(str[productVersionDigitIndex2]))
            {
                keyVersionNumber = Int32.Parse(str.Substring(productVersionDigitIndex1, 2));
                productVersionNumber = Int32.Parse(codePrefix.Substring(productVersionDigitIndex1, 2));

                // the key version must not be older than the product version
                if (keyVersionNumber < productVersionNumber)
                {
                    if (isInternal == false)
                        badCount++;

                    return false;
                }
            }

            for (i = eightDigitPosition; i < SIZEOFCDKEY; i++)
            {
                if (Char.IsDigit(str[i]) == false)
                {
                    if (isInternal == false)
                        badCount++;

                    return false;
                }
            }

            int serialNumber = 0;

            // Any nonzero key type from VerifyCDKey counts as valid.
            bool returnValue = VerifyCDKey(str, ref serialNumber) != 0;

            if (isInternal == false && returnValue == false)
                badCount++;

            return returnValue;
        }

        /// <summary>
        /// Checks format only, before the product prefix is matched. Its length guard of 7 is
        /// looser than the 18 that VerifyCheckSum already enforces.
        /// </summary>
        private static bool IsCDKeyPrefixValid(string licKey)
        {
            if (licKey == null || licKey.Length < 7)
                return false;

            // first six characters must be digits
            int i;
            for (i = 0; i < 6; i++)
            {
                // first two digits
                // may be letters
                char c = licKey[i];
                // Letters pass only at positions 0 and 1; from position 2 on, any non-digit fails.
                if (char.IsDigit(c) == false &&
                    (i >= 2 || char.IsLetter(c) == false))
                {
                    return false;
                }
            }

            // fifth and sixth digits must not both be zero
            if (licKey[4] == '0' && licKey[5] == '0')
                return false;

            // check 7th digit
            //
            if (licKey[6] != '0' && char.IsLetter(licKey[6]) == false)
                return false;

            // check 8th digit
            //
            if (licKey[7] != '0' && licKey[7] != '1')
                return false;

            return true;
        }

        /// <summary>
        /// Folds every character into three running sums, mixing each character with three times
        /// the previous one and a weight that grows per step. For a non-empty string the result is
        /// at most 9999; an empty string returns the starting value 12765 unreduced.
        /// </summary>
        private static long LicenseCalcCheckSum(string str)
        {
            long nF1 = 27;

            long nF2 = 31;
            long nCheckSum1;
            long nCheckSum2 = 12765;
            long nCheckSum3 = 376;
            int iLen = str.Length;

            for (int i = 0; i < iLen; i++)
            {
                // next check sum is based on the single byte.
                nCheckSum1 = str[i];
                // nF2 holds three times the previous character (31 for the first one), so each
                // step also depends on the character before it.
                nCheckSum1 *= 3;
                nCheckSum1 += nF2;
                nCheckSum3 += nF1 * (nCheckSum1 * nCheckSum1);

                // next check sum to be based on first byte times 3
                nF2 = str[i];
                nF2 *= 3;

                // main checksum
                nCheckSum2 += nCheckSum3;
                nF1++;

                // Reductions run on every iteration to keep the sums bounded; nCheckSum2 is cut
                // twice and ends at 9999 or less.
                ReduceValue(ref nCheckSum3, 999999, 697543);
                ReduceValue(ref nCheckSum2, 99999, 58567);
                ReduceValue(ref nCheckSum2, 9999, 9997);
            }

            return nCheckSum2;
        }

        /// <summary>
        /// Nine masks, one of which GetCheckDigitMask picks for each key. In each entry, the four
        /// characters are used as key indexes of the check digits, f1 is the serial offset, and f2
        /// and f3 are the modulus and offset for the check digits.
        /// </summary>
        private static CDMsk[] s_CDM = new CDMsk[]
        {
            new CDMsk(123456L, '\u0009', '\u000B', '\u000D', '\u0011', 53L, 1782L),
            new CDMsk(734561L, '\u0009', '\u000B', '\u000E', '\u0011', 69L, 2772L),
            new CDMsk(217192L, '\u0009', '\u000B', '\u000F', '\u0011', 86L, 1771L),
            new CDMsk(152473L, '\u0009', '\u000C', '\u000E', '\u0011', 75L, 6177L),
            new CDMsk(368242L, '\u0009', '\u000C', '\u000F', '\u0011', 92L, 3255L),
            new CDMsk(476532L, '\u0009', '\u000D', '\u000F', '\u0011', 97L, 2552L),
            new CDMsk(885162L, '\u000A', '\u000C', '\u000E', '\u0011', 37L, 7484L),
            new CDMsk(49735L, '\u000A', '\u000C', '\u000F', '\u0011', 89L, 2251L),
            new CDMsk(901278L, '\u000B', '\u000D', '\u000F', '\u0011', 72L, 1552L)
        };

        private struct CDMsk
        {
            public readonly long nF1;
            public readonly char[] rgCP;
            public readonly long nF2;
            public readonly long nF3;

            public CDMsk(long f1, char ch1, char ch2, char ch3, char ch4, long f2, long f3)
            {
                // rgCP keeps the check-digit positions in the order VerifyCDKey walks them.
                rgCP = new char[] { ch1, ch2, ch3, ch4 };

                nF1 = f1;
                nF2 = f2;
                nF3 = f3;
            }
        }

        /// <summary>
        /// Calculates a check digit from a check sum.
        /// </summary>
        /// <param name="checkSum">the check sum</param>
        /// <param name="mask">A check digit mask</param>
        /// <returns>A character representing the value of the check digit.</returns>
        private static char GetCheckDigitFromSum(long checkSum, CDMsk mask)
        {
            // Example: a sum of 120 with nF3 5 and nF2 50 gives 125 % 50 = 25, then 25 % 10 = 5,
            // so the digit is '5'.
            return (char)('0' + (((checkSum + mask.nF3) % mask.nF2) % 10));
        }

        /// <summary>
        /// Subtracts the smallest multiple of factor that brings value to maximum or below, so a
        /// reduced value ends above maximum minus factor. Example: value 25, maximum 10, factor 4
        /// gives 15 over; 15/4 rounds up to 4, and 25 - 16 = 9.
        /// </summary>
        internal static void ReduceValue(ref long value, int maximum, int factor)
        {
            // bring the value down to 'maximum' or below
            // by subtracting multiples of 'factor'.
            //
            if (value <= maximum)
                return;

            long nRem = value - maximum;

            long nRes = nRem / factor;
            long mod = nRem % factor;

            if (mod != 0)
                nRes++;

            value = value - (nRes * factor);
        }

        /// <summary>
        /// Checks the key's four check digits against the chosen mask and, when all match, rebuilds
        /// the serial number from the remaining digits.
        /// </summary>
        private static long VerifyCDKey(string licKey, ref int serialNumber)
        {
            char[] strNumPart = new char[7];
            CDMsk mask;
            int curLoc = 0;
            bool match = true;

            mask = GetCheckDigitMask(licKey);

            for (int h = 0; h < 4; h++)
            {
                int cp = mask.rgCP[h];
                // Copies the non-check digits from position 8 up to this check position into
                // strNumPart, filling from index 5 downward, so the serial is stored reversed. The
                // offset h skips the check digits already passed.
                for (; curLoc + h + 8 < cp; curLoc++)
                    strNumPart[5 - curLoc] = licKey[8 + h + curLoc];

                // Each check digit covers every character before it, earlier check digits
                // included.
                string chkString = licKey.Substring(0, cp);

                long chkSum = LicenseCalcCheckSum(chkString);

                char licDgt = licKey[cp];
                // All four positions are checked even after a mismatch; the outcome is decided
                // only after the loop.
                if (licDgt != GetCheckDigitFromSum(chkSum, mask))
                    match = false;
            }


            if (match)
            {
                long lNum = long.Parse(new string(strNumPart));

                // This is subtraction modulo 1000000. Example: 100 with nF1 250 gives 100 + 999750
                // = 999850.
                if (lNum < mask.nF1)
                    lNum += (1000000 - mask.nF1);
                else
                    lNum -= mask.nF1;

                serialNumber = (int)lNum;
            }
            if (match)
                return (long)UltraProductInfo.SSCDKEYTYPE_3RDGEN;
            else
                return (long)UltraProductInfo.SSCDKEYTYPE_INVALID;
        }

        /// <summary>
        /// Throws for keys shorter than 18 characters, which IsLicenseValid turns into false. The
        /// mask depends only on the first eight characters.
        /// </summary>
        private static CDMsk GetCheckDigitMask(string licKey)
        {
            if (licKey == null || licKey.Length < UltraProductInfo.SIZEOFCDKEY)
                throw new ArgumentException(@"Invalid size for key");

            string chkString = licKey.Substring(0, 8);

            long chkSum = LicenseCalcCheckSum(chkString);

            // The checksum of a non-empty string is positive, so the remainder is always a valid
            // index.
            return s_CDM[chkSum % s_CDM.Length];
        }
    }
}
