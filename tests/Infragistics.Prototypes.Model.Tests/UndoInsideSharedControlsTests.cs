/*
 * Exercises undo and redo of edits made inside shared controls: a placed screen part instance, and
 * a list item that is a SharedPart on a reopened page. Each test makes its changes through
 * InTransaction, so that each step is one undoable unit. It then checks the shown text, and the
 * stored customizations or page, after the change, after Undo and after Redo.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void ResetAnEditedPlacedScreenPartThenUndoAndRedo()
		{
			// The part placed twice and the second instance's label edited in place, as in EditTheLabelInsideOnePlacedScreenPartInstance;
			// then that instance reset as SceneEditorServices.ResetToSource does, undone and redone.
			var editor = EditorWithAPart("Cart", new DataObject[] { new Label { Text = "3 items" } }, out var partRef, out var page, out _);
			// Each call of this runner is one editor transaction, so the single Undo below
			// reverses only the last step, the reset with its bounds change.
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});
			// right() is looked up afresh at each use rather than held, so every step acts on what
			// the scene holds then; Last picks the second of the two instances.
			Func<ScreenPartInstance> right = () => editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last();
			// Editing the label inside the second instance records one customization on it, the
			// one holds expects back after Undo.
			inTransaction(() => right().Instance.GetObjects().OfType<Label>().Single().Text = "7 items");
			inTransaction(() =>
			{
				editor.ResetTemplate(right());
				var bounds = BoundsHelper.GetBounds(right());
				// Left and Top are kept, but the bounds become auto-size with zero width and
				// height, in the same transaction as the reset.
				BoundsHelper.SetBounds(right(), Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
			});
			Action<string, int> holds = (text, customizations) =>
			{
				// Customizations are read from the page itself and the text through the editor's
				// scene view, so both the stored model and the shown instance are checked.
				Assert.Equal(customizations, page.GetObjects().OfType<ScreenPartInstance>().Last().Customizations.Count);
				Assert.Equal(text, right().Instance.GetObjects().OfType<Label>().Single().Text);
			};
			holds("3 items", 0);
			editor.DataUndoManager.Undo();
			holds("7 items", 1);
			editor.DataUndoManager.Redo();
			holds("3 items", 0);
		}

		[Fact]
		public void EditTheLabelOfAListItemOfAReopenedScreenThenUndoAndRedo()
		{
			// A List placed with an item as ListCellManager.CreateItem makes one (its label added by the item's own customization);
			// the screen saved and opened as SceneEditorServices.OpenAndValidateDocument opens it, the item rendered as
			// CoreBindings.PreInitializeSharedControl renders it, and its label edited in place, undone and redone.
			var list = new List();
			var item = new SharedPart();
			// The item's label comes only from its own customization, an Add into the List
			// template content's children, so the label is not stored as a plain child.
			item.Customizations.Add(OperationFactory.Add(item, ((IContainer)list.Template.Content).Children, new Label { Text = "Own" }, null));
			list.Items.Add(new ListItem { Content = item });
			var page = NewPage();
			var viewContext = new RepositoryViewContext(new MemoryRepositoryServices(null));
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			InTransaction(editor)(() => editor.SceneView.Content.Layers[0].Add(list));
			editor.Dispose();
			// The page goes through XML once, so the reopened editor starts from a freshly loaded
			// page rather than the objects built above.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			// Document transactions, undo manager and scene graph share one document and
			// viewContext, so undo here reverses edits made through reopened.
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			var shown = (SharedPart)reopened.SceneView.Content.Layers[0].Children.OfType<List>().Single().Items[0].Content;
			SceneEditor.BeforeRenderingControl(shown);
			// shown.Instance is read only after these two calls, which prepare and template the
			// item as it would be rendered.
			shown.ApplyTemplate(false);
			InTransaction(reopened)(() => shown.Instance.GetObjects().OfType<Label>().Single().Text = "E1");
			Action<string> holds = text =>
			{
				// Single on copy needs the loaded page to hold exactly one Label, so the edit must
				// be written into the item's customization, not into a second label.
				Assert.Equal(text, copy.GetObjects().OfType<Label>().Single().Text);
				Assert.Equal(text, shown.Instance.GetObjects().OfType<Label>().Single().Text);
			};
			holds("E1");
			undo.Undo();
			holds("Own");
			undo.Redo();
			holds("E1");
		}
	}
}
