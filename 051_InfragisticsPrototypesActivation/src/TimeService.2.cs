using System;

namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Represents a random-accessed time service. TIt could be used for tests.
  /// </summary>
  public class TimeService : ITimeService
  {
    /// <summary>
    /// Fields that store the current date time.
    /// </summary>
    private DateTime _currentDateTime;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeService"/> class.
    /// </summary>
    public TimeService()
    {
      // Frozen at construction; time moves only through AddDays.
      _currentDateTime = DateTime.Now;
    }

    /// <summary>
    /// Gets the current time.
    /// </summary>
    public DateTime CurrentTime
    {
      get { return _currentDateTime; }
    }

    /// <summary>
    /// A method that add the provided number of days
    /// to the current date time.
    /// </summary>
    /// <param name="i">The i.</param>
    public void AddDays(int i)
    {
      // A negative value moves the clock back, which lets tests exercise the date-moved-back path.
      _currentDateTime = _currentDateTime.AddDays(i);
    }
  }
}
