/*
 * Graph vertex that pairs a File with a ScreenViewModel. PositionAnimationManager reads and moves
 * that screen's position through this vertex.
 */
using System.Diagnostics;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
    [DebuggerDisplay("{ID}")]
    public class PocVertex
    {
        private readonly ScreenViewModel _screen;
        private readonly File _id;

        public PocVertex(File id, ScreenViewModel screen)
        {
            _screen = screen;
            _id = id;
        }

        public File Id
        {
            get { return _id; }
        }

        public ScreenViewModel Screen
        {
            get { return _screen; }
        }

        public override string ToString()
        {
            // string.Format writes a null Id as an empty string rather than throwing.
            return string.Format("{0}", Id);
        }
    }
}
