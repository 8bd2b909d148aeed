/*
 * A scene instance built from a navigate command. Screen and ScreenScene read the command's screen
 * and state on each access, and ToString joins them with '#'.
 */
using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class NavigateTarget : SceneInstance
	{
		private readonly CommandNavigate _navigateCommand;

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
			return Screen + "#" + ScreenScene;
		}
	}
}
