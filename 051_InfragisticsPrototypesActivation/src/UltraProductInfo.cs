using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Activation
{
  internal class UltraProductInfo
  {
    #region CD Key Filtering Constants
    internal const int SSCDKEYTYPE_INVALID = 0;
    internal const int SSCDKEYTYPE_3RDGEN = 3;
    /// <summary>
    /// Length of a product key after normalization.
    /// </summary>
    internal const int SIZEOFCDKEY = 18;
    internal const string trialKeyText = "{Trial}";
    private const string errorKeyText = "{Error}";
    #endregion //CD Key Filtering Constants

    #region Private Members

    // to keep track of the number of somewhat valid requests to the
    // validation API. This might change as new keys are created but if the
    // number of somewhat valid (right length and characters) increases beyond
    // 6 then all future calls will return false.
    //
    private int badCount;

    /// <summary>
    /// Stored but not read by the validation code shown.
    /// </summary>
    private string regKeyProductName;
    private string codePrefix;
    private Guid id;
    private bool requiresActivation;

    private byte majorVersion;
    private byte minorVersion;

    private string productName;
    private ProductType productType;
    #endregion Private Members

    /// <summary>
    /// Initializes a new instance of the UltraProductInfo class.
    /// </summary>
    /// <param name="codePrefix">A string representing the product code.</param>
    public UltraProductInfo(string codePrefix, byte majorVersion, byte minorVersion)
      : this("Indigo", "Infragistics\\Indigo",
        codePrefix,
        Guid.Empty,
        true,
        ProductType.WinFormsComponent,
        majorVersion,
        minorVersion)
    { }

    /// <summary>
    /// Builds fresh product entries on every call, so the badCount limit never builds up across
    /// calls.
    /// </summary>
    public static bool IsIndigoKeyValid(string productKey)
    {
      // The key is accepted if any listed product accepts it; a null key gives false for every
      // product.
      return 
        GetValidProducts()
          .Any(pi => pi.IsKeyValid(productKey));
    }

    /// <summary>
    /// Each code prefix must be exactly 4 characters, or the constructor throws.
    /// </summary>
    private static IEnumerable<UltraProductInfo> GetValidProducts()
    {
      var list = new List<UltraProductInfo>();
      list.Add(new UltraProductInfo("A102", 13, 1));
      list.Add(new UltraProductInfo("A103", 13, 2));
      list.Add(new UltraProductInfo("A104", 14, 1));
      list.Add(new UltraProductInfo("9118", 13, 1));
      list.Add(new UltraProductInfo("9119", 13, 2));
      list.Add(new UltraProductInfo("9120", 14, 1));
      list.Add(new UltraProductInfo("9218", 13, 1));
      list.Add(new UltraProductInfo("5215", 13, 1));
      list.Add(new UltraProductInfo("5216", 13, 2));
      list.Add(new UltraProductInfo("5217", 14, 1));
      list.Add(new UltraProductInfo("5315", 13, 1));

      return list;
    }

    /// <summary>
    /// Initializes a new instance of the UltraProductInfo class.
    /// </summary>
    /// <param name="productName">The externally-facing product name.</param>
    /// <param name="regKeyProductName">The name of the product as stored in the registry. This is where the key for the product is stored.</param>
    /// <param name="codePrefix">A string representing the product code.</param>
    /// <param name="id">An arbitrary GUID for the product.</param>
    /// <param name="requiresActivation">A flag indicating whether the product is unlicensed or whether it will require registration in the absense of a valid product key.</param>
    /// <param name="productType">Product type.</param>
    public UltraProductInfo(
      string productName,
      string regKeyProductName,
      string codePrefix,
      Guid id,
      bool requiresActivation,
      ProductType productType,
      byte majorVersion,
      byte minorVersion)
    {
      // VerifyCheckSum reads the first four prefix characters, so other lengths are refused here.
      if ((null == codePrefix) || (4 != codePrefix.Length))
      {
        throw new ArgumentException("Invalid length for key");
      }

      this.regKeyProductName = regKeyProductName;
      this.codePrefix = codePrefix;
      this.id = id;
      this.requiresActivation = requiresActivation;
      this.minorVersion = minorVersion;
      this.majorVersion = majorVersion;
      this.productName = productName;
      this.productType = productType;
    }

    /// <summary>
    /// returns true if the given product key is a valid key for the product.
    /// </summary>
    /// <param name="key">The key of the product to verify</param>
    public bool IsKeyValid(string key)
    {
      if (key == null ||
          key.Length == 0)
      {
        return false;
      }

      // updateProductInfo is false, so the result comes from the checksum alone.
      return (this.IsLicenseValid(key, false));
    }

    /// <summary>
    /// Validates the key.
    /// </summary>
    /// <param name="key">Product key</param>
    /// <param name="updateProductInfo">True to update product info when the product key
    /// does not have the same codeprefix as the product codeprefix</param>
    private bool IsLicenseValid(string key, bool updateProductInfo)
    {
      bool validKey = true;

      // Any exception during parsing or validation makes the key invalid instead of propagating.
      try
      {
        if (!this.VerifyCheckSum(key, false))
        {
          validKey = false;
          return false;
        }

        if (updateProductInfo)
        {
          return true;
        }
      }
      catch (Exception)
      {
        validKey = false;
      }

      return validKey;
    }

    /// <summary>
    /// Validates the checksum of a license key.
    /// </summary>
    /// <param name="str">Product key</param>
    /// <param name="isInternal">Flag to indicate whether the method is being called internally</param>
    /// <remarks>
    /// Only valid keys are checked against codePrefix, the data product info.
    /// </remarks>
    /// <returns>True if the checksum is valid</returns>
    private bool VerifyCheckSum(string str, bool isInternal)
    {
      // Once more than 6 near-valid keys fail on this instance, every later external check fails.
      if (false == isInternal && badCount > 6)
      {
        return false;
      }

      if (str.Length != SIZEOFCDKEY)
      {
        return (false);
      }

      int n; char ch;
      for (n = 0; n < str.Length; n++)
      {
        ch = str[n];
        // Only the first character may be above 'Z'; every character must be at or above '0'.
        if ((ch < '0') || (ch > 'Z' && n > 0))
        {
          return (false);
        }
      }

      if (false == IsCDKeyPrefixValid(str))
      {
        if (true != isInternal)
          this.badCount++;

        return (false);
      }

      // The key's first two characters must match the product prefix.
      if (this.codePrefix.Substring(0, 2) != str.Substring(0, 2))
      {
        if (true != isInternal)
          this.badCount++;

        return (false);
      }

      if (this.codePrefix.Length >= 4 && str.Length >= 4 &&
            Char.IsNumber(this.codePrefix[2]) && Char.IsNumber(this.codePrefix[3]) &&
            Char.IsNumber(str[2]) && Char.IsNumber(str[3]))
      {
        // When both hold digits at positions 2 and 3, the key's number must be at least the
        // product's. For example, a key "...15..." fails on prefix "5216".
        int keyVersion = int.Parse(str.Substring(2, 2));
        int prodVersion = int.Parse(this.codePrefix.Substring(2, 2));
        if (keyVersion < prodVersion)
        {
          if (true != isInternal)
            this.badCount++;

          return (false);
        }
      }

      // Positions 8 through 17 must all be digits.
      for (n = 8; n < SIZEOFCDKEY; n++)
      {
        if (false == Char.IsDigit(str[n]))
        {
          if (true != isInternal)
            this.badCount++;

          return (false);
        }
      }

      int serialNumber = 0;
      // Returns 0 on failure; any other value counts as valid.
      bool bValid = (VerifyCDKey(str, ref serialNumber) != 0L);

      if (true != isInternal && false == bValid)
        this.badCount++;

      return (bValid);
    }

    /// <summary>
    /// Validate prefix of a product key
    /// </summary>
    /// <param name="licKey">Product key</param>
    /// <returns>True if the prefix of the product key is valid</returns>
    private static bool IsCDKeyPrefixValid(string licKey)
    {
      // Positions 0 to 7 are read below, so at least 8 characters are needed in practice; callers
      // pass 18.
      if (licKey == null || licKey.Length < 7)
        return false;

      // The leading characters of the product code can be letters, depending on the licensing number sequence.
      for (int i = 0; i < 6; ++i)
      {
        char c = licKey[i];

        if (!Char.IsDigit(c))
        {
          // Letters are allowed only in the first two positions.
          if (i >= 2 || !Char.IsLetter(c))
            return false;
        }
      }

      if (licKey[4] == '0' && licKey[5] == '0')
        return false;

      if (licKey[6] != '0' && !Char.IsLetter(licKey[6]))
        return false;

      if (licKey[7] != '0' && licKey[7] != '1')
        return false;

      return true;
    }

    /// <summary>
    /// Mixes each character with the previous one. ReduceValue keeps check at or below 999999 and
    /// nMaster at or below 9999, so the result stays small.
    /// </summary>
    private static long LicenseCalcCheckSum(string str)
    {
      long nIncrement = 27;
      long nComponentSum = 31;
      long n, w, nMaster = 12765, check = 376;

      for (int i = 0; i < str.Length; i++)
      {
        n = str[i];
        n = n * 3 + nComponentSum;
        check += nIncrement * (n * n);
        nComponentSum = str[i];
        nComponentSum *= 3;
        nMaster += check;
        nIncrement++;

        ReduceValue(ref check, 999999, 697543);
        ReduceValue(ref nMaster, 99999, 58567);
        ReduceValue(ref nMaster, 9999, 9997);
      }

      return nMaster;
    }

    /// <summary>
    /// Reduces the value below the maximum by whole multiples of the factor
    /// </summary>
    /// <param name="value">the value to reduce</param>
    /// <param name="maximum">the max value</param>
    /// <param name="factor">the factor</param>
    internal static void ReduceValue(ref long value, int maximum, int factor)
    {
      // Values at or below the maximum are left unchanged.
      if (value <= maximum)
        return;

      long n = value - maximum;
      long radius = (n / factor);
      // Rounds up so the result lands at or below the maximum. For example, 1000005 with max
      // 999999 and factor 697543 gives 302462.
      if (n % factor != 0)
        radius++;

      value = value - (radius * factor);
    }

    /// <summary>
    /// Verify if the product key is valid
    /// </summary>
    /// <param name="licKey">Product key</param>
    /// <param name="serialNumber">Product serial number</param>
    /// <returns>The key type, or SSCDKEYTYPE_INVALID if the product key is not valid</returns>
    private static long VerifyCDKey(string licKey, ref int serialNumber)
    {
      char[] sNum = new char[7];
      // The mask is chosen from a checksum of the first 8 characters.
      CDMsk msk = GetCheckDigitMask(licKey);

      int nSNumPos = 0;
      long n = 0;
      bool bIsValid = true;

      for (int nL = 0; nL < 4; ++nL)
      {
        // Each mask entry is a position inside the key; the digit there must equal the check digit
        // derived from everything before it.
        int nEndPos = msk.rgCP[nL];
        for (; nSNumPos + nL + 8 < nEndPos; ++nSNumPos)
          sNum[5 - nSNumPos] = licKey[8 + nL + nSNumPos];

        string szTemp = licKey.Substring(0, nEndPos);
        long nSum = LicenseCalcCheckSum(szTemp);
        char chToTest = licKey[nEndPos];

        n = GetCheckDigitFromSum(nSum, msk);

        // Every check position is tested even after one fails.
        if (chToTest != n)
          bIsValid = false;
      }

      if (bIsValid)
      {
        string szNum = new string(sNum);
        n = long.Parse(szNum);
        // Wraps the offset subtraction within 0..999999.
        if (n < msk.nF1)
          n += 1000000 - msk.nF1;
        else
          n -= msk.nF1;

        serialNumber = (int)n;
      }

      return bIsValid ? SSCDKEYTYPE_3RDGEN : SSCDKEYTYPE_INVALID;
    }

    private static CDMsk GetCheckDigitMask(string licKey)
    {
      // Keys shorter than 18 characters throw, which IsLicenseValid turns into false.
      if (null == licKey || SIZEOFCDKEY > licKey.Length)
        throw new ArgumentException("Invalid size for key");

      string szSum = licKey.Substring(0, 8);
      long nSum = LicenseCalcCheckSum(szSum);
      return s_CDM[nSum % s_CDM.Length];
    }

    private static char GetCheckDigitFromSum(long checkSum, CDMsk mask)
    {
      // Yields a digit character from '0' to '9'.
      return (char)('0' + ((checkSum + mask.nF3) % mask.nF2) % 10);
    }

    private struct CDMsk
    {
      public readonly long nF1;
      /// <summary>
      /// Holds positions inside the key, stored as char values, not printable characters.
      /// </summary>
      public readonly char[] rgCP;
      public readonly long nF2;
      public readonly long nF3;

      public CDMsk(long f1, char ch1, char ch2, char ch3, char ch4, long f2, long f3)
      {
        this.rgCP = new char[] { ch1, ch2, ch3, ch4 };
        this.nF1 = f1;
        this.nF2 = f2;
        this.nF3 = f3;
      }
    }
    private static CDMsk[] s_CDM = new CDMsk[] 
		{
			//  	  k1		 ch1		 ch2		 ch3		 ch4		k2		k3
            new CDMsk(	123456,	(char)9,	(char)11,  (char)13,	(char)17,	53,	1782),
            new CDMsk(	734561,	(char)9,	(char)11,  (char)14,	(char)17,	69,	2772),
			new CDMsk(  217192,	(char)9,	(char)11,  (char)15,	(char)17,	86,	1771),
			new CDMsk(	152473,	(char)9,	(char)12,  (char)14,	(char)17,	75,	6177),
			new CDMsk(	368242, (char)9,	(char)12,  (char)15,	(char)17,	92,	3255),
			new CDMsk(	476532,	(char)9,	(char)13,  (char)15,	(char)17,	97,	2552),
			new CDMsk(	885162,	(char)10,	(char)12,  (char)14,	(char)17,	37,	7484),
            new CDMsk(  49735,  (char)10,   (char)12,  (char)15,    (char)17,   89,  2251),
            new CDMsk(  901278, (char)11,   (char)13,  (char)15,    (char)17,   72,  1552)
		};
  }
}
