using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Represents a group of features, supported by the lite version
  /// </summary>
  internal class LiteFeatures : IFeatures
  {
    /// <summary>
    /// A constant which represents the Iso controls namespace
    /// </summary>
    private const string IosControlsNamespace = "Infragistics.Prototypes.IOS.Model";

    /// <summary>
    /// Determines if the current application supports the device
    /// </summary>
    /// <param name="id">The device id</param>
    /// <returns>True, if the current application supports the device</returns>
    public bool SupportsDevice(string id)
    {
      // The free edition allows only the "none" device.
      return id == "none";
    }

    /// <summary>
    /// Determines if the current application supports the icon category
    /// </summary>
    /// <param name="categoryName">The icon category name</param>
    /// <returns>True, if the current application supports the icon category</returns>
    public bool SupportsIconCategory(string categoryName)
    {
      // Null is accepted because it compares unequal to "ios".
      return string.Compare(categoryName, "ios", StringComparison.OrdinalIgnoreCase) != 0;
    }

    /// <summary>
    /// Determines if the current application supports PDF exporting
    /// </summary>
    /// <returns>True, if the current application supports PDF exporting</returns>
    public bool SupportsPdfExporting()
    {
      return false;
    }

    /// <summary>
    /// Determines if the current application supports the control
    /// </summary>
    /// <param name="controlName">The control name</param>
    /// <returns>True, if the current application supports the control</returns>
    public bool SupportsControl(string controlName)
    {
      // Ordinal-sensitivity follows the culture-dependent StartsWith overload. A null name throws.
      return !controlName.StartsWith(IosControlsNamespace);
    }

    /// <summary>
    /// Determines if the current application supports screen parts
    /// </summary>
    /// <returns>True, if the current application supports screen parts</returns>
    public bool SupportsScreenParts()
    {
      return false;
    }

    /// <summary>
    /// Determines if the current application is FULL version
    /// </summary>
    public bool IsFull()
    {
      return false;
    }

    /// <summary>
    /// Determines if the current application supports chromes
    /// </summary>
    /// <returns>True, if the current application supports chromes</returns>
    public bool SupportsChromes()
    {
      return false;
    }

    /// <summary>
    /// Determines if an Application supports given input kinds.
    /// </summary>
    /// <param name="inputKinds">The input kinds. Contains groups of input kinds ("Mouse", "Touch" or "Mouse, Keyboard" etc.)</param>
    public bool SupportsInputKinds(IEnumerable<string> inputKinds)
    {
      var inputKindsList = inputKinds.ToList();
      // Rejects only a single "Touch" entry; an empty list, or "Touch" alongside other kinds,
      // passes.
      return inputKindsList.Count != 1 || inputKindsList[0] != "Touch";
    }

    /// <summary>
    /// Determines if the sample belongs to previous version
    /// </summary>
    /// <param name="version">The version of the module, which contains the sample</param>
    /// <returns>True, if the sample belongs to previous version</returns>
    public bool IsOlderMajorVersion(string version)
    {
      return false;
    }

    /// <summary>
    /// Returns the Major Version of the current application as a string    
    /// </summary>
    public string GetMajorVersion()
    {
      return "1";
    }
  }
}
