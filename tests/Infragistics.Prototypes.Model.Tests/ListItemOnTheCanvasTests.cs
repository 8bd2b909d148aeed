using System;
using System.Linq;
using System.Reflection;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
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
			var viewContext = new RepositoryViewContext(new MemoryRepositoryServices(null));
			var editor = SceneEditor.WithUndoSupport(new DataDocument(NewPage()), DataTransactions.CreateUndoManager(), () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			var list = new List();
			InTransaction(editor)(() => editor.SceneView.Content.Layers[0].Add(list));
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

		// DesignerServices with what the canvas adds: the feature set as the activation module picks it, the screen's content in the layer manager, the
		// View document's adapters (ViewDesignerDependencies through DocumentDesignerDependencies), the composite controls and
		// the container edit stack over the active layer.
		static ViewDesignerServices CanvasServices(SceneEditor editor)
		{
			var services = DesignerServices(editor, out var exported, out _);
			var factory = new DependenciesFactory();
			var keys = new FileInstallationKeyStorageVersion2(new SimpleFileLicenseStore(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db")));
			var licenses = new LicenseManager(new DateTimeTimeService(), new LicensingVersionDetector(new System.Collections.Generic.List<IInstallationKeyReader>(), keys, keys), null, new NullLog(), null);
			licenses.Initialize(new Version(5, 0));
			factory.Bind<ILicenseManager>().To(licenses);
			Activation.Module.RegisterModule(factory);
			var sceneEditorServices = services.SceneEditorServices;
			typeof(SceneEditorServices).GetField("_editor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sceneEditorServices, editor);
			typeof(SceneEditorServices).GetField("_compositeControlEditor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sceneEditorServices, new CompositeControlEditor(editor));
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
			return services;
		}
	}
}
