using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DeleteCutAndDuplicateInsideAPlacedScreenPartChangeNothing()
		{
			// A part "Cart" (a label and a button) placed twice on a screen, as in EditTheLabelInsideOnePlacedScreenPartInstance.
			var editor = EditorWithAPart("Cart", new DataObject[] { new Label { Text = "3 items" }, new Button { Text = "Checkout" } }, out var partRef, out var page, out _);
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});

			var services = DesignerServices(editor, out _, out var proxy);
			var clipboard = new ViewClipboardServices(services, null, (INativeClipboardServices)proxy(typeof(INativeClipboardServices)));

			// The right part's button selected, as after entering the part and clicking it (ContainerEditTask); then Delete as
			// KeyboardInputTask runs it, Cut and Duplicate, each in its gesture's transaction: each is refused. (Paste and the
			// toolbox drop read the design surface, which doesn't load under Mono.)
			var button = editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last().Instance.GetObjects().OfType<Button>().Single();
			services.SelectionServices.SelectOnly(button);
			inTransaction(services.DeleteSelectedElements);
			inTransaction(clipboard.Cut);
			inTransaction(() => Assert.Empty(clipboard.Duplicate()));
			Assert.Equal(new DataObject[] { button }, services.SelectionServices.Selection);
			Assert.All(editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>(), instance => Assert.Single(instance.Instance.GetObjects().OfType<Button>()));
			Assert.All(page.GetObjects().OfType<ScreenPartInstance>(), instance => Assert.Empty(instance.Customizations));
		}

		[Fact]
		public void NudgeAndResizeInsideAPlacedScreenPartInTheFirstAndALaterState()
		{
			// "Cart" (its label at 10,10) in a local repository, whose detached loads (the designer's view context loads parts so)
			// have no transaction manager, placed twice beside a button "Go" on a screen opened as the designer opens one; the
			// right part's label nudged right with the arrow key, then resized by its top-left handle (as the resize peer sets its
			// bounds), each in its gesture's transaction, undone and redone twice, in the first state and in a state "Busy" added
			// on Go's Click; then all undone and redone, saved, reopened and played.
			var cartLabel = new Label { Text = "3 items" };
			cartLabel.SetBounds(Bounds.Create(10, 10, 80, 20));
			Infragistics.UX.Portable.Module.Configure();
			var documentTypes = new DocumentTypeServices();
			var repository = new LocalRepositoryServices(Path.GetTempPath(), documentTypes, new AutoRecoverServices(new EventAggregator(), documentTypes, Path.GetTempPath()), null, false);
			var partRef = repository.Create(new Files.File { Name = "Cart.screenpart" }, RepositoryOptions.Tracked, ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { cartLabel, new Button { Text = "Checkout" } } }));
			var viewContext = new RepositoryViewContext(repository);
			var page = NewPage();
			Func<Page, SceneEditor> open = view =>
			{
				var document = new DataDocument(view);
				var undo = DataTransactions.CreateUndoManager();
				return SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			};
			var editor = open(page);
			var go = new Button { Text = "Go" };
			InTransaction(editor)(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(go);
			});
			Func<View, int, Label> label = (view, i) => view.Content.GetObjects().OfType<ScreenPartInstance>().ElementAt(i).Instance.GetObjects().OfType<Label>().Single();
			var start = label(editor.SceneView, 1).GetBounds();
			var services = DesignerServices(editor, out var exported, out _);
			exported[typeof(IViewportServices)] = new ServiceCalls<IViewportServices>(call => new System.Windows.Rect(-1000, -1000, 3000, 3000)).Services;
			Action<Bounds> nudgeAndResize = b =>
			{
				// The canvas shows each bounds, and so do the document's Moves and Resizes: the part's in the first state, the key
				// frame's in Busy (without them, the part's bounds).
				Action<Bounds> holds = bounds =>
				{
					var operations = page.GetObjects().OfType<ScreenPartInstance>().Last().Customizations.Concat(editor.CurrentKeyFrame.Operations).ToList();
					var to = b.MoveTo(operations.OfType<Move>().Select(m => m.To.Value).DefaultIfEmpty(start.Location).Last()).ResizeTo(operations.OfType<Resize>().Select(r => r.To).DefaultIfEmpty(start.Size).Last());
					Assert.Equal(new[] { bounds, bounds, start }, new[] { label(editor.SceneView, 1).GetBounds(), to, label(editor.SceneView, 0).GetBounds() });
				};
				// The label in the canvas's tree, as once loaded, in a wide viewport (the nudge reads both; WPF doesn't run here).
				var models = (Dictionary<DataObject, DataObjectTreeNode>)typeof(DataObjectTree).GetField("_models", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(services.Tree);
				models[label(editor.SceneView, 1)] = new DataObjectTreeNode(null, label(editor.SceneView, 1), new ServiceCalls<IDataObjectBoundsResolver>(call => new System.Windows.Rect()).Services);
				services.SelectionServices.SelectOnly(label(editor.SceneView, 1));
				InTransaction(editor)(() => services.MoveRight(new HashSet<DataObject>(services.SelectionServices.Selection), true));
				InTransaction(editor)(() => new ViewElementDesignPeer(label(editor.SceneView, 1)).Resize(b.Move(1, 0), b.ResizeBy(-4, -3, 5, 3), InteractiveOperation.ResizeTopLeft));
				holds(b.ResizeBy(-4, -3, 5, 3));
				editor.DataUndoManager.Undo();
				holds(b.Move(1, 0));
				editor.DataUndoManager.Undo();
				holds(b);
				editor.DataUndoManager.Redo();
				holds(b.Move(1, 0));
				editor.DataUndoManager.Redo();
				holds(b.ResizeBy(-4, -3, 5, 3));
			};
			nudgeAndResize(start);
			AddStateOn(editor, go, "Busy");
			nudgeAndResize(start.ResizeBy(-4, -3, 5, 3));
			while (editor.DataUndoManager.CanUndo) editor.DataUndoManager.Undo();
			while (editor.DataUndoManager.CanRedo) editor.DataUndoManager.Redo();
			Assert.Equal(start.ResizeBy(-8, -6, 10, 6), label(editor.SceneView, 1).GetBounds());

			// Saved, reopened in Busy and played into Busy: the right part's label where it was left, the left one's unchanged.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var reopened = open(copy);
			reopened.EditScene(copy.Scenes[1]);
			var played = copy.Clone(true);
			ViewHost.Attach(played, viewContext);
			SceneManager.GoTo(played.Scenes[1].Id, played, false, true);
			Assert.All(new[] { reopened.SceneView, played }, view => Assert.Equal(new[] { start, start.ResizeBy(-8, -6, 10, 6) }, new[] { label(view, 0).GetBounds(), label(view, 1).GetBounds() }));
		}
	}
}
