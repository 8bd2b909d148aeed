using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void EditTheTemplateLabelInAListItemThenUndoAndRedoOverAndOverAlsoReopened()
		{
			// A List with two items as ListCellManager.CreateItem makes them (each its own "Sample Content" label), then a label
			// added to the List's template and the items applied again, as the template editor's end does.
			var editor = EditorWithAList(out var list, out var page, out var viewContext);
			for (int i = 0; i < 2; i++)
				InTransaction(editor)(() =>
				{
					var item = new SharedPart();
					item.Customizations.Add(OperationFactory.Add(item, ((IContainer)list.Template.Content).Children, new Label { Text = "Sample Content" }, null));
					list.Items.Add(new ListItem { Content = item });
				});
			InTransaction(editor)(() => ((IContainer)list.Template.Content).Children.Add(new Label { Text = "T" }));
			Templates.ApplyTemplates(list, true);
			var saved = DataXmlWriter.SaveToString(page, new DataXmlWriterSettings());

			// In the second item the template's label edited in place as LabelEditor writes it, undone and redone over and
			// over; then the same on the screen reopened as SceneEditorServices.OpenAndValidateDocument opens it.
			Action<SceneEditor> editUndoRedo = e =>
			{
				var shown = (SharedPart)e.SceneView.Content.Layers[0].Children.OfType<List>().Single().Items[1].Content;
				SceneEditor.BeforeRenderingControl(shown);
				shown.ApplyTemplate(false);
				Action<string> edit = text => InTransaction(e)(() =>
				{
					var label = shown.Instance.GetObjects().OfType<Label>().First();
					label.Text = "Dummy";
					label.Text = text;
				});
				var steps = new Action[] { () => edit("E1"), e.DataUndoManager.Undo, e.DataUndoManager.Redo, e.DataUndoManager.Undo, e.DataUndoManager.Redo,
					() => edit("E2"), e.DataUndoManager.Undo, e.DataUndoManager.Undo, e.DataUndoManager.Redo, e.DataUndoManager.Redo };
				var texts = new[] { "E1", "T", "E1", "T", "E1", "E2", "E1", "T", "E1", "E2" };
				for (int i = 0; i < steps.Length; i++)
				{
					steps[i]();
					Assert.Equal(new[] { texts[i], "Sample Content" }, shown.Instance.GetObjects().OfType<Label>().Select(l => l.Text));
				}
			};
			editUndoRedo(editor);
			var document = new DataDocument(DataXmlReader.LoadFromString<Page>(saved));
			var undo = DataTransactions.CreateUndoManager();
			editUndoRedo(SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext));
		}
	}
}
