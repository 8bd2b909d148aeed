using System.Collections.Generic;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Represents a group of features, supported by FULL version
  /// </summary>
  internal class ProFeatures :IFeatures
  {
    /// <summary>
    /// Defines if the current version is development or not
    /// </summary>
    private readonly bool _isDevVersion;

    /// <summary>
    /// Constructor of the object
    /// </summary>
    /// <param name="isDevVersion">Defines if the current version is development or not</param>
    public ProFeatures(bool isDevVersion)
    {
      _isDevVersion = isDevVersion;
    }

    /// <summary>
    /// Determines if the current application supports the device
    /// </summary>
    /// <param name="id">The device id</param>
    /// <returns>True, if the current application supports the device</returns>
    public bool SupportsDevice(string id)
    {
      return true;
    }

    /// <summary>
    /// Determines if the current application supports the icon category
    /// </summary>
    /// <param name="categoryName">The icon category name</param>
    /// <returns>True, if the current application supports the icon category</returns>
    public bool SupportsIconCategory(string categoryName)
    {
      return true;
    }

    /// <summary>
    /// Determines if the current application supports PDF exporting
    /// </summary>
    /// <returns>True, if the current application supports PDF exporting</returns>
    public bool SupportsPdfExporting()
    {
      return true;
    }

    /// <summary>
    /// Determines if the current application supports the control
    /// </summary>
    /// <param name="controlName">The control name</param>
    /// <returns>True, if the current application supports the control</returns>
    public bool SupportsControl(string controlName)
    {
      return true;
    }

    /// <summary>
    /// Determines if the current application supports screen parts
    /// </summary>
    /// <returns>True, if the current application supports screen parts</returns>
    public bool SupportsScreenParts()
    {
      // Screen parts exist only in development builds of the paid edition.
      return _isDevVersion;
    }

    /// <summary>
    /// Determines if the current application is FULL version
    /// </summary>
    public bool IsFull()
    {
      return true;
    }

    /// <summary>
    /// Determines if the current application supports chromes
    /// </summary>
    /// <returns>True, if the current application supports chromes</returns>
    public bool SupportsChromes()
    {
      return true;
    }

    /// <summary>
    /// Determines if an Application supports given input kinds.
    /// </summary>
    /// <param name="inputKinds">The input kinds. Contains groups of input kinds ("Mouse", "Touch" or "Mouse, Keyboard" etc.)</param>
    public bool SupportsInputKinds(IEnumerable<string> inputKinds)
    {
      return true;
    }

    /// <summary>
    /// Determines if the sample belongs to previous version
    /// </summary>
    /// <param name="version">The version of the module, which contains the sample</param>
    /// <returns>True, if the sample belongs to previous version</returns>
    public bool IsOlderMajorVersion(string version)
    {
      // Only major version "1" counts as older than this edition's "2".
      return version == "1";
    }

    /// <summary>
    /// Returns the Major Version of the current application as a string    
    /// </summary>
    public string GetMajorVersion()
    {
      return "2";
    }
  }
}
