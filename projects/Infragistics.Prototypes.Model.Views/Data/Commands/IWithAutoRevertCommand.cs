using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Represents a command that can be sets backward operation that is performed upon occurrence of specified event.
    /// When source event occurs the backward operation is scheduled for playback and when the backward operation
    /// has been played back it is removed from the schedule.
    /// </summary>
    public interface IWithAutoRevertCommand
    {
        /// <summary>
        /// The event that schedules the automatic revert.
        /// </summary>
        DataEventCommandProperty AutoRevertEvent { get; set; }

        /// <summary>
        /// Duration of the automatic revert playback.
        /// </summary>
        int AutoRevertDuration { get; set; }
    }
}
