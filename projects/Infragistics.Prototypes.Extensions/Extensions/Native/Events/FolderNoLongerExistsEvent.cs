/*
 * Declares a typed event whose payload carries a folder name, which subscribers receive through
 * the CompositePresentationEvent base when it is published.
 */
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Extensions.Native.Events
{
    public class FolderNoLongerExistsEvent: CompositePresentationEvent<FolderNoLongerExistsEventArgs>
    {
    }

    public class FolderNoLongerExistsEventArgs
    {
        public FolderNoLongerExistsEventArgs(string folderName)
        {
            Folder = folderName;
        }

        /// <summary>
        /// Assigned only by the constructor, so the name stays fixed once the payload is published.
        /// </summary>
        public string Folder { get; private set; }
    }
}
