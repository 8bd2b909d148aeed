/*
 * A navigation target that also records the screen part template reference it came from, alongside
 * the graph and navigate command.
 */
using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    public class ScreenPartNavigateTarget : NavigateTarget
    {
        public ScreenPartNavigateTarget(SceneGraph graph, CommandNavigate navigateCommand, DocRef screenPart)
            : base(graph, navigateCommand)
        {
            this.ScreenPart = screenPart;
        }

        public DocRef ScreenPart { get; private set; }
    }
}
