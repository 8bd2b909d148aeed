using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.NavigationFlow;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void TheFlowViewLaysOutANewProjectsUnlinkedScreens()
		{
			// As 034's ProjectHomePage draws the Flow view (NavigationFlowBoundViewModel.DrawFlow) of a new project with two
			// screens of 1024 x 768, neither navigating to the other: each is placed apart (the animation to there waits for
			// WPF's frames) and the view's bounds are set.
			Infragistics.UX.Portable.Module.Configure();
			var project = Project.CreateProject("1.0");
			var pages = new[] { "Home", "Details" }.ToDictionary(name => new File(project, name + ".screen", new DocRef(name + ".screen"), true), name =>
			{
				var page = NewPage();
				page.Content.Width = 1024;
				page.Content.Height = 768;
				return page;
			});
			// The shell's services as the Flow view asks them: the active project, and each screen opened as ShellServices.Open
			// hands an open document's content to its callback.
			var shell = new ServiceCalls<IShellServices>(call =>
			{
				if (call.MethodName == "Open")
					((AsyncCallback<DataObject, File>)call.Args[1]).Ok(pages[(File)call.Args[0]], (File)call.Args[0]);
				return call.MethodName == "get_ActiveProject" ? project : null;
			}).Services;
			var flow = new NavigationFlowBoundViewModel { Services = shell };
			flow.DrawFlow(pages.Keys);
			var screens = flow.Items.OfType<ScreenViewModel>().ToList();
			Assert.Equal(2, screens.Count);
			Assert.False(screens[0].Bounds.IntersectsWith(screens[1].Bounds));
			Assert.False(flow.Bounds.IsEmpty);
		}
	}
}
