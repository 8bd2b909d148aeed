using System;

namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// This interface encapsulates calls to the system clock time.
    /// </summary>
    public interface ITimeService
    {
        /// <summary>
        /// Gets a <see cref="DateTime" /> value representing the current time.
        /// </summary>
        DateTime CurrentTime { get; }
    }
}
