using System;
namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Represents a time service, which returns the actual time at the moment of query.
  /// </summary>
  public class DateTimeTimeService : ITimeService
  {
    /// <summary>
    /// Gets the current time.
    /// </summary>
    public DateTime CurrentTime
    {
      // Local wall-clock time, so changing the system clock changes what the trial checks see.
      get { return DateTime.Now; }
    }
  }
}
