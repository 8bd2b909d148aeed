using System;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    /// <summary>
    /// The arguments of a contextual editor's dismissal: SurfaceUnloaded tells that the design surface
    /// went away with it.
    /// </summary>
    public class EditorDismissedEventArgs : EventArgs
    {
        public EditorDismissedEventArgs(bool surfaceUnloaded)
        {
            SurfaceUnloaded = surfaceUnloaded;
        }

        public bool SurfaceUnloaded { get; private set; }
    }
}
