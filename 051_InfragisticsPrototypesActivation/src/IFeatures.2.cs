using System.Collections.Generic;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// A interface which represents a logical group of features for particular application configuration
  /// </summary>
  internal interface IFeatures
  {
    /// <summary>
    /// Determines if the current application supports the device
    /// </summary>
    /// <param name="id">The device id</param>
    /// <returns>True, if the current application supports the device</returns>
    bool SupportsDevice(string id);

    /// <summary>
    /// Determines if the current application supports the icon category
    /// </summary>
    /// <param name="categoryName">The icon category name</param>
    /// <returns>True, if the current application supports the icon category</returns>
    bool SupportsIconCategory(string categoryName);

    /// <summary>
    /// Determines if the current application supports PDF exporting
    /// </summary>
    /// <returns>True, if the current application supports PDF exporting</returns>
    bool SupportsPdfExporting();

    /// <summary>
    /// Determines if the current application supports the control
    /// </summary>
    /// <param name="controlName">The control name</param>
    /// <returns>True, if the current application supports the control</returns>
    bool SupportsControl(string controlName);

    /// <summary>
    /// Determines if the current application supports screen parts
    /// </summary>
    /// <returns>True, if the current application supports screen parts</returns>
    bool SupportsScreenParts();

    /// <summary>
    /// Determines if the current application is FULL version
    /// </summary>
    bool IsFull();

    /// <summary>
    /// Determines if the current application supports chromes
    /// </summary>
    /// <returns>True, if the current application supports chromes</returns>
    bool SupportsChromes();

    /// <summary>
    /// Determines if an Application supports given input kinds.
    /// </summary>
    /// <param name="inputKinds">The input kinds. Contains groups of input kinds ("Mouse", "Touch" or "Mouse, Keyboard" etc.)</param>
    bool SupportsInputKinds(IEnumerable<string> inputKinds);

    /// <summary>
    /// Determines if the sample belongs to previous version
    /// </summary>
    /// <param name="version">The version of the module, which contains the sample</param>
    /// <returns>True, if the sample belongs to previous version</returns>
    bool IsOlderMajorVersion(string version);

    /// <summary>
    /// Returns the Major Version of the current application as a string    
    /// </summary>
    string GetMajorVersion();
  }
}
