using System;
using System.Linq;
using System.Reflection;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.UX.Logging;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void SelectEnterAndEditAListItemsLabelOnTheCanvasThenUndo()
		{
			// A List on a screen with three items as ListCellManager.CreateItem makes them (each its own label), one gesture each.
			var editor = EditorWithAList(out var list, out _, out _);
			foreach (var text in new[] { "One", "Two", "Three" })
				InTransaction(editor)(() =>
				{
					var part = new SharedPart();
					part.Customizations.Add(OperationFactory.Add(part, ((IContainer)list.Template.Content).Children, new Label { Text = text }, null));
					list.Items.Add(new ListItem { Content = part });
				});
			var services = CanvasServices(editor);
			var item = list.Items[1];
			var content = (SharedPart)item.Content;
			SceneEditor.BeforeRenderingControl(content);
			content.ApplyTemplate(false);
			Func<Label> label = () => content.Instance.GetObjects().OfType<Label>().Single();

			// A click finds the item's label not selectable outside its item; a double-click on the item (ContainerEditTask: the
			// item is sub-selectable in a selectable List and has a root container) enters it, where the label is selectable.
			Assert.False(services.IsSelectable(label()));
			Assert.True(services.IsSubSelectable(item) && services.IsSelectable(list));
			var root = services.AdapterService.Get<IRootContainer>(item);
			Assert.IsType<ListItemRootContainer>(root);
			Assert.Same(label().ParentElement, root.Container);
			services.ContainerEditServices.EditContainer(item, ContainerEditSource.UserInteractive);
			Assert.Same(item, services.ContainerEditServices.EditingObject);
			Assert.True(services.IsSelectable(label()));

			// Edited in place as LabelEditor writes it, then undone.
			InTransaction(editor)(() =>
			{
				label().Text = "Dummy";
				label().Text = "Edited";
			});
			Assert.Equal("Edited", label().Text);
			editor.DataUndoManager.Undo();
			Assert.Equal("Two", label().Text);
		}

		[Fact]
		public void EditAListItemsLabelInsideAPlacedScreenPartInTwoStatesThenUndo()
		{
			// A part holding a List with two items (each its own label, as ListCellManager.CreateItem makes them) placed twice
			// beside a button "Go"; the Player's view of a state, and what an edit must leave alone: the part file, the first placement.
			var list = new List();
			foreach (var text in new[] { "One", "Two" })
			{
				var part = new SharedPart();
				part.Customizations.Add(OperationFactory.Add(part, ((IContainer)list.Template.Content).Children, new Label { Text = text }, null));
				list.Items.Add(new ListItem { Content = part });
			}
			var editor = EditorWithAPart("Cart", new DataObject[] { list }, out var partRef, out var page, out var viewContext);
			var go = new Button();
			InTransaction(editor)(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(go);
			});
			Func<ViewElement, string> shown = view => string.Join(",", view.GetObjects().OfType<ScreenPartInstance>().SelectMany(i => i.Instance.GetObjects().OfType<SharedPart>())
				.Select(p => p.Instance.GetObjects().OfType<Label>().Single().Text));
			Func<Page, int, string> played = (p, state) =>
			{
				var preview = p.Clone(true);
				ViewHost.Attach(preview, viewContext);
				SceneManager.GoTo(preview.Scenes[state].Id, preview, false, true);
				return shown(preview.Content);
			};
			Func<string> untouched = () => DataXmlWriter.SaveToString(viewContext.LoadFile(partRef).Result, new DataXmlWriterSettings())
				+ DataXmlWriter.SaveToString(page.GetObjects().OfType<ScreenPartInstance>().First(), new DataXmlWriterSettings());
			var before = untouched();
			var services = CanvasServices(editor);

			// In the first state, then in a state "Paid" on Go's Click: the second placement entered, then its second item
			// (ContainerEditTask's double-clicks), the item's label edited in place as LabelEditor writes it; the canvas shows
			// what the Player shows, after undo (which undoes the edit, not the placement) and redo too.
			Action<string, string> edit = (text, was) =>
			{
				var placed = editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last();
				var item = placed.Instance.GetObjects().OfType<List>().Single().Items[1];
				services.ContainerEditServices.EditContainer(placed, ContainerEditSource.UserInteractive);
				services.ContainerEditServices.EditContainer(item, ContainerEditSource.UserInteractive);
				Assert.Same(item, services.ContainerEditServices.EditingObject);
				var label = ((SharedPart)item.Content).Instance.GetObjects().OfType<Label>().Single();
				InTransaction(editor)(() =>
				{
					label.Text = "Dummy";
					label.Text = text;
				});
				var state = page.Scenes.IndexOf(editor.CurrentScene);
				Action<string> holds = expected =>
				{
					Assert.Equal("One,Two,One," + expected, shown(editor.SceneView));
					Assert.Equal(shown(editor.SceneView), played(page, state));
					Assert.Equal(before, untouched());
				};
				holds(text);
				editor.DataUndoManager.Undo();
				holds(was);
				editor.DataUndoManager.Redo();
				holds(text);
			};
			edit("Edited", "Two");
			AddStateOn(editor, go, "Paid");
			edit("Paid", "Edited");

			// Saved, reopened as SceneEditorServices.OpenAndValidateDocument opens it, and played.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			Assert.Equal(new[] { "One,Two,One,Edited", "One,Two,One,Edited" }, new[] { shown(reopened.SceneView), played(copy, 0) });
			reopened.EditScene(copy.Scenes[1]);
			Assert.Equal(new[] { "One,Two,One,Paid", "One,Two,One,Paid" }, new[] { shown(reopened.SceneView), played(copy, 1) });
		}

		// DesignerServices with what the canvas adds: the feature set as the activation module picks it, the screen's content in the layer manager, the
		// View document's adapters (ViewDesignerDependencies through DocumentDesignerDependencies), the composite controls,
		// the container edit stack over the active layer and the profile (entering a placed part reads its tips flag).
		static ViewDesignerServices CanvasServices(SceneEditor editor)
		{
			var services = DesignerServices(editor, out var exported, out _);
			var factory = new DependenciesFactory();
			var keys = new FileInstallationKeyStorageVersion2(new SimpleFileLicenseStore(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db")));
			var licenses = new LicenseManager(new DateTimeTimeService(), new LicensingVersionDetector(new System.Collections.Generic.List<IInstallationKeyReader>(), keys, keys), null, new NullLog(), null);
			licenses.Initialize(new Version(5, 0));
			factory.Bind<ILicenseManager>().To(licenses);
			Activation.Module.RegisterModule(factory);
			typeof(SceneEditorServices).GetField("_compositeControlEditor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(services.SceneEditorServices, new CompositeControlEditor(editor));
			services.LayerManager.RootContents.Add(editor.SceneView.Content);
			factory.Bind<DependenciesFactory>().To(factory);
			factory.Bind<ViewDesignerServices>().To(services);
			new ViewDesignerDependencies().RegisterControlDesignServices(factory);
			var registry = new AdapterRegistry(factory, false);
			factory.Bind<DocumentDesignerDependencies>().To(f => new DocumentDesignerDependencies(DocumentType.View, f, registry)).AsSingleton();
			factory.Get<DocumentDesignerDependencies>();
			exported[typeof(AdapterService)] = new AdapterService(registry);
			exported[typeof(CompositeControlsServices)] = new CompositeControlsServices(services);
			exported[typeof(ContainerEditServices)] = new ContainerEditServices(services, new EditingContainerPolicy(new ScrollableContainerEditPolicy()));
			exported[typeof(IProfileServices)] = new ServiceCalls<IProfileServices>(call => new Profile()).Services;
			return services;
		}
	}
}
