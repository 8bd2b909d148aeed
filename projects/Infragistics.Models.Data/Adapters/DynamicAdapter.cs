namespace Infragistics.Models.Data.Adapters
{
  /// <summary>
  /// The base class for all dynamically generated adapters that provide some interface to a source object.
  /// </summary>
  public abstract class DynamicAdapter
  {
    #region Properties

    /// <summary>
    /// The adapted object
    /// </summary>
    /// <remarks>
    /// Implementer should call the adapted type when it needs access to the adapted type.
    /// For example, if <see cref="DynamicAdapter.Adapted"/> is set to an instance of GridViewRowInfo, then to get to the GridViewRowInfo, you should do the following...
    /// <code>
    /// (GridViewRowInfo)Adapted;
    /// </code>
    /// </remarks>
    public object Adapted { get; internal set; }

    #endregion //Properties
  }
}
