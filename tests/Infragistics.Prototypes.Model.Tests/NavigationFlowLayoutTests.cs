using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.NavigationFlow;
using Infragistics.Prototypes.Model.Ide;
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
			Project project;
			var pages = NewProjectWithTwoScreens(out project);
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

		[Fact]
		public void TheFlowViewIsDrawnWhenTheLastScreenFailsToOpen()
		{
			// A project of two screens whose second one to open fails and is not an open document: the Flow view still
			// lays out the screen that opened (NavigationFlowBoundViewModel.InitializeFlow).
			Project project;
			var pages = NewProjectWithTwoScreens(out project);
			var opened = 0;
			var environment = new ServiceCalls<IEnvironmentServices>(call => call.MethodName == "get_OpenDocuments" ? new OpenItem[0] : null).Services;
			var shell = new ServiceCalls<IShellServices>(call =>
			{
				if (call.MethodName == "Open" && ++opened == 1)
					((AsyncCallback<DataObject, File>)call.Args[1]).Ok(pages[(File)call.Args[0]], (File)call.Args[0]);
				else if (call.MethodName == "Open")
					((AsyncCallback<DataObject, File>)call.Args[1]).Error(new Exception("unreadable"), (File)call.Args[0]);
				return call.MethodName == "get_ActiveProject" ? project : call.MethodName == "get_EnvironmentServices" ? environment : null;
			}).Services;
			var flow = new NavigationFlowBoundViewModel { Services = shell };
			flow.DrawFlow(pages.Keys);
			Assert.Single(flow.Items.OfType<ScreenViewModel>());
			Assert.False(flow.Bounds.IsEmpty);
		}

		// A new project with two screens of 1024 x 768, Home and Details.
		static Dictionary<File, Page> NewProjectWithTwoScreens(out Project project)
		{
			Infragistics.UX.Portable.Module.Configure();
			var newProject = project = Project.CreateProject("1.0");
			return new[] { "Home", "Details" }.ToDictionary(name => new File(newProject, name + ".screen", new DocRef(name + ".screen"), true), name =>
			{
				var page = NewPage();
				page.Content.Width = 1024;
				page.Content.Height = 768;
				return page;
			});
		}
	}
}
