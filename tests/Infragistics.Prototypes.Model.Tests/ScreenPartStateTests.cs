/*
 * Tests screen part instances whose state is set per screen state. The first test builds a part
 * whose second state changes its label. It places two instances on a screen, sets the second one
 * to that state in the start state and the first one in a new screen state. It then checks what
 * each instance shows across undo, redo, scene switching, save and reload, and playback. The
 * second test saves such a screen, deletes the part's file, and checks that reopening flags
 * exactly the state-setting operation as invalid.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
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
		[Fact]
		public void SetAScreenPartInstanceToAnotherStateOfItsPart()
		{
			// As the designer, each gesture one transaction: the part "Banner" gets a state "Expanded" on its label's Click in
			// its own scene editor, where the label says otherwise; the part saved, two instances are placed on a screen, the
			// second set to "Expanded" (the state picker's SetScreenPartState), then the first in a new state of the screen.
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			// Each call is its own committed transaction on that editor's undo manager, so one
			// Undo reverts exactly one call.
			Action<SceneEditor, Action> inTransaction = (editor, action) =>
			{
				using (var transaction = editor.DataUndoManager.BeginTransaction("Edit", editor.TransactionManager))
				{
					action();
					transaction.CommitChanges();
				}
			};
			var part = ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "Banner closed" } } });
			var partEditor = SceneEditor.WithUndoSupport(part);
			var banner = partEditor.SceneView.GetObjects().OfType<Label>().Single();
			Scene expanded = null;
			inTransaction(partEditor, () =>
			{
				// Flush runs before GetTransition reads the new Click transition back.
				// SetNextEditedScene then moves editing to Expanded's key frame, so the next text
				// change belongs to that state only.
				expanded = partEditor.AddNewScene(banner, Control.ClickEvent, null, null, 0, "Expanded");
				partEditor.Flush();
				partEditor.SetNextEditedScene(partEditor.GetTransition(partEditor.CurrentScene, banner, Control.ClickEvent), expanded.KeyFrames[0]);
			});
			inTransaction(partEditor, () => partEditor.SceneView.GetObjects().OfType<Label>().Single().Text = "Banner expanded");
			partEditor.Dispose();
			// The part is stored under its DocRef once its editor is disposed. Instances point at
			// it through partRef.
			var partRef = repository.Create(new Files.File { Name = "Banner.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Banner.screenpart") }, RepositoryOptions.Detached, part);

			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			// The screen editor builds ViewHosts over the repository view context, which lets its
			// instances resolve partRef.
			var screenEditor = SceneEditor.WithUndoSupport(page, () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			// Gives, for each placed instance in order, the text of the label in its resolved
			// part.
			Func<View, string[]> shown = view => view.Content.GetObjects().OfType<ScreenPartInstance>().Select(i => i.Instance.GetObjects().OfType<Label>().Single().Text).ToArray();
			Func<int, ScreenPartInstance> placed = index => screenEditor.SceneView.GetObjects().OfType<ScreenPartInstance>().ElementAt(index);
			var button = new Button();
			inTransaction(screenEditor, () =>
			{
				screenEditor.SceneView.Content.Layers[0].Add(button);
				screenEditor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				screenEditor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});
			// This is set in the start state, on the second instance.
			inTransaction(screenEditor, () => screenEditor.SetSharedControlState(placed(1), expanded.Id));
			Scene open = null;
			inTransaction(screenEditor, () =>
			{
				open = screenEditor.AddNewScene(button, Control.ClickEvent, null, null, 0, "BannerOpen");
				screenEditor.Flush();
				screenEditor.SetNextEditedScene(screenEditor.GetTransition(screenEditor.CurrentScene, button, Control.ClickEvent), open.KeyFrames[0]);
			});
			// This is set in BannerOpen, on the first instance, so both show expanded. Undo
			// reverts only this call: the first instance reads closed while the second keeps the
			// start-state setting.
			inTransaction(screenEditor, () => screenEditor.SetSharedControlState(placed(0), expanded.Id));
			Assert.Equal(new[] { "Banner expanded", "Banner expanded" }, shown(screenEditor.SceneView));
			screenEditor.DataUndoManager.Undo();
			Assert.Equal(new[] { "Banner closed", "Banner expanded" }, shown(screenEditor.SceneView));
			screenEditor.DataUndoManager.Redo();
			Assert.Equal(new[] { "Banner expanded", "Banner expanded" }, shown(screenEditor.SceneView));
			// Back in the start state, only the second instance is expanded. The setting made in
			// BannerOpen stays in BannerOpen.
			screenEditor.EditScene(page.Scenes[0]);
			Assert.Equal(new[] { "Banner closed", "Banner expanded" }, shown(screenEditor.SceneView));

			// Saved and loaded back, then opened in a scene editor, and played as the Preview plays it: a clone on its host,
			// its default scene, then the new state.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			// The reopened editor gets its own transaction manager, undo manager and scene graph
			// over the same view context, so instances resolve through the same repository.
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			Assert.Equal(new[] { "Banner closed", "Banner expanded" }, shown(reopened.SceneView));
			reopened.EditScene(copy.Scenes[1]);
			Assert.Equal(new[] { "Banner expanded", "Banner expanded" }, shown(reopened.SceneView));
			// Playback runs on a clone attached to its own host, so the loaded copy is left as it
			// is.
			var played = copy.Clone(true);
			ViewHost.Attach(played, viewContext);
			SceneManager.GoTo(played.DefaultScene.Id, played, false, true);
			Assert.Equal(new[] { "Banner closed", "Banner expanded" }, shown(played));
			// Each played scene must show what the reopened editor showed for that state.
			SceneManager.GoTo(played.Scenes[1].Id, played, false, true);
			Assert.Equal(new[] { "Banner expanded", "Banner expanded" }, shown(played));
		}

		[Fact]
		public void OpenAScreenWhosePartWasDeleted()
		{
			// A part placed on a screen and set to its first state in a new state of the screen (as above); the screen saved,
			// the part's file deleted, then the screen opened as SceneEditorServices.OpenAndValidateDocument opens it.
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			var part = ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "Banner closed" } } });
			var partRef = repository.Create(new Files.File { Name = "Banner.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Banner.screenpart") }, RepositoryOptions.Detached, part);
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			// The editor resolves the instance through a ViewHost over the repository context.
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			Action<Action> inTransaction = InTransaction(editor);
			var button = new Button();
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(button);
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});
			AddStateOn(editor, button);
			inTransaction(() => editor.SetSharedControlState(editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Single(), part.DefaultScene.Id));
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			// The part is deleted only after the screen was saved, so the copy still refers to it.
			repository.Delete(partRef);

			var document = new DataDocument(copy);
			var reopenedUndo = DataTransactions.CreateUndoManager();
			var graph = new SceneGraph(document, reopenedUndo, viewContext);
			SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), reopenedUndo, graph, viewContext);
			// Exactly one invalid operation is expected: the second scene's only operation, which
			// set the instance's state. The start state's Add operations are not flagged.
			Assert.Same(copy.Scenes[1].KeyFrames[0].Operations.Single(), graph.GetInvalidOperations().Single());
		}
	}
}
