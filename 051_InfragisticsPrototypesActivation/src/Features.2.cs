using System.Collections.Generic;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Contains the Application Features for the current Activation Level
  /// </summary>
  public static class Features
  {
    /// <summary>
    /// Hold the object which represents the corresponding features for the current activation level
    /// </summary>
    private static IFeatures _Features;

    /// <summary>
    /// Return the object which represents the corresponding features for the current activation level
    /// </summary>
    private static IFeatures Current
    {
      // Null until SetCurrent runs, so every Features call before registration throws
      // NullReferenceException.
      get { return _Features; }
    }
    
    /// <summary>
    /// Returns the Major Version of the current application as a string
    /// </summary>
    public static string GetMajorVersion()
    {
      // Lite returns "1" and Pro returns "2".
      return Current.GetMajorVersion();
    }

    /// <summary>
    /// Determines if the sample belongs to previous version
    /// </summary>
    /// <param name="version">The version of the module, which contains the sample</param>
    /// <returns>True, if the sample belongs to previous version</returns>
    public static bool IsOlderMajorVersion(string version)
    {
      // Lite always answers false; Pro answers true only for exactly "1".
      return Current.IsOlderMajorVersion(version);
    }

    /// <summary>
    /// Determines if the current application supports chromes
    /// </summary>
    /// <returns>True, if the current application supports chromes</returns>
    public static bool SupportsChromes()
    {
      return Current.SupportsChromes();
    }

    /// <summary>
    /// Determines if the current application supports the device
    /// </summary>
    /// <param name="id">The device id</param>
    /// <returns>True, if the current application supports the device</returns>
    public static bool SupportsDevice(string id)
    {
      // Lite accepts only the id "none"; Pro accepts every id.
      return Current.SupportsDevice(id);
    }

    /// <summary>
    /// Determines if the current application supports screen parts
    /// </summary>
    /// <returns>True, if the current application supports screen parts</returns>
    public static bool SupportsScreenParts()
    {
      return Current.SupportsScreenParts();
    }

    /// <summary>
    /// Determines if the current application supports the icon category
    /// </summary>
    /// <param name="categoryName">The icon category name</param>
    /// <returns>True, if the current application supports the icon category</returns>
    public static bool SupportsIconCategory(string categoryName)
    {
      // Lite rejects only "ios", compared ignoring case; Pro accepts every category, including
      // null.
      return Current.SupportsIconCategory(categoryName);
    }

    /// <summary>
    /// Determines if the current application supports PDF exporting
    /// </summary>
    /// <returns>True, if the current application supports PDF exporting</returns>
    public static bool SupportsPdfExporting()
    {
      return Current.SupportsPdfExporting();
    }

    /// <summary>
    /// Determines if the current application supports the control
    /// </summary>
    /// <param name="controlName">The control name</param>
    /// <returns>True, if the current application supports the control</returns>
    public static bool SupportsControl(string controlName)
    {
      // Lite throws on a null name because it calls StartsWith on it; Pro accepts anything.
      return Current.SupportsControl(controlName);
    }

    /// <summary>
    /// Determines if the current application is FULL version
    /// </summary>
    public static bool IsFull()
    {
      return Current.IsFull();
    }


    /// <summary>
    /// Determines if an Application supports given input kinds.
    /// </summary>
    /// <param name="inputKinds">The input kinds. Contains groups of input kinds ("Mouse", "Touch" or "Mouse, Keyboard" etc.)</param>
    public static bool SupportsInputKind(IEnumerable<string> inputKinds)
    {
      // Forwards to SupportsInputKinds; Lite enumerates the sequence once and throws on null.
      return Current.SupportsInputKinds(inputKinds);
    }

    /// <summary>
    /// Sets the current features
    /// </summary>
    /// <param name="features">The current features</param>
    internal static void SetCurrent(IFeatures features)
    {
      // No locking or one-time guard: a later call replaces the features for every caller.
      _Features = features;
    }
  }
}
