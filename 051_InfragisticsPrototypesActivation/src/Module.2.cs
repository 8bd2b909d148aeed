using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Represents a module, which register the current features dependency
  /// </summary>
  public class Module
  {
    /// <summary>
    /// Single shared instance used by RegisterModule.
    /// </summary>
    private static readonly Module _Instance = new Module();

    /// <summary>
    /// Represents a static function which activate the single instance of this object
    /// </summary>
    /// <param name="factory">The dependency factory</param>
    /// <param name="isDevVersion">Defines the current version</param>
    public static void RegisterModule(DependenciesFactory factory, bool isDevVersion)
    {
      _Instance.Register(factory, isDevVersion);
    }

    /// <summary>
    /// Register the current features of the application with the dependency injection engine
    /// </summary>
    /// <param name="factory">The dependency factory</param>
    /// <param name="isDevVersion">Defines the current version</param>
    public void Register(DependenciesFactory factory, bool isDevVersion)
    {
      IFeatures features;

      // Chosen once at registration; changing IsFree later does not switch the features.
      if (factory.Get<ILicenseManager>().IsFree)
      {
        features = new LiteFeatures();
      }
      else
      {
        // The dev flag affects only screen-part support.
        features = new ProFeatures(isDevVersion);
      }

      Features.SetCurrent(features);
    }
  }
}
