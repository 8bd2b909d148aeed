using System;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Represents current time service.
  /// </summary>
  public interface ITimeService
  {
    /// <summary>
    /// Gets the current time.
    /// </summary>
    DateTime CurrentTime { get; }
  }

  
}
