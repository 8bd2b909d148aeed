using System;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// How the editors apply and undo operations, set process-wide through Module.EditorMode.
    /// </summary>
    [Flags]
    public enum EditorMode
    {
        Normal = 0,

        /// <summary>Operations are re-applied from their definitions instead of cached instances.</summary>
        NoCache = 1,

        Interactive = 2,

        Playback = 4,

        Standalone = 8,

        BuildingAnimation = 16,

        DesignDataSource = 32,

        /// <summary>The safe undo: interactive, every change rebuilt without the cache.</summary>
        TransactionalRoundTrip = Interactive | NoCache,

        FastUndo = Interactive
    }
}
