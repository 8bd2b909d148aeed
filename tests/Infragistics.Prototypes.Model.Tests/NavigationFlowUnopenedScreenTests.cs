using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.NavigationFlow;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void TheFlowViewIsDrawnWhenTheLastScreenFailsToOpen()
		{
			// A project of two screens whose second one to open fails and is not an open document: the Flow view still
			// lays out the screen that opened (NavigationFlowBoundViewModel.InitializeFlow).
			Infragistics.UX.Portable.Module.Configure();
			var project = Project.CreateProject("1.0");
			var pages = new[] { "Home", "Details" }.ToDictionary(name => new File(project, name + ".screen", new DocRef(name + ".screen"), true), name =>
			{
				var page = NewPage();
				page.Content.Width = 1024;
				page.Content.Height = 768;
				return page;
			});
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
	}
}
