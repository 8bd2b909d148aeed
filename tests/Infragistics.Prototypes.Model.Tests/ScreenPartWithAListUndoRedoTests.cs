/*
 * Builds a List holding one item on screen Src, turns the list into a new screen part, and places
 * that part on screen Shop2. It then undoes and redoes the latest step in each editor and checks
 * that the item's label still resolves through both levels of nested parts.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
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
		public void UndoAndRedoMakingAndPlacingAScreenPartHoldingAListWithAnItem()
		{
			// On screen "Src" a List with an item as ListCellManager.CreateItem adds it, made into a part as "Create Screen Part
			// From Selection" does (ScreenPartEditor.ExtractScreenPart), the part placed on screen "Shop2".
			var repository = new MemoryRepositoryServices(null);
			var viewContext = new RepositoryViewContext(repository);
			// Each call opens a fresh page in its own undo manager. The editors share one
			// repository view context, so both resolve the same part.
			Func<SceneEditor> open = () => SceneEditor.WithUndoSupport(new DataDocument(NewPage()), DataTransactions.CreateUndoManager(), () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			SceneEditor src = open(), shop = open();
			var list = new List();
			InTransaction(src)(() => src.SceneView.Content.Layers[0].Add(list));
			InTransaction(src)(() =>
			{
				// The item is a SharedPart whose only customization adds a label to the list
				// template's content.
				var item = new SharedPart();
				item.Customizations.Add(OperationFactory.Add(item, ((IContainer)list.Template.Content).Children, new Label { Text = "Sample item" }, null));
				list.Items.Add(new ListItem { Content = item });
			});
			ScreenPartInstance made = null;
			// The callback stores the new part in the repository. The returned instance is what
			// Src shows afterwards; shown(src) finds it as Src's only ScreenPartInstance.
			InTransaction(src)(() => made = new ScreenPartEditor(src, new CopyPasteEditor(src)).ExtractScreenPart(new Control[] { list }, part => repository.Create(new Files.File { Name = "Cart.screenpart", Content = new DocRef("/work/Demo/Screen Parts/Cart.screenpart") }, RepositoryOptions.Detached, part)));
			InTransaction(shop)(() => shop.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = made.TemplateReference }));

			// The placement undone and redone, then the part's creation.
			Func<SceneEditor, string> shown = editor => editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Single().Instance.GetObjects().OfType<SharedPart>().Single().Instance.GetObjects().OfType<Label>().Single().Text;
			// Shop2 comes first, where the latest step is the placement. Src comes next, where the
			// latest step is the extraction. After each undo and redo, the text must resolve
			// again.
			foreach (var editor in new[] { shop, src })
			{
				editor.DataUndoManager.Undo();
				editor.DataUndoManager.Redo();
				Assert.Equal("Sample item", shown(editor));
			}
		}
	}
}
