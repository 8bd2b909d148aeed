using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Metadata;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;
using Xunit.Abstractions;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		private readonly ITestOutputHelper _output;

		static ModelTests()
		{
			// As 034's AppInitializer: a DependenciesFactory bound to itself, the converter catalog cleared,
			// then every module registered.
			var factory = new DependenciesFactory();
			factory.Bind<DependenciesFactory>().To(factory);
			DataConverterCatalog.Clear();
			Infragistics.Prototypes.Model.Module.RegisterModule(factory);
			Infragistics.Prototypes.Model.Views.Module.RegisterModule(factory);
			Infragistics.Prototypes.Model.Views.Editors.Module.RegisterModule(factory);
			Infragistics.Prototypes.Model.Flows.Module.RegisterModule(factory);
			Infragistics.Prototypes.IOS.Model.Module.RegisterModule(factory);
		}

		public ModelTests(ITestOutputHelper output)
		{
			_output = output;
		}

		// An empty page as 022's ViewDocumentServices.CreateEmptyPage makes it.
		static Page NewPage()
		{
			return new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { Title = "Initial", KeyFrames = { new KeyFrame() } } } };
		}

		// Runs one gesture in one undo transaction of the editor, as the designer's ExecuteInsideTransaction does.
		static Action<Action> InTransaction(SceneEditor editor)
		{
			return action =>
			{
				using (var transaction = editor.DataUndoManager.BeginTransaction("Edit", editor.TransactionManager))
				{
					action();
					transaction.CommitChanges();
				}
			};
		}

		// A new state on the trigger's Click, then edited, in one transaction: as 022's designer adds it (UpdateInteraction ->
		// AddNew -> AddNewScene, then SetNextEditedScene).
		static Scene AddStateOn(SceneEditor editor, Control trigger, string title = null)
		{
			Scene state = null;
			InTransaction(editor)(() =>
			{
				state = editor.AddNewScene(trigger, Control.ClickEvent, null, null, 0, title);
				editor.Flush();
				editor.SetNextEditedScene(editor.GetTransition(editor.CurrentScene, trigger, Control.ClickEvent), state.KeyFrames[0]);
			});
			return state;
		}

		// A part made from the content (ScreenPartEditor.Create) saved as "Screen Parts/<name>.screenpart" in a memory
		// repository, and an empty page in a scene editor with undo whose host loads parts through that repository.
		static SceneEditor EditorWithAPart(string name, DataObject[] content, out DocRef partRef, out Page page, out RepositoryViewContext viewContext)
		{
			var repository = new MemoryRepositoryServices(null);
			var context = viewContext = new RepositoryViewContext(repository);
			partRef = repository.Create(new Files.File { Name = name + ".screenpart", Content = new DocRef("/work/Demo/Screen Parts/" + name + ".screenpart") }, RepositoryOptions.Detached,
				ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = content }));
			page = NewPage();
			return SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), () => new ViewHost(context, ViewHost.DefaultErrorHandler));
		}

		// An empty page in a scene editor with undo, over a memory repository, holding a List added in its own gesture.
		static SceneEditor EditorWithAList(out List list, out Page page, out RepositoryViewContext viewContext)
		{
			var context = viewContext = new RepositoryViewContext(new MemoryRepositoryServices(null));
			var added = list = new List();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page = NewPage()), DataTransactions.CreateUndoManager(), () => new ViewHost(context, ViewHost.DefaultErrorHandler));
			InTransaction(editor)(() => editor.SceneView.Content.Layers[0].Add(added));
			return editor;
		}

		// The view designer's services over a scene editor, each resolved from its container as ViewDesignerDependencies
		// binds it; what needs WPF or the surface is answered: the metadata peers by the general ViewElementMetadata, the
		// undo services as inside the gesture's transaction, and the scene editor services by their editor and copy-paste editor.
		// exported holds the services so far (a test may add its own); proxy answers any other service type.
		static ViewDesignerServices DesignerServices(SceneEditor editor, out Dictionary<Type, object> exported, out Func<Type, object> proxy)
		{
			var services = new Dictionary<Type, object>();
			Func<IMethodCallMessage, object> answer = null;
			Func<Type, object> make = null;
			make = type => ((RealProxy)Activator.CreateInstance(typeof(ServiceCalls<>).MakeGenericType(type), answer)).GetTransparentProxy();
			answer = call =>
			{
				var type = ((MethodInfo)call.MethodBase).ReturnType;
				object value;
				if (call.MethodName == "GetExportedValue")
					return services.TryGetValue(type, out value) ? value : services[type] = make(type);
				if (call.MethodName == "GetPeer")
					return new ViewElementMetadata((ViewElement)call.Args[0], null);
				return type == typeof(bool) ? (object)(call.MethodName == "get_IsTransactionInProgress") : null;
			};
			exported = services;
			proxy = make;
			var designer = new ViewDesignerServices((IContainerServices)make(typeof(IContainerServices)));
			var treeHelper = new TreeHelper(designer);
			services[typeof(TreeHelper)] = treeHelper;
			services[typeof(TreeServices)] = new TreeServices(designer, treeHelper);
			services[typeof(ControlDesignServices)] = new ControlDesignServices(designer, (IControlDesignPeerFactory)make(typeof(IControlDesignPeerFactory)), null, null, null);
			services[typeof(ExtendedSelectionServices)] = new ExtendedSelectionServices(designer, (ISelectionServices)Activator.CreateInstance(typeof(ISelectionServices).Assembly
				.GetType("Infragistics.Designers.Services.SelectionServices"), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { designer.ModelServices, designer.UndoRedoServices }, null));
			var sceneEditorServices = FormatterServices.GetUninitializedObject(typeof(SceneEditorServices));
			typeof(SceneEditorServices).GetField("_copyPasteEditor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sceneEditorServices, new CopyPasteEditor(editor));
			typeof(SceneEditorServices).GetField("_editor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sceneEditorServices, editor);
			services[typeof(SceneEditorServices)] = sceneEditorServices;
			return designer;
		}

		[Fact]
		public void AddAFlowWithStepsAndConnectors()
		{
			var flow = new Flow();
			var first = new Step { Title = "Start", X = 0, Y = 0, Width = 100, Height = 80 };
			var second = new Step { Title = "Next", X = 300, Y = 0, Width = 100, Height = 80 };
			flow.Items.Add(first);
			flow.Items.Add(second);
			first.ConnectTo(second);
			var xml = DataXmlWriter.SaveToString(flow, new DataXmlWriterSettings());
			_output.WriteLine(xml);
			Assert.True(first.IsConnectedTo(second));
			Assert.Same(second, first.GetNextStep());
			var connector = first.GetConnectorTo(second);
			Assert.False(connector.GetBoundsRect().IsEmpty);
		}

		[Fact]
		public void CreateAProjectSaveItAndLoadItBack()
		{
			var project = Project.CreateProject("1.0");
			new Files.File(project, "Home.screen", new DocRef("Home.screen"), true);
			var xml = DataXmlWriter.SaveToString(project, new DataXmlWriterSettings());
			_output.WriteLine(xml);
			var copy = DataXmlReader.LoadFromString<Project>(xml);
			// Its files are gathered from its folder when it opens; the project file keeps the rest.
			Assert.Equal(project.Id, copy.Id);
			Assert.Empty(copy.Files);
		}

		[Fact]
		public void TheMemoryRepositoryAnswersTheParentProjectFromItsStore()
		{
			// As the Player's loader: the project goes into the memory repository, then the parent of a screen is asked for.
			var repository = new MemoryRepositoryServices(null);
			repository.Create(new Files.File { Name = "Demo.proj", Content = new DocRef("/work/Demo/Demo.proj") }, RepositoryOptions.Detached, Project.CreateProject("1.0"));
			AsyncResult<LoadResult> found = null, missing = null;
			repository.LoadParentProject(new DocRef("/work/Demo/Screens/Home.screen"), result => found = result);
			repository.LoadParentProject(new DocRef("/other/Home.screen"), result => missing = result);
			var project = (Project)found.Data.DataObject;
			Assert.Equal(new DocRef("/work/Demo/Demo.proj"), project.Reference);
			Assert.Equal(project.Reference, project.ProjectFile.Content);
			Assert.True(missing.Is(ServiceError.DocumentDoesNotExist));
		}

		[Fact]
		public void LoadAnOlderFlowAndMigrateIt()
		{
			// A flow saved before versions were written: its steps still name ContentScene, which Flow0To1 renames.
			var old = "<?Infragistics.Models name=\"http://prototypes.infragistics.com/flows/Flow\"?><Flow xmlns=\"http://prototypes.infragistics.com/flows\"><Items><Step Title=\"Start\" ContentScene=\"Pressed\" /></Items></Flow>";
			var flow = DataXmlReader.LoadFromString<Flow>(old, new DataXmlReaderSettings { ForceMigrationCheck = true });
			var step = flow.Items.OfType<Step>().Single();
			Assert.Equal("Start", step.Title);
			Assert.Equal("Pressed", step.ContentState);
			Assert.True(string.IsNullOrEmpty(step.ContentScene));
		}

		[Fact]
		public void AddAStateOnAButtonsClickSetALabelsTextInItAndLoadThePageBack()
		{
			// As 022's designer: an empty page as ViewDocumentServices.CreateEmptyPage makes it, opened in a scene editor with
			// undo (SceneEditorServices.OpenAndValidateDocument); each gesture is one transaction (ExecuteInsideTransaction):
			// a button and a label dropped on the page, a new state on the button's Click (UpdateInteraction -> AddNew ->
			// AddNewScene, then SetNextEditedScene), the label's text set in that state.
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			Func<View, Label> labelIn = view => view.Content.Layers[0].Children.OfType<Label>().Single();
			Action<Action> inTransaction = InTransaction(editor);
			var button = new Button();
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(button);
				editor.SceneView.Content.Layers[0].Add(new Label { Text = "Initial text" });
			});
			var state = AddStateOn(editor, button);
			inTransaction(() => labelIn(editor.SceneView).Text = "Clicked text");
			editor.Dispose();
			var xml = DataXmlWriter.SaveToString(page, new DataXmlWriterSettings());
			_output.WriteLine(xml);

			// Reopened as the designer opens a screen (OpenAndValidateDocument): its scene graph, whose view at each state
			// applies that state's recorded changes, and a scene editor on it, which shows each state's own text.
			var copy = DataXmlReader.LoadFromString<Page>(xml);
			var graph = new SceneGraph(copy);
			Assert.Equal(new[] { "Initial", state.Title }, copy.Scenes.Select(s => s.Title));
			Assert.Same(copy.Scenes[1], graph.GetTransitionsFrom(copy.Scenes[0]).Single(t => t.DataEvent == Control.ClickEvent).TargetScene);
			Assert.Equal(new[] { "Initial text", "Clicked text" }, copy.Scenes.Select(s => labelIn(graph.GetViewAtScene(s)).Text));
			var reopened = SceneEditor.WithUndoSupport(new DataDocument(copy), DataTransactions.CreateUndoManager(), null);
			Assert.Equal("Initial text", labelIn(reopened.SceneView).Text);
			reopened.EditScene(copy.Scenes[1]);
			Assert.Equal("Clicked text", labelIn(reopened.SceneView).Text);
		}

		[Fact]
		public void SetTheDefaultStylePrefixOnAPlainDataObject()
		{
			// As 021's Module builds the flows' renderer: the prefix is set on a new DataObject, then read by the style converter.
			var global = new DataObject();
			Infragistics.Prototypes.Model.Views.StyleConverterSettings.SetDefaultStylePrefix(global, "Flows");
			Assert.Equal("Flows", Infragistics.Prototypes.Model.Views.StyleConverterSettings.GetDefaultStylePrefix(global));
		}

		[Fact]
		public void LockALabelInTheLayersPanelThenUndo()
		{
			// As the layers panel's lock toggle: one transaction (ExecuteInsideTransaction) in which TreeServices.SetLocked has
			// the scene editor lock the label of the edited view and of the page.
			var page = new Page { Content = new Content { Layers = { new Layer { Children = { new Label() } }, new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			var label = editor.SceneView.GetObjects().OfType<Label>().Single();
			using (var transaction = undo.BeginTransaction("Lock", editor.TransactionManager))
			{
				editor.UpdateViewObject(label, l => ControlExtensions.SetLocked(l, true));
				transaction.CommitChanges();
			}

			// The page saved and loaded keeps the label locked; one undo unlocks it.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			Assert.True(ControlExtensions.GetLocked(copy.Content.GetObjects().OfType<Label>().Single()));
			undo.Undo();
			Assert.False(ControlExtensions.GetLocked(label));
			Assert.False(ControlExtensions.GetLocked(page.Content.GetObjects().OfType<Label>().Single()));
		}

		[Fact]
		public void SaveAnIOSSegmentedControlAndLoadItBack()
		{
			// As the toolbox makes it (its LoadDefault: two tabs, each header keyed to its content); the screen saved and loaded.
			var control = new IOS.Model.IOS7.SegmentedControl();
			IOS.Model.IOS7.SegmentedControl.LoadDefault(control);
			var page = new Page { Content = new Content { Layers = { new Layer { Children = { control } }, new AnnotationsLayer() } } };
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var loaded = (IOS.Model.IOS7.SegmentedControl)copy.Content.Layers[0].Children.Single();
			var list = loaded.Models.OfType<IOS.Model.ContainerList>().Single();
			var headers = loaded.Models.OfType<IOS.Model.SegmentedToggle>().Single().Items;
			Assert.Same(list.Items[1], list.GetContainerFor(headers[1]));
		}

		[Fact]
		public void PlaceACustomizedScreenPartReopenTheScreenThenDeleteThePart()
		{
			// As the designer: the part holds its label as its default scene's Add (ScreenPartEditor.Create, as a part made
			// from a selection) and is saved in the repository; the screen's scene editor places an instance in one
			// transaction, whose end applies its template (its host loads the part through the view context); the screen's
			// instance takes the customization in the form SharedPartSceneEditor.InsertOperation writes it.
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			var part = ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "orig" } } });
			var partRef = repository.Create(new Files.File { Name = "Part.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Part.screenpart") }, RepositoryOptions.Detached, part);
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var editor = SceneEditor.WithUndoSupport(page, () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			var placing = editor.DataUndoManager.BeginTransaction("Insert", editor.TransactionManager);
			editor.SceneView.Content.RootLayer.Children.Add(new ScreenPartInstance { TemplateReference = partRef });
			placing.CommitChanges();
			var placed = editor.SceneView.GetObjects().OfType<ScreenPartInstance>().Single();
			var label = placed.Instance.GetObjects().OfType<Label>().Single();
			Assert.Equal("orig", label.Text);
			editor.ToViewObject(placed).Customizations.Add(OperationFactory.Set(placed, label, Label.TextProperty, "custom"));

			// Saved and loaded back, then opened as the Preview opens a screen: its host, then its default scene.
			var pageRef = repository.Create(new Files.File { Name = "Home.screen", Content = new DocRef("/work/Demo/Home.screen") }, RepositoryOptions.Detached, page);
			Page reopened = null;
			repository.Load(pageRef, RepositoryOptions.Detached, result => reopened = (Page)result.Data.DataObject);
			ViewHost.Attach(reopened, viewContext);
			SceneManager.GoTo(reopened.DefaultScene.Id, reopened, false, true);
			var shown = reopened.Content.GetObjects().OfType<ScreenPartInstance>().Single();
			Assert.Equal("custom", shown.Instance.GetObjects().OfType<Label>().Single().Text);

			// The part's file deleted: the designer's ScreenPartInvalidationMonitor has the scene editor reload its instances.
			repository.Delete(partRef);
			editor.InvalidateScreenParts(partRef);
			Assert.Null(placed.Instance);
		}

		[Fact]
		public void DeleteAPartsCustomizedLabelThenReturnToTheScreen()
		{
			// A part placed on a screen with its label customized, as above.
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			var partFile = new Files.File { Name = "Part.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Part.screenpart") };
			var partRef = repository.Create(partFile, RepositoryOptions.Detached, ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "orig" } } }));
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var editor = SceneEditor.WithUndoSupport(page, () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			var placing = editor.DataUndoManager.BeginTransaction("Insert", editor.TransactionManager);
			editor.SceneView.Content.RootLayer.Children.Add(new ScreenPartInstance { TemplateReference = partRef });
			placing.CommitChanges();
			var placed = editor.SceneView.GetObjects().OfType<ScreenPartInstance>().Single();
			var customization = OperationFactory.Set(placed, placed.Instance.GetObjects().OfType<Label>().Single(), Label.TextProperty, "custom");
			editor.ToViewObject(placed).Customizations.Add(customization);

			// The part opened in its own scene editor (an attached load, as the designer opens a document), its label
			// deleted in one transaction and the part saved; back on the screen, ScreenPartInvalidationMonitor has the
			// screen's editor reload its instances.
			ScreenPart opened = null;
			repository.Load(partRef, RepositoryOptions.KeepCurrent, result => opened = (ScreenPart)result.Data.DataObject);
			var partEditor = SceneEditor.WithUndoSupport(opened, () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			var deleting = partEditor.DataUndoManager.BeginTransaction("Delete", partEditor.TransactionManager);
			partEditor.SceneView.Content.RootLayer.Children.Remove(partEditor.SceneView.GetObjects().OfType<Label>().Single());
			deleting.CommitChanges();
			partEditor.Dispose();
			repository.Save(partFile, opened, true, result => Assert.True(result.Succeeded));
			editor.InvalidateScreenParts(partRef);
			Assert.NotNull(placed.Instance);
			Assert.Empty(placed.Instance.GetObjects().OfType<Label>());
			Assert.Same(customization, placed.InvalidCustomizations.Single());
		}

		[Fact]
		public void ChangeAScreenPartPlacedInAnotherStateOfTheScreen()
		{
			// A part placed in a new state of a screen (on a button's Click, as above), that state left, entered again and left.
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			var partFile = new Files.File { Name = "Part.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Part.screenpart") };
			var partRef = repository.Create(partFile, RepositoryOptions.Detached, ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "orig" } } }));
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			Action<Action> inTransaction = InTransaction(editor);
			var button = new Button();
			inTransaction(() => editor.SceneView.Content.Layers[0].Add(button));
			var state = AddStateOn(editor, button);
			inTransaction(() => editor.SceneView.Content.RootLayer.Children.Add(new ScreenPartInstance { TemplateReference = partRef }));
			editor.EditScene(page.Scenes[0]);
			editor.EditScene(state);
			editor.EditScene(page.Scenes[0]);

			// The part saved with another text while the screen's first state is edited; ScreenPartInvalidationMonitor has the
			// editor reload its instances, then the state is entered again.
			ScreenPart opened = null;
			repository.Load(partRef, RepositoryOptions.KeepCurrent, result => opened = (ScreenPart)result.Data.DataObject);
			opened.GetObjects().OfType<Label>().Single().Text = "changed";
			repository.Save(partFile, opened, true, result => Assert.True(result.Succeeded));
			editor.InvalidateScreenParts(partRef);
			editor.EditScene(state);
			Assert.Equal("changed", editor.SceneView.GetObjects().OfType<ScreenPartInstance>().Single().Instance.GetObjects().OfType<Label>().Single().Text);
		}

		// As 022's ViewDocumentServices.ViewContext: a linked document is a detached load from the repository; and as the
		// designer's laid out view (ViewDesignerViewContext) of a screen whose containers all stand at its origin.
		private sealed class RepositoryViewContext : IVisualContext, ITransform
		{
			private readonly IRepositoryServices _repository;
			public RepositoryViewContext(IRepositoryServices repository) { _repository = repository; }
			public Task<DataObject> LoadFile(DocRef reference)
			{
				return _repository.LoadAsync(reference, RepositoryOptions.Detached).ContinueWith(r => r.Status == TaskStatus.RanToCompletion ? r.Result.DataObject : null, TaskContinuationOptions.ExecuteSynchronously);
			}
			public void OpenUrl(Uri url) { throw new NotSupportedException(); }
			public System.Windows.Rect GetBounds(ViewElement element, ViewElement relativeTo) { var bounds = Infragistics.Prototypes.Model.Design.BoundsHelper.GetBounds(element); return new System.Windows.Rect(bounds.Left, bounds.Top, bounds.Width, bounds.Height); }
			public System.Windows.Point GetPosition(ViewElement element, ViewElement relativeTo) { var bounds = GetBounds(element, relativeTo); return new System.Windows.Point(bounds.X, bounds.Y); }
			public ITransform GetTransform(ViewElement from, ViewElement to) { return this; }
			public System.Windows.Point Transform(System.Windows.Point point) { return point; }
			public void UpdateLayout() { throw new NotSupportedException(); }
		}
	}
}
