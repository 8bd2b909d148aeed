/*
 * Builds designer services with a template editor over a scene editor and checks that a List's
 * items follow its template through undo and redo. TemplateEditorOver starts from DesignerServices
 * and uses reflection to put stubs into private fields of the services and the layer manager. It
 * fills the exported map with root-container adapters, a profile stub and the editing services.
 * The test enters the List's template, adds and edits a label in separate transactions and leaves
 * the editor. It then compares the document's template with every item after each undo and redo.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Metadata;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		// DesignerServices with the template editor as ViewDesignerDependencies binds it (TemplateEditorServices,
		// ContainerEditServices, the Layer and Template root containers); the canvas's contents reach the layer manager as
		// the model services add them, each shown by an empty view; the peers answer only the metadata; no surface loads.
		static ViewDesignerServices TemplateEditorOver(SceneEditor editor)
		{
			var services = DesignerServices(editor, out var exported, out _);
			// set writes a private instance field of the DesignerServices base on this object;
			// root calls a private ModelLayerManager method with one content argument.
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			Action<string, object> set = (field, value) => typeof(Infragistics.Prototypes.Documents.DesignerServices).GetField(field, flags).SetValue(services, value);
			Action<string, object> root = (method, content) => typeof(ModelLayerManager).GetMethod(method, flags).Invoke(services.LayerManager, new[] { content });
			set("_modelServices", new ServiceCalls<IModelServices>(call =>
			{
				// AddAsModelRoot loads its first argument as a content root in the layer manager;
				// any other call whose name ends in ModelRoot unloads it.
				if (call.MethodName.EndsWith("ModelRoot"))
					root(call.MethodName == "AddAsModelRoot" ? "LoadContentRoot" : "UnloadContentRoot", call.Args[0]);
				// The stub returns null for every call, including the root calls.
				return null;
			}).Services);
			set("_modelViewServices", new ServiceCalls<IModelViewServices>(call => call.MethodName == "GetViewFor" ? new System.Windows.FrameworkElement() : null).Services);
			set("_controlDesignServices", new ControlDesignServices(services, new ServiceCalls<IControlDesignPeerFactory>(call =>
				((MethodInfo)call.MethodBase).ReturnType == typeof(IDesignMetadata) ? new ViewElementMetadata((ViewElement)call.Args[0], null) : null).Services, null, null, null));
			// An uninitialized ViewDesignSurface has had no constructor run, so Surface is not
			// null but nothing is loaded behind it.
			typeof(ViewDesignerServices).GetProperty("Surface").SetValue(services, FormatterServices.GetUninitializedObject(typeof(ViewDesignSurface)));
			// The screen's content becomes a root before any template edit, as the model services
			// would add it.
			root("LoadContentRoot", editor.SceneView.Content);
			// Layers and Templates each adapt to their own IRootContainer; the registry is frozen
			// before the AdapterService wraps it.
			var adapters = new AdapterRegistry();
			adapters.Adapt<Layer>().To<IRootContainer>().With(layer => new LayerRootContainer(layer, services));
			adapters.Adapt<Template>().To<IRootContainer>().With(template => new TemplateEditorRootContainer(template, services));
			exported[typeof(AdapterService)] = new AdapterService((AdapterRegistry)adapters.Freeze());
			// Each profile call gets a new Profile.
			exported[typeof(IProfileServices)] = new ServiceCalls<IProfileServices>(call => new Profile()).Services;
			exported[typeof(InteractiveOperationsServices)] = new InteractiveOperationsServices(services);
			exported[typeof(TemplateEditorServices)] = new TemplateEditorServices(services);
			exported[typeof(ContainerEditServices)] = new ContainerEditServices(services, new EditingContainerPolicy(new ScrollableContainerEditPolicy()));
			return services;
		}

		[Fact]
		public void EditAListsTemplateInTheTemplateEditorLeaveItThenUndo()
		{
			// A List with two items on a screen; its Edit-template action (TemplateEditorServices.EditTemplate); a label
			// dropped into the template and its text edited, each in its gesture's transaction; the editor left.
			var editor = EditorWithAList(out var list, out var page, out _);
			// Each item is created from the List's template in its own transaction, ahead of the
			// edits that are undone later.
			for (int i = 0; i < 2; i++)
				InTransaction(editor)(() => list.Items.Add((ListItem)list.CreateTemplatedItem()));
			var services = TemplateEditorOver(editor);
			// The test relies on entering the template making the template's container the
			// CurrentContainer.
			services.TemplateEditorServices.EditTemplate((ITemplatedItemsControl)list);
			var label = new Label { Text = "T1" };
			// Adding the label and changing its text are separate transactions, so each undo
			// reverts one of them.
			InTransaction(editor)(() => services.ContainerEditServices.CurrentContainer.Children.Add(label));
			InTransaction(editor)(() => label.Text = "T2");
			// The template editor is left before any check, so the items must show the template
			// after leaving.
			services.TemplateEditorServices.ExitTemplateEdit();

			// Every item on the canvas shows what the document's template holds, after leaving and after each undo and redo.
			Action<string> shows = text =>
			{
				// The template's label texts are read through the page, that is, from the document
				// itself.
				Assert.Equal(text, string.Concat(page.GetObjects().OfType<List>().Single().Template.GetObjects().OfType<Label>().Select(l => l.Text)));
				// Each item's instance must hold the same label texts as the template.
				Assert.All(list.Items, item => Assert.Equal(text, string.Concat(((SharedPart)item.Content).Instance.GetObjects().OfType<Label>().Select(l => l.Text))));
			};
			shows("T2");
			// Trace: the first undo reverts the text to "T1". The second removes the label, so the
			// concatenation is "". The redos give "T1" and then "T2". The item additions lie below
			// these steps and are never undone.
			var steps = new Action[] { editor.DataUndoManager.Undo, editor.DataUndoManager.Undo, editor.DataUndoManager.Redo, editor.DataUndoManager.Redo };
			var texts = new[] { "T1", "", "T1", "T2" };
			for (int i = 0; i < steps.Length; i++)
			{
				steps[i]();
				shows(texts[i]);
			}
		}
	}
}
