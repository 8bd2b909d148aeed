using Infragistics.Prototypes.Model.Views.Data.Commands;


namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Represents the target of a <see cref="CommandNavigate"/> command.
    /// </summary>
    public class NavigateTarget : SceneInstance
    {
        /// <summary>
        /// Screen and ScreenScene read from this command on every access, so they follow later
        /// changes to it.
        /// </summary>
        private readonly CommandNavigate _navigateCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigateTarget"/> class.
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="navigateCommand"></param>
        public NavigateTarget(SceneGraph graph, CommandNavigate navigateCommand)
            : base(graph)
        {
            _navigateCommand = navigateCommand;
        }

        public DocRef Screen
        {
            get { return _navigateCommand.Screen; }
        }

        public string ScreenScene
        {
            get { return _navigateCommand.State; }
        }

        public override string ToString()
        {
            // Gives the screen's string form, then "#", then the state. A null state gives a
            // trailing "#".
            return Screen + "#" + ScreenScene;
        }
    }
}
