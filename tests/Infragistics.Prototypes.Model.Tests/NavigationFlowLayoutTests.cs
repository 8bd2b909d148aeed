using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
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
		// The shell's services as the Flow view asks them: the active project, and each screen opened as ShellServices.Open
		// hands an open document's content to its callback.
		private sealed class FlowShellServices : RealProxy
		{
			private readonly Project _project;
			private readonly Dictionary<File, Page> _pages;

			public FlowShellServices(Project project, Dictionary<File, Page> pages) : base(typeof(IShellServices))
			{
				_project = project;
				_pages = pages;
			}

			public override IMessage Invoke(IMessage message)
			{
				var call = (IMethodCallMessage)message;
				if (call.MethodName == "Open")
					((AsyncCallback<DataObject, File>)call.Args[1]).Ok(_pages[(File)call.Args[0]], (File)call.Args[0]);
				return new ReturnMessage(call.MethodName == "get_ActiveProject" ? _project : null, null, 0, call.LogicalCallContext, call);
			}
		}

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
			var flow = new NavigationFlowBoundViewModel { Services = (IShellServices)new FlowShellServices(project, pages).GetTransparentProxy() };
			flow.DrawFlow(pages.Keys);
			var screens = flow.Items.OfType<ScreenViewModel>().ToList();
			Assert.Equal(2, screens.Count);
			Assert.False(screens[0].Bounds.IntersectsWith(screens[1].Bounds));
			Assert.False(flow.Bounds.IsEmpty);
		}
	}
}
