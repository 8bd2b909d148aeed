using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Recovery;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.Prototypes.Shell;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Tests
{
    public partial class LocalRepositoryServicesTests
    {
        [Fact]
        public void EachSampleDeploysOpensAndItsHomeScreenOpensInASceneEditor()
        {
            // As ShellServices.OpenExampleAndDeployIfNeeded: SamplesGenerator writes the sample out of the Shell's resources
            // into the settings folder, its project is opened, then its Home screen as the designer opens a screen
            // (SceneEditorServices.OpenAndValidateDocument: the scene graph, built again once DocumentFixer has fixed the
            // page where it is invalid, and a scene editor on it). The screens' document type is registered as 022's Module
            // registers it; test mode looks up no Mac folder aliases, which needs the plug-in's host.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var settings = AppConfig.ApplicationSettingsPath;
            AppConfig.ApplicationSettingsPath = root;
            Infragistics.Prototypes.Extensions.Test.InTestMode = true;
            Analytics.AnalyticsTracker.ConfigureTracker(null);
            var documentTypes = new DocumentTypeServices();
            var repository = new LocalRepositoryServices(root, documentTypes, new AutoRecoverServices(new EventAggregator(), documentTypes, Path.Combine(root, "Projects")), null, false);
            repository.GetUserRoot(null, r => Assert.True(r.Succeeded));
            documentTypes.RegisterService(new ViewDocumentServices(null, repository, null, null, null));
            foreach (var sample in new[] { "FindFlix", "Rove", "RecipeLater", "MyMoney", "BlogPage" })
            {
                new SamplesGenerator(null).EnsureSampleExists(sample);
                Project project = null;
                repository.Load(new File(new Folder { Name = Path.Combine(AppConfig.SamplesPath, sample) }, sample + Project.FileExtension), RepositoryOptions.Tracked, r => project = (Project)r.Data.DataObject);
                Page home = null;
                repository.Load(project.Files.Single(), RepositoryOptions.Tracked, r => home = (Page)r.Data.DataObject);
                var document = repository.GetOwnerDocument(home);
                var undo = DataTransactions.CreateUndoManager();
                SceneGraph graph;
                try
                {
                    graph = new SceneGraph(document, undo, null);
                }
                catch (InvalidViewDocumentException)
                {
                    Assert.Equal(FixResult.Fixed, new DocumentFixer().Fix(home, new FixReport()).FixResult);
                    graph = new SceneGraph(document, undo, null);
                }
                var editor = SceneEditor.WithUndoSupport(document, home.GetTransactionManager(true), undo, graph, (IViewContext)null);
                Assert.Same(home.DefaultScene, editor.CurrentScene);
            }
            AppConfig.ApplicationSettingsPath = settings;
            Directory.Delete(root, true);
        }
    }
}
